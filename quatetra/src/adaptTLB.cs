/*
 * Wraps the ADAPT application in two ways: through an Adapt.Document object held in one static
 * field, and by driving its windows with winAPI helpers that poll titles and click buttons until
 * expected dialogs appear or close. Each method that uses the object calls checkInterface first,
 * and that call recreates the object if a probe fails. Connection and test selection map a display
 * name to an address through the hosts file, store it in the ini file and clear the current
 * directory, then run a script and answer its dialog. Other helpers parse ADAPT's text files and
 * exchange one mailslot message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;


namespace quatetra
{
    public class adaptTLB
    {
        /// <summary>
        /// Shared by every scripting and parameter method; initialize sets it, and checkInterface
        /// replaces it when it stops answering.
        /// </summary>
        static Adapt.IAdapt AdaptRef;

        //ADAPT commands
        const int EXIT = 57665;


        /// <summary>
        /// Builds the Adapt document object; if the first construction throws it tries once more,
        /// and an exception from the second attempt reaches the caller.
        /// </summary>
        public static void initialize()
        {
            //Initialize Adapt object
            try
            {
                AdaptRef = new Adapt.Document();
            }
            catch//If initializing fails add a second attempt before throwing an error up the stack 
            {
                AdaptRef = new Adapt.Document();
            }
        }

        /// <summary>
        /// GetNumberOfParameters serves as a cheap probe: any exception, including the one from a
        /// null AdaptRef before initialize has run, leads to a fresh initialize.
        /// </summary>
        public static void checkInterface()
        {
            try
            {
                //does AdaptRef contain a valid reference
                AdaptRef.GetNumberOfParameters();
            }
            catch
            {
                //if not initialize a new interface
                initialize();
            }
        }

        public static void ShutdownAdapt()
        {
            // Posts the exit command to the window whose title starts with "ADAPT [", then polls
            // every 200 ms, answering "No" to any save-changes prompt so that unsaved work is
            // discarded and the window can close; it waits with no time limit until that window is
            // gone.
            winAPI.PostWM_COMMAND(winAPI.GetWindowHandle("ADAPT [", false), EXIT, 0);

            do
            {
                if (winAPI.IsWindowRunning("ADAPT", true))
                {
                    string sDialogName = winAPI.GetDialogText("ADAPT", true);
                    // Either form of the save prompt text is answered the same way.
                    if ((sDialogName.StartsWith("Save changes to ")) || (sDialogName.StartsWith("??;Save changes to "))) winAPI.ButtonClick("ADAPT", "No", true);
                }

                System.Threading.Thread.Sleep(200);
            } while (winAPI.IsWindowRunning("ADAPT [", false));

            System.Threading.Thread.Sleep(1000); //Give additional time in case of file I/O
        }

        public static void StartAdapt(string AdaptPath)
        {
            if (!AdaptPath.EndsWith("\\")) AdaptPath += "\\";
            // The first recent-file entry is read before launch because the loop below waits for a
            // main window titled with that file's name, e.g. C:\x\demo.rtp gives "ADAPT
            // [demo.rtp]".
            string sLastFile = files.iniRead(Environment.GetEnvironmentVariable("windir") + "\\adapt.ini", "Recent File List", "File1");
            winProcesses.startProcess(AdaptPath + "adapt.exe", "", false, 300);


            do
            {
                // Both capitalisations of the title are tried, with a 2 s pause after each, so one
                // pass of the outer loop takes about 4 s.
                foreach (string sAdaptName in new string[2] { "ADAPT", "Adapt" })
                {
                    if (winAPI.IsWindowRunning(sAdaptName, true))
                    {
                        string sDialogName = winAPI.GetDialogText(sAdaptName, true);

                        if (sDialogName.StartsWith("Could not open any HOSTS file "))
                        {
                            winAPI.ButtonClick(sAdaptName, "OK", true);
                        }
                        if (sDialogName.StartsWith("Restore last file: "))
                        {
                            winAPI.ButtonClick(sAdaptName, "Yes", true);
                        }
                        if (sDialogName.StartsWith("Screen size is different from saved"))
                        {
                            winAPI.ButtonClick(sAdaptName, "Yes", true);
                        }
                        // A dialog matching none of the known prompts is answered by clicking Yes
                        // and then OK.
                        if ((!sDialogName.StartsWith("Could not open any HOSTS file ")) && (!sDialogName.StartsWith("Restore last file: ")) && (!sDialogName.StartsWith("Screen size is different from saved")))
                        {
                            winAPI.ButtonClick(sAdaptName, "Yes", true);
                            winAPI.ButtonClick(sAdaptName, "OK", true);
                        }
                    }
                    Thread.Sleep(2000);
                }
            } while (!winAPI.IsWindowRunning("ADAPT [" + Path.GetFileName(sLastFile) + "]", false));

        }

        /// <summary>
        /// Runs a raw ADAPT script string through the object after checking that it responds.
        /// </summary>
        public static void executeScript(string script)
        {
            checkInterface();
            AdaptRef.ExecuteScript(script);
        }

        public static void menu(string menuTitle)
        {
            checkInterface();
            // Builds the script text, e.g. a title of Setup gives menu("Setup"), and runs it as
            // executeScript would.
            string sCommand = "menu(" + "\"" + menuTitle + "\"" + ")";
            AdaptRef.ExecuteScript(sCommand);
        }

        /// <summary>
        /// Switches ADAPT to the host named connectionName. It disconnects, resolves the name to an
        /// address, and stores "address    name" (four spaces, the hosts-file separator) as the
        /// default RTP. It then empties current\, runs Connect and keeps pressing Select in
        /// "Connect MRTP" until that dialog closes. An unknown name returns silently before
        /// anything is written, which leaves ADAPT disconnected.
        /// </summary>
        public static void Connect(string adaptDirectory, string connectionName)
        {
            // instruct adapt to connect to the system described by
            // connectionName

            if (!adaptDirectory.EndsWith("\\")) adaptDirectory += "\\";

            // We will create the new .rtp file using the same directory as used by the connection name
            // If we are not connected, it is best to disconnect first so that the endtest script is run
            executeScript("Disconnect");
            // Gives the disconnect script time to run before the ini entry changes.
            System.Threading.Thread.Sleep(500);

            string sName = resolveConnectionName(adaptDirectory, connectionName);
            if (sName.StartsWith("ERROR")) return;

            files.iniWrite(globalVars.adaptIniPath, "AdaptProject", "Default Rtp", sName + "    " + connectionName);

            // Clear the current directory
            files.DeleteFilesInDir(adaptDirectory + "current\\", "*.*");

            executeScript("Connect");


            bool bflag = false;
            bool bflag2 = true;

            // Retries every second until a click on Select reports success, which shows the dialog
            // has appeared.
            do  // ("Select a Program")
            {

                //select default RTP
                bflag = winAPI.ButtonClick("Connect MRTP", "Select");

                Thread.Sleep(1000);
            } while (bflag == false);

            Thread.Sleep(1500);
            // Keeps clicking Select every 500 ms while the dialog stays open, so the method
            // returns only after it has closed.
            do
            {
                //ensure that the Connect form is closed
                bflag2 = winAPI.IsWindowRunning("Connect MRTP", true);
                if (bflag2) winAPI.ButtonClick("Connect MRTP", "Select");
                Thread.Sleep(500);
            } while (bflag2 == true);


        }//end connect

        public static void Disconnect()
        {
            executeScript("Disconnect");

        }//end Disconnect

        public static string[] GetHostFileRTPs(string adaptDirectory)
        {
            if (!adaptDirectory.EndsWith("\\")) adaptDirectory += "\\";

            string sHosts = files.ReadFile(adaptDirectory + "hosts");
            // Lines are split by replacing CRLF with control character 3 and splitting on it, a
            // pattern used throughout this class; a lone LF does not separate lines.
            string[] sSplitHosts = sHosts.Replace("\r\n", Convert.ToString((char)3)).Split((char)3);

            string sRET = "RTP simulator";
            for (int i = 0; i < sSplitHosts.Length; i++)
            {
                sSplitHosts[i] = sSplitHosts[i].Replace(" ;DAC", "");
                // The four-space run between address and name becomes "|"; a line without that run
                // has no second field, and res[1] then throws IndexOutOfRangeException.
                sSplitHosts[i] = sSplitHosts[i].Replace("    ", "|");
                if (sSplitHosts[i] != "")
                {
                    if (!sSplitHosts[i].ToLower().StartsWith("error"))
                    {
                        string[] res = sSplitHosts[i].Split(Convert.ToChar("|"));
                        sRET = sRET + (char)3 + res[1];
                    }
                }
            }

            // Names are collected in one string separated by char 3 and split into the returned
            // array.
            return sRET.Split((char)3);
        }//end GetHostFileRTPs

        /// <summary>
        /// Stops any running test and starts a new one. It clicks OK on ADAPT boxes until "Enter
        /// Header Data" appears, then clicks that window's OK until one click has succeeded and the
        /// window is gone.
        /// </summary>
        public static void StartTest()
        {
            // Start the test
            executeScript("StopTest");
            System.Threading.Thread.Sleep(1000);
            executeScript("StartTest");
            // Handle confirmation dialog
            do
            {
                if (winAPI.IsWindowRunning("ADAPT", true))
                    winAPI.ButtonClick("ADAPT", "OK");

                System.Threading.Thread.Sleep(1000);
            } while (winAPI.IsWindowRunning("Enter Header Data", true) == false);

            //handle header entries
            System.Threading.Thread.Sleep(2000);
            bool bflag = false;
            do
            {
                // OR-ing with the earlier value keeps the fact that one click succeeded, so failed
                // clicks on a closing window do not reset it.
                bflag = winAPI.ButtonClick("Enter Header Data", "OK") || bflag;
                System.Threading.Thread.Sleep(1000);
            } while ((!bflag) || (winAPI.IsWindowRunning("Enter Header Data", true) == true));


        }//end StartTest

        public static void StopTest()
        {
            // Stop the test
            executeScript("StopTest");
        }//end StopTest

        /// <summary>
        /// Works like Connect, but it also records testName as Last Test through writeAdaptIni and
        /// picks a test in the "Select test" dialog instead of connecting; the strings
        /// writeAdaptIni returns are ignored.
        /// </summary>
        public static void TestSelect(string adaptDirectory, string connectionName, string testName, bool WaitForCompletion)
        {

            if (!adaptDirectory.EndsWith("\\")) adaptDirectory += "\\";

            string sName = resolveConnectionName(adaptDirectory, connectionName);
            if (sName.StartsWith("ERROR")) return;


            writeAdaptIni("AdaptProject", "Default Rtp", sName + "    " + connectionName);
            writeAdaptIni("AdaptProject", "Last Test", testName);


            // Clear the current directory
            files.DeleteFilesInDir(adaptDirectory + "current\\", "*.*");


            // Select the test
            executeScript("StopTest");
            Thread.Sleep(3000);
            executeScript("SelectTest");


            do
            {
                // Waits until the dialog exists and its text ends with the list prompt, which
                // shows the list is ready.
                Thread.Sleep(1000);
            } while ((winAPI.IsWindowRunning("Select test", true) == false) || (winAPI.GetDialogText("Select test", true).EndsWith("MRTP:;Select a test from list ...") == false));


            Thread.Sleep(500);


            bool bflag = false;
            // Clicks Select each second until one click has succeeded and the dialog no longer
            // shows the list prompt.
            do  // ("Select a Program")
            {

                //select default RTP
                bflag = winAPI.ButtonClick("Select test", "Select") || bflag;

                Thread.Sleep(1000);
            } while ((bflag == false) || (winAPI.GetDialogText("Select test", true).EndsWith("MRTP:;Select a test from list ...") == true));

            // With WaitForCompletion the call also blocks until the dialog window has closed.
            if (WaitForCompletion)
            {
                while (winAPI.IsWindowRunning("Select test", true)) Thread.Sleep(1000);
            }


        }//end testselect


        /// <summary>
        /// Passes on the int that the object returns for setting the named parameter.
        /// </summary>
        public static int setParamValue(string paramName, double Value)
        {
            checkInterface();
            //Set parameter value
            return AdaptRef.SetParameterValueByName(paramName, Value);
        }

        public static double getParamValue(string paramName)
        {
            // Returned unchanged if the call does not write the ref argument.
            double value = -99.0;
            checkInterface();
            //Get parameter value
            AdaptRef.GetParameterValueByName(paramName, ref value);
            return value;
        }

        /// <summary>
        /// Deletes variables.txt, asks the RTP at RTP_IP to run AbleInspect(), then polls for the
        /// file 30 times at 333 ms, about 10 s. The first line equal to Variable, or starting with
        /// Variable and a space, gives the value after the name with leading spaces skipped: e.g.
        /// "Speed   12.5" for Speed yields "12.5", and a bare name yields "NONE". The variables.txt
        /// window is closed on both the found and the not-found paths.
        /// </summary>
        public static string getAbleVariable(string AdaptPath, string RTP_IP, string Variable)
        {


            if (!AdaptPath.EndsWith("\\")) AdaptPath += "\\";
            string inspectFilePath = AdaptPath + "variables.txt";

            // The old file is removed so that the existence check below proves a fresh result;
            // File.Delete does not throw when the file is missing.
            File.Delete(inspectFilePath);
            Thread.Sleep(1000);

            string result = crate.SendRTPCmd(RTP_IP, "AbleInspect()");
            if (result.StartsWith("ERROR")) return result;

            //Wait up to 10 seconds for the results file to be created
            int timeout = 30;
            while (!File.Exists(inspectFilePath) && (timeout > 0))
            {
                //decrement counter and wait 333ms for the file to be created
                timeout = timeout - 1;
                System.Threading.Thread.Sleep(333);
            }

            //If the results file did not get written within 10 seconds return an error
            if (timeout <= 0) return "ERROR: getAbleVariable failed find " + inspectFilePath + " within 10s";

            //Read in the lines from the InspectFile
            string fileData = files.ReadFile(inspectFilePath);
            string[] lines = fileData.Replace("\r\n", Convert.ToString((char)3)).Split((char)3);

            //Search the lines of read in for the given variable
            string retVal = "";
            for (int i = 0; i < lines.Length; i++)
            {
                //If the given variable is found get the value and return
                if ((lines[i] == Variable) || lines[i].StartsWith(Variable + " "))
                {
                    int p1 = Variable.Length;
                    int p2 = -99;

                    //This routine finds the start of the number: First looks for a space then skips the spaces to find the start
                    for (int j = p1; j < lines[i].Length; j++)
                    {
                        if (lines[i].Substring(j, 1) != " ")
                        {
                            p2 = j;
                            break;
                        }
                    }

                    if (p2 == -99)
                    {
                        retVal = "NONE";
                    }
                    else
                    {
                        retVal = lines[i].Substring(p2, lines[i].Length - p2);
                    }

                    //close variables.txt
                    winAPI.CloseWindow("variables.txt");

                    return retVal;
                }
            }
            //close variables.txt
            winAPI.CloseWindow("variables.txt");

            //return error
            return "ERROR: UNABLE TO FIND VARIABLE";

        }//end getAbleVariable


        public static int getNumParams()
        {
            checkInterface();
            //Get number of Adapt parameters
            return AdaptRef.GetNumberOfParameters();
        }

        /// <summary>
        /// Checks for a process named Adapt through winProcesses, without using the object.
        /// </summary>
        public static bool AdaptRunning()
        {
            return winProcesses.processRunning("Adapt");
        }

        public static bool RDBEnabled(string AdaptPath)
        {
            //Check for RDB setting in adapt.ini

            if (!AdaptPath.EndsWith("\\")) AdaptPath += "\\";

            // Reads rdb_disable with a null section from support\adapt.ini under AdaptPath; only
            // the exact string "0" counts as enabled, and any other value gives false.
            string val = files.iniRead(AdaptPath + "\\support\\adapt.ini", null, "rdb_disable");

            if (val == "0")
                return true;

            return false;

        }

        public static string resolveConnectionName(string adaptDirectory, string name)
        {
            // return the filename associated with name

            if (!adaptDirectory.EndsWith("\\")) adaptDirectory += "\\";

            if (name == "RTP simulator") return "127.0.0.1";

            string sHosts = files.ReadFile(adaptDirectory + "hosts");
            string[] sSplitHosts = sHosts.Replace("\r\n", Convert.ToString((char)3)).Split((char)3);

            for (int i = 0; i < sSplitHosts.Length; i++)
            {
                sSplitHosts[i] = sSplitHosts[i].Replace(" ;DAC", "");
                sSplitHosts[i] = sSplitHosts[i].Replace("    ", "|");

                if (sSplitHosts[i] != "")
                {
                    if (!sSplitHosts[i].ToLower().StartsWith("error"))
                    {
                        string[] res = sSplitHosts[i].Split(Convert.ToChar("|"));

                        if (name.ToLower() == res[1].ToLower())
                        {
                            return res[0];
                        }
                    }
                }
            }

            return "ERROR:Name not found";
        }//end resolveConnectionName

        public static string getCurrentRtpIpAddress(string adaptDirectory)
        {
            /// <summary>
            /// Determines the RTP that ADAPT is connected to via the RTPInfo.tmp file
            /// </summary>

            if (!adaptDirectory.EndsWith("\\")) adaptDirectory += "\\";

            if (!adaptDirectory.EndsWith("\\")) adaptDirectory += "\\";

            string sRTPInfo = files.ReadFile(adaptDirectory + "RTPInfo.tmp");
            string[] sSplitRTPInfo = sRTPInfo.Replace("\r\n", Convert.ToString((char)3)).Split((char)3);

            string sIp = "";
            for (int i = 0; i < sSplitRTPInfo.Length; i++)
            {

                if (sSplitRTPInfo[i].IndexOf("e=") >= 0)
                {
                    string[] segs = sSplitRTPInfo[i].Split(Convert.ToChar(" "));

                    for (int j = 0; j < segs.Length; j++)
                    {
                        if (segs[j].IndexOf("e=") >= 0)
                        {
                            sIp = segs[j].Remove(0, 2);
                        }
                    }
                }
            }

            if (sIp == "")
            {
                return "ERROR";
            }
            return sIp;
        }//end getCurrentRtpIpAddress

        /// <summary>
        /// Parses a comma-separated file into a rows-by-columns array whose column count comes from
        /// the first line. Commas inside double quotes stay in the cell, and the quotes are kept,
        /// e.g. a,"b,c" gives a and "b,c". Cells missing from a row stay null, while a row with
        /// more fields than the first line throws IndexOutOfRangeException.
        /// </summary>
        public static string[,] ReadAdaptConfigFile(string path)
        {
            string sFile = files.ReadFile(path);

            string[] sSplitFile = sFile.Replace("\r\n", Convert.ToString((char)3)).Split((char)3);

            int lineCnt = sSplitFile[0].Split(Convert.ToChar(",")).Length;
            string[,] ret = new string[sSplitFile.Length, lineCnt];

            for (int i = 0; i < sSplitFile.Length; i++)
            {
                string str = sSplitFile[i];
                // Flips at each double quote, so a comma separates cells only when it lies outside
                // quotes.
                bool sq = false;
                string sLine = "";
                for (int j = 0; j < str.Length; j++)
                {
                    string s = str.Substring(j, 1);
                    if (s == Convert.ToString('"'))
                    {
                        sq = !sq;
                    }
                    // Separating commas become char 3 so the line can be split without breaking
                    // quoted commas.
                    if ((s == ",") && (!sq)) s = Convert.ToString((char)3);
                    sLine = sLine + s;
                }
                string[] line = sLine.Split((char)3);
                for (int j = 0; j < line.Length; j++)
                {
                    ret[i, j] = line[j];
                }
            }

            return ret;
        }//end ReadAdaptConfigFile

        public static void UpdateHeaderData(string AdaptPath, string Key, string entry)
        {
            if (!AdaptPath.EndsWith("\\")) AdaptPath += "\\";

            string sFile = files.ReadFile(AdaptPath + "hdrdata.tmp");

            string[] sSplitFile = sFile.Replace("\r\n", Convert.ToString((char)3)).Split((char)3);
            string[] sKeys = sSplitFile[0].Split(Convert.ToChar(","));
            string[] sVals = sSplitFile[1].Split(Convert.ToChar(","));

            for (int i = 0; i < sKeys.Length; i++)
            {
                if (sKeys[i].ToLower() == Key.ToLower())
                {
                    sVals[i] = entry;
                    break;
                }
            }

            sSplitFile[1] = string.Join(",", sVals);

            files.WriteFile(AdaptPath + "hdrdata.tmp", string.Join("\r\n", sSplitFile), true);

        }//UpdateHeaderData

        /// <summary>
        /// Reads Key from the AdaptProject section of the ini at globalVars.adaptIniPath, returning
        /// an "ERROR" string instead of throwing when the file is missing or the read fails.
        /// </summary>
        public static string readAdaptIni(string Key)
        {
            string sRET;
            if (System.IO.File.Exists(globalVars.adaptIniPath))
            {
                try { sRET = files.iniRead(globalVars.adaptIniPath, "AdaptProject", Key); }
                catch { sRET = "ERROR: an error occurred while reading entries"; }
            }
            else return "ERROR: unable to locate " + globalVars.adaptIniPath;

            return sRET;
        }

        /// <summary>
        /// Returns "Success" or an "ERROR" string; a missing ini file is never created, so nothing
        /// is written in that case.
        /// </summary>
        public static string writeAdaptIni(string Section, string Key, string Value)
        {
            string sRET;
            if (System.IO.File.Exists(globalVars.adaptIniPath))
            {
                try { files.iniWrite(globalVars.adaptIniPath, Section, Key, Value); sRET = "Success"; }
                catch { sRET = "ERROR: an error occurred while writing entries"; }
            }
            else return "ERROR: unable to locate " + globalVars.adaptIniPath;

            return sRET;


        }

        public static string getHeaderInfo(string AdaptPath, string field)
        {
            if (!AdaptPath.EndsWith("\\")) AdaptPath += "\\";

            int pos = -99;
            string sFile = files.ReadFile(AdaptPath + "hdrdata.tmp");

            string[] sSplitFile = sFile.Replace("\r\n", Convert.ToString((char)3)).Split((char)3);
            string[] sKeys = sSplitFile[0].Split(Convert.ToChar(","));
            string[] sVals;

            for (int i = 0; i < sKeys.Length; i++)
            {
                if (sKeys[i].ToLower().IndexOf(field.ToLower()) >= 0)
                {
                    pos = i;
                    // Pushing i past the end stops the loop at the first match.
                    i = sKeys.Length;
                }
            }

            if (pos >= 0)
            {
                sVals = sSplitFile[1].Split(Convert.ToChar(","));
                return sVals[pos];
            }
            return "ERROR could not find header entry";

        }//end getHeaderInfo

        /// <summary>
        /// Loads a Mailslot from mailboxPath, opens \\.\mailslot\AdaptAsk and sends MailMsg to
        /// sendTo. It then checks for a reply every 100 ms, up to 30 times (about 3 s), and returns
        /// the reply trimmed, which is an empty string on timeout.
        /// </summary>
        public static string ASK(string mailboxPath, string sendTo, string MailMsg)
        {
            //added 15Sep2012 to support communications across multiple computers;
            Mailslot mailFile = new Mailslot();
            mailFile._Load(mailboxPath);

            string retStr = "";
            //read return message from  mail first to initialize
            StringBuilder sbAction = new StringBuilder(128);
            StringBuilder sbMessage = new StringBuilder(512);

            string mailSlotPath = "\\\\.\\mailslot\\AdaptAsk";
            mailFile.Open(mailSlotPath);

            //send handshake message
            mailslot.Send(mailSlotPath, sendTo, MailMsg);

            //wait up to 3s for a response
            int sActor = -99;
            int rtpCheckCounter = 0;
            do
            {
                mailFile.Check(sbAction, sbMessage, sActor);
                System.Threading.Thread.Sleep(100);
                rtpCheckCounter++;
            } while (sbMessage.ToString() == "" && rtpCheckCounter < 30);

            mailFile.Close();

            if (rtpCheckCounter >= 30)
            {
                retStr = retStr + "\tERROR (Response Timeout): No response from " + sendTo;
            }

            mailFile._Unload();

            return sbMessage.ToString().Trim();
        }//end ASK 
    }
}
