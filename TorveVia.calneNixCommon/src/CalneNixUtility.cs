/*
 * Static helpers shared by the calneNix tools. They take a module ID of the form adx1–adx8 from a
 * file path and map it to a driver name by scanning the driver configuration file. They also send
 * a sequence-start message to the Data_Engine mail slot and delete a directory tree after clearing
 * read-only flags.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace TorveVia.calneNixCommon
{
    public class CalneNixUtility
    {
        public const string k_proc_calneNix = "calneNix";
        public const string k_proc_AutomationPanel = "AutomationPanel";
        public const string k_proc_DataEngine = "Data_Engine";
        public const string k_proc_TestMgr = "TestMgr";
        public const string k_proc_ADXPRTSComm = "ADXPRTSComm";
        private const string k_message_SequenceStart = "SEQUENCE START";
        /// <summary>
        /// Matches adx followed by one digit from 1 to 8. A longer number still matches its start,
        /// so adx10 yields adx1, while adx9 does not match.
        /// </summary>
        private const string k_pattern_mdi = @"adx[1-8]";

        public static string GetMIDByFilePath(string filePath)
        {
            // Returns the first match in its original case, e.g. C:\Models\ADX3\x.drv gives ADX3;
            // no match gives an empty string.
            Match m = Regex.Match(filePath, k_pattern_mdi, RegexOptions.IgnoreCase);
            if (m.Success == false)
            {
                return string.Empty;
            }
            return m.Value;
        }

        public static string GetDriverNameByMID(string mID, string configDrvPath)
        {
            string driverName = string.Empty;
            if (File.Exists(configDrvPath) == false)
            {
                return driverName;
            }

            using (StreamReader sr = new StreamReader(configDrvPath))
            {
                Regex regexIdPattern = new Regex("MODULE_ID", RegexOptions.IgnoreCase);
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    // The first line containing both MODULE_ID and mID wins, with mID used as a
                    // case-insensitive regex. Its text up to the first comma is returned, e.g.
                    // DRV2,MODULE_ID,ADX2 gives DRV2. A missing file or no matching line returns
                    // an empty string.
                    if (regexIdPattern.IsMatch(line) && Regex.IsMatch(line, mID, RegexOptions.IgnoreCase))
                    {
                        driverName = line.Split(',')[0];
                        break;
                    }
                }
            }
            return driverName;
        }

        public static int StartProcedure(string from, string action)
        {
            // The message is SEQUENCE START, a space, then action. The mail-slot call's return
            // value is passed through.
            string message = string.Format("{0} {1}", k_message_SequenceStart, action);
            return Model.ImportedAPI.SendToMailSlot(from, k_proc_DataEngine, message);
        }

        public static bool DeleteDirectory(string directoryPath, bool recursive, int timeoutSec)
        {
            bool result = false;

            try
            {
                if (Directory.Exists(directoryPath))
                {
                    var directory = new DirectoryInfo(directoryPath);

                    // Make the files and folders writable.
                    foreach (FileInfo file in directory.EnumerateFiles("*", SearchOption.AllDirectories))
                    {
                        if ((file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            file.Attributes &= ~FileAttributes.ReadOnly;
                        }
                    }
                    foreach (var dir in directory.EnumerateDirectories("*", SearchOption.AllDirectories))
                    {
                        if ((dir.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            dir.Attributes &= ~FileAttributes.ReadOnly;
                        }
                    }
                    if ((directory.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        directory.Attributes &= ~FileAttributes.ReadOnly;
                    }

                    // Runs only after every nested file and folder and the root have lost
                    // ReadOnly, since Directory.Delete throws on read-only entries. Without
                    // recursive it throws for a non-empty directory, which lands in the catch.
                    Directory.Delete(directory.FullName, recursive);
                    int time = 0;
                    // Polls once a second until the directory is gone. It makes at most timeoutSec
                    // checks, has no limit when timeoutSec is negative, and makes no check when it
                    // is 0.
                    while (timeoutSec < 0 || time < timeoutSec)
                    {
                        if (!Directory.Exists(directoryPath))
                        {
                            result = true;
                            break;
                        }
                        else
                        {
                            Thread.Sleep(1000);
                        }
                        time++;
                    }
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result == false ? true : false;
        }
    }
}
