/*
 * Creates target script file readers from a file name, which is the first step before a reader
 * loads a TargetScript. It only rejects a null name. The file itself is neither opened nor checked
 * for existence here.
 */
using ASAM.XIL.Interfaces.Testbench.Common.TargetScript;
using ASAM.XIL.Interfaces.Testbench.Common.Error;

using ASAM.XIL.Implementation.Testbench.Common.Error;


namespace NordaTec.ASAM.XIL.Server.Common.TargetScript
{
    /// <summary>
    /// This class implements methods to create and configuring TargetScript related objects.
    /// </summary>
    public class TargetScriptFactory : ITargetScriptFactory
    {
        public ITargetScriptFileReader CreateTargetScriptFileReaderByFileName(string filename)
        {
            // An empty string passes this check and is stored as the reader's FileName.
            if (filename == null) throw TestbenchPortExceptionFactory.Create_eCOMMON_ARGUMENT_NULL("filename");
            
            return new TargetScriptFileReader(filename);
        }
    }
}
