using System.IO;
using System.Reflection;

namespace Console
{
    /// <summary>
    /// The byte position in the file of the next character a StreamReader returns (its stream
    /// position less the bytes of the characters it has buffered but not yet handed out).
    /// </summary>
    public static class StreamReaderExtensions
    {
        public static long GetPosition(this StreamReader sr)
        {
            const BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance;
            System.Type t = typeof(StreamReader);
            FieldInfo fPos = t.GetField("_charPos", bf) ?? t.GetField("charPos", bf);
            FieldInfo fLen = t.GetField("_charLen", bf) ?? t.GetField("charLen", bf);
            FieldInfo fBuf = t.GetField("_charBuffer", bf) ?? t.GetField("charBuffer", bf);
            int pos = (int)fPos.GetValue(sr);
            int len = (int)fLen.GetValue(sr);
            char[] buf = (char[])fBuf.GetValue(sr);
            return sr.BaseStream.Position - sr.CurrentEncoding.GetByteCount(buf, pos, len - pos);
        }
    }
}
