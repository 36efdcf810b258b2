/*
 * Second static entry point to the same reader and writer, with the same contract as
 * IOSigInfoFile. Read returns null for an empty name or any exception. Write returns -1 for an
 * empty name, a null IOSigInfo or any exception, and otherwise returns the writer's 0.
 */
namespace NordaTec.TcNgi.Components.IOSigInfoFileAccessor
{
    public static class SignalInfoFile
    {
        /// <summary>
        /// Passed to the reader as the format version; it has the same value as
        /// IOSigInfoFile.VERSION.
        /// </summary>
        private static readonly uint FILE_VERSION = 1;
        public static IOSigInfo Read(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            try
            {
                IOSigInfoFileReader reader = new IOSigInfoFileReader();
                return reader.Read(fileName, FILE_VERSION);
            }
            catch
            {
                return null;
            }
        }

        public static int Write(string fileName, IOSigInfo signalInfo)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return -1;
            }

            if (signalInfo == null)
            {
                return -1;
            }

            try
            {
                IOSigInfoFileWriter writer = new IOSigInfoFileWriter();
                return writer.Write(fileName, signalInfo);
            }
            catch
            {
                return -1;
            }
        }
    }
}
