using System;
using File=System.IO.File;


namespace quatetra
{


	/// <summary>
	/// Summary description for rc.
	/// </summary>
	public class RC
	{

		/// <summary>
		/// The message number is shared across calls and is not locked. It wraps after 1000 back to
		/// 0, so replies can only be matched within that range.
		/// </summary>
		public static int MsgNum = 0;
		public static string ERRORS = "";

		public static int AttemptsSetting = 3;
		public static int TIMEOUT = 10000;
	
		/// <summary>
		/// Sends "MsgNum:message" to the remote controller's mailslot and waits for a reply
		/// carrying the same number. It returns the reply text, "ERROR: NO RESPONSE", or an ERROR
		/// string. Replies with a different number are appended to ERRORS.
		/// </summary>
		public static string AskRDC(string PCToSendTo, string MessageToSend)
		{
		

			//**
			//* This function uses Mailslots to send a request via RDCASync and receive a response
			//* Error Handling? - Use ">>RESPONSE" to initiate an error (e.g. 1:ERROR>>RESPONSE)
			//**

			string RDCNAME = "";

			Mailslot m = new quatetra.Mailslot();
			// Load the DLL
			m._Load(RDCNAME);


			//Set up mailslot capture data buffers
			System.Text.StringBuilder cons = new System.Text.StringBuilder(128);
			System.Text.StringBuilder cont = new System.Text.StringBuilder(512);
			int aLong = -99;


			// Assign notes
			string note1m ="";
			string note2m = "";

			//Prepare for request.  We generate a message number and put it in front of
			//of the message we send.  Then we wait for a response with the same message
			//number.  Eventually we fail.
			MsgNum ++;

			if (MsgNum>1000)
			{
				MsgNum = 0;
			}

			string askMailz = "\\\\" + System.Environment.MachineName + "\\Mailslot\\AskRC";

			// open mailslot, write data on mailslot, close mailslot
			string retcode = m.Open(askMailz);
			if (retcode != "")
			{	
				retcode = m.Close();
				return "ERROR Opening Mailslot (ret = " + retcode + ", Mailslot Name = " + askMailz + ")";
			}

			// Retries up to AttemptsSetting sends, stopping early once the reply buffer is
			// non-empty.
			for (int i = AttemptsSetting; i > 0 && cont.ToString() == ""; i--)
			{
				retcode = m.Send(askMailz, "\\\\" + PCToSendTo + "\\Mailslot\\OBMENO_RC", MsgNum + ":" + MessageToSend);

				if (retcode != "")
				{	
					return "ERROR Sending Mailslot Message (ret = " + retcode + ", Message = \\\\" + PCToSendTo + "\\Mailslot\\OBMENO_RC" + ">>" + MessageToSend + ")";
				}

				// Polls every 100 ms up to TIMEOUT ms, which is roughly 101 checks for the default
				// of 10000.
				for (int k=0;k<=TIMEOUT;k += 100)
				{
					// read back a message with timeout period of 0 = immediately
					retcode = m.Check(cons, cont, aLong);

					if (retcode != "")
					{	
						retcode = m.Close();
						return "ERROR Checking Mailslot (ret = " + retcode + ", Mailslot Name = " + askMailz + ")";
					}

					if ((cons.ToString() != "") && (cont.ToString() != ""))
					{
						note1m = cons.ToString();
						note2m = cont.ToString();

						if (note2m.StartsWith(MsgNum + ":"))
						{
							// Replace removes every "N:" in the reply, not only the leading one.
							note2m = note2m.Replace(MsgNum + ":", "");
							break;
						}
						else
						{
							ERRORS = ERRORS + "Wrong message number received (" + MsgNum + "): " + note1m + ">>" + note2m + "\r\n";
							note2m = "";
							// The buffers are renewed after a mismatched reply so the retry loop
							// condition sees them as empty again.
							cons = new System.Text.StringBuilder(128);
							cont = new System.Text.StringBuilder(512);
						}
					}
					
					System.Threading.Thread.Sleep(100);
				}
			}


			//Close
			retcode = m.Close();
			if (retcode != "")
			{
				return "ERROR Closing Mailslot (ret = " + retcode + ", Mailslot Name = " + askMailz + ")";
			}

			//Unload
			m._Unload();

			if (note2m == "")
			{
				return "ERROR: NO RESPONSE";
			}
			else
			{
				return note2m.Trim();
			}

		} // AskRDC


		/// <summary>
		/// Sends one ping with a 50 ms wait. The result is true only if the output contains "reply
		/// from" and there is no stderr output. Ambiguous output counts as false.
		/// </summary>
		public static bool CheckPCConnection(string IP)
		{
			// Updated 10/08/2006 to capture results not just console text output

			string strScriptOutput = "";
			string strScriptError = "";
			bool PingOK = false;

			// Only host names and addresses may be passed to the command line
			if (IP == null || !System.Text.RegularExpressions.Regex.IsMatch(IP, "^[A-Za-z0-9.:_-]+$"))
			{
				return false;
			}

			winProcesses.RedirectProcess("cmd", true, "ping -n 1 -w 50 " + IP, ref strScriptOutput, ref strScriptError);

			if ((strScriptOutput.ToLower().IndexOf("unknown host") >= 0) && strScriptError == "")
			{
				PingOK = false;
			}
			else if ((strScriptOutput.ToLower().IndexOf("reply from") >= 0) && strScriptError == "")
			{
				PingOK = true;
			}
			else
			{
				//cannot determine
				PingOK = false;
			}


			return PingOK;
		} // CheckPCConnection


	} // end class
}  //namespace
