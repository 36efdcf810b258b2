// Stand-in for the ASAM XIL testbench factory: finds a vendor testbench class by vendor, product and
// version. The product name is the assembly that holds the testbench (looked for among the loaded
// assemblies and as <product>.dll beside this library), the vendor name the first part of the
// testbench class's namespace; a version is matched when the assembly carries one.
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
        public IList<string> GetAvailableTestbenches()
        {
            return FindTestbenchTypes(null).Select(t => string.Join("/", Vendor(t), t.Assembly.GetName().Name, t.Assembly.GetName().Version.ToString())).ToList();
        }

        public ITestbench CreateVendorSpecificTestbench(string vendorName, string productName, string productVersion)
        {
            Type type = FindTestbenchTypes(productName).FirstOrDefault(t =>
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
                string file = Path.Combine(Path.GetDirectoryName(typeof(TestbenchFactory).Assembly.Location), productName + ".dll");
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
