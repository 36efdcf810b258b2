// Stand-in for the ASAM XIL testbench factory: finds a vendor testbench class by vendor, product and
// version. Testbenches are registered in TestbenchRegistry.txt beside this library, one a line:
// Vendor|Product|Version|AssemblyFile|TypeName. A testbench not registered there is looked for among
// the loaded assemblies: product = assembly name, vendor = first part of the class's namespace.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench;

namespace ASAM.XIL.Implementation.TestbenchFactory.Testbench
{
    public class TestbenchFactory : ITestbenchFactory
    {
        private const string k_registryFileName = "TestbenchRegistry.txt";

        private static string LibraryFolder => Path.GetDirectoryName(new Uri(typeof(TestbenchFactory).Assembly.CodeBase).LocalPath);

        private static IEnumerable<string[]> ReadRegistry()
        {
            string path = Path.Combine(LibraryFolder, k_registryFileName);
            if (!File.Exists(path))
                return new string[0][];
            return File.ReadAllLines(path)
                .Where(l => l.Trim().Length > 0 && !l.TrimStart().StartsWith("#"))
                .Select(l => l.Split('|').Select(f => f.Trim()).ToArray())
                .Where(f => f.Length == 5);
        }

        public IList<string> GetAvailableTestbenches()
        {
            return ReadRegistry().Select(f => string.Join("/", f[0], f[1], f[2])).ToList();
        }

        public ITestbench CreateVendorSpecificTestbench(string vendorName, string productName, string productVersion)
        {
            string[] entry = ReadRegistry().FirstOrDefault(f =>
                string.Equals(f[0], vendorName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(f[1], productName, StringComparison.OrdinalIgnoreCase)
                && (string.IsNullOrEmpty(productVersion) || f[2] == productVersion));
            Type type = entry != null
                ? Assembly.LoadFrom(Path.Combine(LibraryFolder, entry[3])).GetType(entry[4], true)
                : FindTestbenchTypes(productName).FirstOrDefault(t =>
                string.Equals(Vendor(t), vendorName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(t.Assembly.GetName().Name, productName, StringComparison.OrdinalIgnoreCase)
                && VersionMatches(t.Assembly.GetName().Version, productVersion));
            if (type == null)
            {
                throw TestbenchPortExceptionFactory.Create_eCOMMON_NAME_NOT_FOUND(string.Format("{0}/{1}/{2}", vendorName, productName, productVersion));
            }
            try
            {
                return (ITestbench)Activator.CreateInstance(type);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // The testbench's own refusal (e.g. its licence check) reaches the caller unchanged.
                throw e.InnerException;
            }
        }

        private static string Vendor(Type t) => (t.Namespace ?? string.Empty).Split('.')[0];

        private static bool VersionMatches(Version assemblyVersion, string productVersion)
        {
            if (string.IsNullOrEmpty(productVersion) || assemblyVersion == null || assemblyVersion == new Version(0, 0, 0, 0))
                return true;
            return assemblyVersion.ToString().StartsWith(productVersion, StringComparison.Ordinal);
        }

        private static IEnumerable<Type> FindTestbenchTypes(string productName)
        {
            var assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            if (!string.IsNullOrEmpty(productName) && !assemblies.Any(a => string.Equals(a.GetName().Name, productName, StringComparison.OrdinalIgnoreCase)))
            {
                string file = Path.Combine(LibraryFolder, productName + ".dll");
                if (File.Exists(file))
                    assemblies.Add(Assembly.LoadFrom(file));
            }
            foreach (Assembly assembly in assemblies)
            {
                if (assembly.IsDynamic) continue;
                Type[] types;
                try { types = assembly.GetExportedTypes(); }
                catch (Exception) { continue; }
                foreach (Type t in types)
                {
                    if (t.IsClass && !t.IsAbstract && typeof(ITestbench).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                        yield return t;
                }
            }
        }
    }
}
