/*
 * Static entry point for loading and saving device info data sets: it checks the path, then hands
 * the file format work to InfoFileParser, creating a new parser per call with no state shared
 * between calls.
 */
using NordaTec.TcNgi.Components.InfoFileAccessor;

namespace NordaTec.TcNgi.Components.InfoFileAccessor {
    public class IODevInfoFile {
        public static string EXTENSION {
            get {
                return FILE_EXTENSION;
            }
        }
        public static uint VERSION {
            get {
                return FILE_VERSION;
            }
        }

        const string FILE_EXTENSION = ".iodevinfo";
        const uint FILE_VERSION = 2;
        public IODevInfoFile() {
        }

        /// <summary>
        /// An empty path or a file that does not exist yields null instead of an exception, so
        /// callers must check the result for null.
        /// </summary>
        public static ModelInfoDataSet Read(string in_filePath) {

            if (string.IsNullOrEmpty(in_filePath)) {
                return null;
            }

            if (!System.IO.File.Exists(in_filePath)) {
                return null;
            }

            InfoFileParser parser = new InfoFileParser();
            ModelInfoDataSet model = parser.Read(in_filePath);

            return model;
        }

        /// <summary>
        /// Returns -1 only for an empty path, before anything is written; otherwise it returns 0
        /// once the parser has written.
        /// </summary>
        public static int Write(string in_filePath, ModelInfoDataSet in_iodevInfo) {
            if (string.IsNullOrEmpty(in_filePath)) {
                return -1;
            }

            // A null data set still produces a file, written from a fresh empty ModelInfoDataSet
            // that is disposed here because this method created it.
            if (in_iodevInfo == null) {
                ModelInfoDataSet tempModel = new ModelInfoDataSet();
                InfoFileParser parser = new InfoFileParser();
                parser.Write(in_filePath, tempModel);
                tempModel.Dispose();
                return 0;
            }

            InfoFileParser p = new InfoFileParser();
            p.Write(in_filePath, in_iodevInfo);
            return 0;
        }
    }
}
