/*
 * Text markers of the file format. Each block opener is a name followed by a space and an opening
 * brace, matched with StartsWith on trimmed lines. STARTINFO and ENDINFO drive end-of-record
 * detection.
 */
namespace NordaTec.TcNgi.Components.IOSigInfoFileAccessor
{
    internal class KEYWORD
    {
        internal const string HEADER = "Header {";
        internal const string SIGNALINFO = "Signal_Info {";
        internal const string SIGNAL = "Signal {";
        internal const string PARAMETERINFO = "Parameter_Info {";
        internal const string PARAMETER = "Parameter {";
        internal const string LOGICALIOINFO = "LogicalIO_Info {";
        internal const string LOGICALIO = "LogicalIO {";
        internal const string STARTINFO = "{";
        internal const string ENDINFO = "}";
    }
}
