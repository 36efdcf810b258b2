using System.IO;
using Console.Shared;

namespace Panels.BRIRIBEX
{
    /// <summary>
    /// The tests offered per circuit: $SUPPORTDIR\CircuitMonitorTestFilter.ini, entry = circuit
    /// index, value = tab-separated test names. No file: no filter.
    /// </summary>
    public class CircuitMonitorTestFilter
    {
        private readonly string _file;
        private CircuitMonitorTestFilter(string file) { _file = file; }

        public static CircuitMonitorTestFilter Create(string supportDir)
        {
            string file = Path.Combine(supportDir ?? "", "CircuitMonitorTestFilter.ini");
            return File.Exists(file) ? new CircuitMonitorTestFilter(file) : null;
        }

        public void Lookup(int circuitIndex, ref string value)
        {
            value = INI.Read(circuitIndex.ToString(), "", _file);
        }
    }

    /// <summary>The test column's combo box.</summary>
    public class TestRepositoryItemComboBox : DevExpress.XtraEditors.Repository.RepositoryItemComboBox
    {
    }
}
