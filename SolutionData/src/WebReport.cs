/*
 * Holds a web report's text, read from its file on demand and written back unchanged, and requests
 * a rendered preview from an external viewer. Preview saves the text to a reserved preview file
 * beside the report and sends a mailslot message naming it, the data file and the output path. It
 * then polls for the output file until it appears, five minutes pass, or the cancel handle is
 * signalled.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Threading;
using Console.Shared;

namespace SolutionData
{
    [Serializable]
    public class WebReport : SolutionFile
    {
        public WebReport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public WebReport() : base()
        {
        }

        private string _Text;
        /// <summary>
        /// A null _Text means not loaded. Setting true gives empty text without reading the file;
        /// setting false makes the next Load read it again.
        /// </summary>
        public override bool IsLoaded
        {
            get { return _Text != null; }
            set { _Text = value ? "" : null; }
        }

        /// <summary>
        /// Reads only when not yet loaded. A missing file loads as empty text, and a read error
        /// returns false and leaves the report unloaded.
        /// </summary>
        public override bool Load(string FilePath)
        {
            if (FilePath == null)
                FilePath = this.FilePath;

            bool success = true;
            if (!IsLoaded)
            {
                try
                {
                    if (!File.Exists(FilePath))
                    {
                        _Text = "";
                    }
                    else
                    {
                        _Text = File.ReadAllText(FilePath);
                    }
                }
                catch (Exception)
                {
                    success = false;
                }
            }
            return success;
        }

        public override bool Save(string FilePath)
        {
            if (FilePath == null)
                FilePath = this.FilePath;

            bool success = true;

            try
            {
                File.WriteAllText(FilePath, _Text);
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        public string Text
        {
            get
            {
                // Loads on demand and returns an empty string instead of null.
                Load(null);
                if (_Text != null)
                    return _Text;
                else
                    return "";
            }

            set
            {
                _Text = value;
                // Text that does not start with an XML declaration gets a UTF-8 standalone
                // declaration prefixed; text that already has one is kept as given.
                if (!_Text.StartsWith("<?xml"))
                    _Text = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\" ?>" + _Text;
                IsDirty = true;
            }
        }

        public override bool PrepareForExport(ExportParams Params)
        {
            Params.RemoteFolder = "Reports";
            return true;
        }

        public enum PreviewResult
        {
            OK,
            Cancel,
            PrepareFailed,
            TimedOut
        }

        public string PreviewFilePath
        {
            get
            {
                // The preview copy sits in the report's folder with the report's extension and the
                // reserved base name from WebReportCollection.
                return Path.Combine(Path.GetDirectoryName(FilePath), WebReportCollection.PreviewFileName + Path.GetExtension(FilePath));
            }
        }

        public PreviewResult Preview(string DataFile, string OutputFilePath, EventWaitHandle hCancel)
        {
            PreviewResult result = PreviewResult.OK;
            string previewFilePath = PreviewFilePath;

            // Save a copy
            try
            {
                // Stale output and preview files are removed first, because the wait below treats
                // the appearance of OutputFilePath as completion.
                if (File.Exists(OutputFilePath))
                {
                    File.Delete(OutputFilePath);
                }

                if (File.Exists(previewFilePath))
                {
                    File.Delete(previewFilePath);
                }

                if (!Load(null) || !Save(previewFilePath))
                {
                    throw new Exception("Save temp file failed");
                }
            }
            catch (Exception)
            {
                result = PreviewResult.PrepareFailed;
            }

            if (result == PreviewResult.OK)
            {
                // Can't pass ':' in mailslot.
                string reportName = Path.GetFileName(previewFilePath);

                string message = string.Format("$WEBREPORT;{0};{1};{2}", reportName, DataFile, OutputFilePath);
                Console.Shared.Mailbox.Send("", Solution.iViewMailslot, message);

                // wait for result
                TimeSpan ts = new TimeSpan(0, 5, 0);
                DateTime dt = DateTime.Now;
                bool success = false;
                while (true)
                {
                    // The output check comes before the timeout check, so a file present at the
                    // limit still counts. Each pass waits about 100 ms, on the cancel handle when
                    // one is given.
                    if ((success = File.Exists(OutputFilePath)) || DateTime.Now - dt > ts)
                    {
                        break;
                    }

                    // Check to cancel
                    const int delta = 100; // ms
                    if (hCancel != null)
                    {
                        const int waitOne = delta; // Milliseconds to wait
                        if (hCancel.WaitOne(waitOne))
                        {
                            result = PreviewResult.Cancel;
                            break;
                        }
                    }
                    else
                    {
                        Thread.Sleep(delta);
                    }
                }

                if (result == PreviewResult.OK)
                {
                    // Without cancellation, missing output after the wait means nothing was
                    // produced within five minutes.
                    if (!success)
                    {
                        return PreviewResult.TimedOut;
                    }
                }
            }

            try
            {
                // Deleting the preview copy is best effort, and errors are ignored.
                File.Delete(previewFilePath);
            }
            catch (Exception)
            {
            }

            return result;
        }
    }
}
