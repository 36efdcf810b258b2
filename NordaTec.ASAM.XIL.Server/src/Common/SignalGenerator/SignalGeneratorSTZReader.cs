/*
 * Loads a signal generator from a zipped STZ archive: it checks that the file exists, extracts the
 * archive into a new randomly named folder under the server's stimulation directory, and gives the
 * first STI file found there to the inherited STI loading. FileName holds the extracted STI path
 * only during the base call and is then set back to the archive path.
 */
using TorveVia.Interface.Common;
using ASAM.XIL.Implementation.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.SignalGenerator;
using NordaTec.ASAM.XIL.Server.Common.Error;
using NordaTec.ASAM.XIL.Server.Helper;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace NordaTec.ASAM.XIL.Server.Common.SignalGenerator
{
    /// <summary>
    /// STZファイル読み込みクラス
    /// </summary>
    class SignalGeneratorSTZReader : SignalGeneratorSTIReader, ISignalGeneratorSTZReader
    {
        /// <summary>
        /// ロードメソッド
        /// </summary>
        /// <param name="signalGenerator">SignalGenerator</param>
        /// <exception cref="TorveViaPortException"></exception>
        public override void Load(ISignalGenerator signalGenerator)
        {
            //ファイル存在チェック
            if (!File.Exists(this.FileName))
            {
                // A missing file fails here, before any folder is created.
                throw new TorveViaPortException(
                        TestbenchPortExceptionFactory.Create_eCOMMON_FILE_NOT_FOUND(this.FileName), string.Empty);
            }
            //stzを展開し、stiパスをゲットする。
            string newStiFilePath = unzip(this.FileName);
            //stiを読み込む。
            string stzFileName = this.FileName;
            // The base Load reads this.FileName, so the extracted path must be in place before the
            // call.
            this.FileName = newStiFilePath;
            base.Load(signalGenerator);
            this.FileName = stzFileName;

            return;
        }

        /// <summary>
        /// ファイル展開メソッド
        /// ファイル展開を行います。
        /// xx.stzファイルの場合は、ユニークなフォルダを作って、中身をそのフォルダに展開しパスを返します。
        /// それ以外のファイルの場合は、何もせずnull値を返します。
        /// </summary>
        /// <param name="extractPath">stzファイルパス</param>
        /// <returns>展開したstiファイルのパス</returns>
        /// <exception cref="InvalidOperationException"></exception>
        private string unzip(string extractPath)
        {
            string newStiFilePath = null;
            // Only a .stz extension, compared ignoring case, leads to extraction; data.STZ is
            // extracted, data.sti returns null.
            if (!string.Equals(Path.GetExtension(this.FileName), ".stz", StringComparison.OrdinalIgnoreCase))
            {
                return newStiFilePath;
            }

            string directoryName;
            // GetRandomFileName gives a random 8.3 style name; removing the extension leaves its
            // base part, and the loop retries until no folder of that name exists.
            do
            {
                //使われていない乱数を使ってパス作成
                //同名のフォルダが既にある場合は作り直す。
                directoryName = Path.Combine(ServerEnvironment.StimulationDirPath, Path.ChangeExtension(Path.GetRandomFileName(), null));
            } while (Directory.Exists(directoryName));

            //展開
            ZipFile.ExtractToDirectory(extractPath, directoryName);

            //展開パスを探索した結果、一番先頭のstiを返す。
            string path = Directory.GetFiles(directoryName, "*.sti").FirstOrDefault();
            // Only the top level of the extracted folder is searched, so an .sti that sits only in
            // a subfolder makes the method throw.
            if (!string.IsNullOrEmpty(path))
            {
                newStiFilePath = path;
            }
            else
            {
                throw new InvalidOperationException("Not found STZ file");
            }
            return newStiFilePath;
        }
    }
}
