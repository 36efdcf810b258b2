// Stand-in for the ADAPT application's COM automation server (IAdapt / Document), the members
// quatetra.adaptTLB calls. There is no ADAPT application here: the document keeps its parameters in
// memory and accepts scripts without running them.
using System.Collections.Generic;

namespace Adapt
{
    public interface IAdapt
    {
        int GetNumberOfParameters();
        int ExecuteScript(string script);
        int SetParameterValueByName(string name, double value);
        int GetParameterValueByName(string name, ref double value);
    }

    public class Document : IAdapt
    {
        private readonly Dictionary<string, double> m_params = new Dictionary<string, double>();

        public int GetNumberOfParameters()
        {
            return m_params.Count;
        }

        public int ExecuteScript(string script)
        {
            return 0;
        }

        public int SetParameterValueByName(string name, double value)
        {
            m_params[name] = value;
            return 0;
        }

        /// <summary>Leaves value unchanged and returns -1 for an unknown parameter.</summary>
        public int GetParameterValueByName(string name, ref double value)
        {
            double v;
            if (!m_params.TryGetValue(name, out v))
                return -1;
            value = v;
            return 0;
        }
    }
}
