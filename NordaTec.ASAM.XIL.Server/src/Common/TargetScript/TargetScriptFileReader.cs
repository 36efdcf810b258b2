/*
 * Wraps a file name and produces TargetScript instances. Load creates a new script and passes this
 * reader back into its Load method, which fetches the text from GetScriptCode.
 */
using ASAM.XIL.Interfaces.Testbench.Common.DocumentHandling;
using ASAM.XIL.Interfaces.Testbench.Common.TargetScript;

namespace NordaTec.ASAM.XIL.Server.Common.TargetScript
{
    public class TargetScriptFileReader : ITargetScriptFileReader
    {
        public TargetScriptFileReader(string filename)
        {
            FileName = filename;
        }

        public string FileName { get; set; }


        public void Load(out ITargetScript targetScript)
        {
            // The script's own Load rejects readers that are not TargetScriptFileReader, so this
            // reader type is required.
            targetScript = new TargetScript();
            targetScript.Load(this);
        }


        public string GetScriptCode()
        {
            // Returns fixed text; the bracketed FileName is literal and not replaced by the
            // property.
            return "This could be your platform specific script code from [FileName].";
        }
    }
}
