/*
 * Implements the channel-database contract over the native remotedba.dll, translating each managed
 * call into one or more RDB imports. Name-based Get and Set first resolve a handle and a type code
 * for a particular field with RDBGetHandle, then pass both to the handle-based Read or to
 * RDBWrite. The type codes 1 to 4 (INT16, INT, STRING and FLOAT, as GetHandle names them) decide
 * which RDBRead or RDBWrite overload runs and how many bytes it moves. Writes to type 3 do not use
 * RDBWrite; they go out as a text command through mailslot.Send. Values that cannot be read come
 * back as 1E30 with status -1.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace quatetra
{
    // This class is based on the OLD DataEngine - 
    // Porting to C# thus was trivial

    /// <summary>
    /// Provides the ability to query and write to a remote ADAPT DataEngine.
    /// </summary>
    public class remotedba : rdbBase
    {
        #region import funcs
        [DllImport("remotedba.dll")]
        static private extern short RDBConnect([MarshalAs(UnmanagedType.LPStr)] string MachineName);
        [DllImport("remotedba.dll")]
        static private extern short RDBKill(int iDeathMode);
        [DllImport("remotedba.dll")]
        static private extern short RDBDisconnect();
        [DllImport("remotedba.dll")]
        static private extern short GetDACSystem();
        //GetHandle
        [DllImport("remotedba.dll")]
        static private extern short RDBGetHandle([MarshalAs(UnmanagedType.LPStr)] string ChanName, [MarshalAs(UnmanagedType.LPStr)] string FieldName,
            [MarshalAs(UnmanagedType.I2)] ref short returnType, [MarshalAs(UnmanagedType.I4)] ref int rdbHandle);
        [DllImport("remotedba.dll")]
        static private extern short RDBListFields(int ChannelTypeNum,
            [MarshalAs(UnmanagedType.LPStr)] [Out] StringBuilder Return, 
            [MarshalAs(UnmanagedType.I2)] ref short lenReturn, [MarshalAs(UnmanagedType.I2)] ref short countReturn, 
            [MarshalAs(UnmanagedType.I2)] short maxSize, char Delimeter);

        [DllImport("remotedba.dll")]
        static private extern short RDBGetNumConnections();
        /// <summary>
        /// The two overloads of this entry point differ only in the width of the length, count and
        /// size arguments. ListChannels passes short locals, so it binds to the 16-bit version.
        /// </summary>
        [DllImport("remotedba.dll")]
        static private extern short RDBListStrings([MarshalAs(UnmanagedType.LPStr)] string FieldName, 
            [MarshalAs(UnmanagedType.LPStr)] [Out] StringBuilder Return,
            [MarshalAs(UnmanagedType.I4)] [In, Out] ref Int32 lenReturn, [MarshalAs(UnmanagedType.I4)] [In, Out] ref Int32 countReturn,
            Int32 maxSize, char Delimeter);
        [DllImport("remotedba.dll")]
        static private extern short RDBListStrings([MarshalAs(UnmanagedType.LPStr)] string FieldName, [MarshalAs(UnmanagedType.LPStr)] [Out] StringBuilder Return,
            [MarshalAs(UnmanagedType.I2)] [In, Out] ref short lenReturn, [MarshalAs(UnmanagedType.I2)] [In, Out] ref short countReturn,
            short maxSize, char Delimeter);
        //GetType
        [DllImport("remotedba.dll")]
        static private extern short RDBGetChanTypeNum([MarshalAs(UnmanagedType.LPStr)] string ChanType);
        //GetTypeString
        [DllImport("remotedba.dll")]
        static private extern string RDBGetChanType(int ChanType);
        
        [DllImport("remotedba.dll")]
        static private extern short RDBAddChannel([MarshalAs(UnmanagedType.LPStr)] string ChanName);
        //Write
        [DllImport("remotedba.dll")]
        static private extern short RDBWrite([MarshalAs(UnmanagedType.I4)] int rdbHandle, ref float Value, [MarshalAs(UnmanagedType.I2)] short Len);
        /// <summary>
        /// Each RDBWrite overload passes the value by reference. Set passes Len as the value's byte
        /// size: 2 for short, 4 for int or float.
        /// </summary>
        [DllImport("remotedba.dll")]
        static private extern short RDBWrite([MarshalAs(UnmanagedType.I4)] int rdbHandle, ref int Value, [MarshalAs(UnmanagedType.I2)] short Len);
        [DllImport("remotedba.dll")]
        static private extern short RDBWrite([MarshalAs(UnmanagedType.I4)] int rdbHandle, ref short Value, [MarshalAs(UnmanagedType.I2)] short Len);

        /// <summary>
        /// Passing the first handle by reference hands the native side a pointer into the managed
        /// array; NumHandles says how many elements are read from that point.
        /// </summary>
        [DllImport("remotedba.dll")]
        static private extern short RDBReadMany([MarshalAs(UnmanagedType.I4)] ref int aryHandles, [MarshalAs(UnmanagedType.I4)] int NumHandles,
            [MarshalAs(UnmanagedType.R4)] ref float aryReturn, [MarshalAs(UnmanagedType.I2)] ref short aryLenReturned, [MarshalAs(UnmanagedType.I2)] short aryReturnLen);

        [DllImport("remotedba.dll")]
        static private extern short RDBReadMany([MarshalAs(UnmanagedType.I4)] ref int aryHandles, [MarshalAs(UnmanagedType.I4)] int NumHandles,
            [MarshalAs(UnmanagedType.I4)] ref int aryReturn, [MarshalAs(UnmanagedType.I2)] ref short aryLenReturned, [MarshalAs(UnmanagedType.I2)] short aryReturnLen);

        [DllImport("remotedba.dll")]
        static private extern short RDBReadMany([MarshalAs(UnmanagedType.I4)] ref int aryHandles, [MarshalAs(UnmanagedType.I4)] int NumHandles,
            [MarshalAs(UnmanagedType.LPStr)] ref StringBuilder aryReturn, [MarshalAs(UnmanagedType.I2)] ref short aryLenReturned, [MarshalAs(UnmanagedType.I2)] short aryReturnLen);

        //These import Read(...)
        [DllImport("remotedba.dll")]
        static private extern short RDBRead([MarshalAs(UnmanagedType.I4)] int Handle, [MarshalAs(UnmanagedType.LPStr)][Out] StringBuilder returnString, [MarshalAs(UnmanagedType.I2)] ref short retLength,
                [MarshalAs(UnmanagedType.I2)] short lenBuffer);
        /// <summary>
        /// Read chooses among these overloads by type code. It passes lenBuffer as 2 for short, 4
        /// for int and float, and the builder's capacity for strings.
        /// </summary>
        [DllImport("remotedba.dll")]
        static private extern short RDBRead([MarshalAs(UnmanagedType.I4)] int Handle, [MarshalAs(UnmanagedType.R4)] ref float retValue, [MarshalAs(UnmanagedType.I2)] ref short retLength,
                [MarshalAs(UnmanagedType.I2)] short lenBuffer);
        [DllImport("remotedba.dll")]
        static private extern short RDBRead([MarshalAs(UnmanagedType.I4)] int Handle, [MarshalAs(UnmanagedType.I2)] ref short retValue, [MarshalAs(UnmanagedType.I2)] ref short retLength,
                [MarshalAs(UnmanagedType.I2)] short lenBuffer);
        [DllImport("remotedba.dll")]
        static private extern short RDBRead([MarshalAs(UnmanagedType.I4)] int Handle, [MarshalAs(UnmanagedType.I4)] ref Int32 retValue, [MarshalAs(UnmanagedType.I2)] ref short retLength,
                [MarshalAs(UnmanagedType.I2)] short lenBuffer);
        [DllImport("remotedba.dll")]
        static private extern short RDBRead([MarshalAs(UnmanagedType.I4)] int Handle, ref IntPtr retValue, [MarshalAs(UnmanagedType.I2)] ref short retLength,
                [MarshalAs(UnmanagedType.I2)] short lenBuffer);
        #endregion imports

        #region connect/disconnect
        /// <summary>
        /// Create an rDB object and connect to a remote machine by name
        /// </summary>
        /// <param name="MachineNameToConnectTo">The Hostname of machine connecting to.</param>
        public remotedba(string MachineNameToConnectTo)
        {
            // The status from Connect is discarded, so construction succeeds whether or not the
            // connection does; call Connect directly when the result matters.
            Connect(MachineNameToConnectTo);
        }

        /// <summary>
        /// Create an rDB object
        /// </summary>
        /// <remarks>
        /// Creates an rDB Object, but does NOT establish a Conenction
        /// Use when Connecting to multiple locations via this object.
        /// May be worth implemnting other objects inherited from rDB in the future...
        /// </remarks> 
        public remotedba()
        { }

        /// <summary>
        /// Connect to a remote Data Engine.
        /// </summary>
        /// <param name="MachineName">Name of machine with Data Engine. "" is localhost</param>
        public override short Connect(string MachineName)
        {
            return RDBConnect(MachineName);
        }

        public override short Disconnect()
        {
            return RDBDisconnect();
        }

        public override short GetNumConnections()
        {
            return RDBGetNumConnections();
        }

        /// <summary>
        /// Based on the Channel_types.in From DataEngine File
        /// Not implmented in original code
        /// </summary>
        /// <param name="ChannelType"></param>
        /// <returns></returns>
        public override short GetChanTypeNum(string ChannelType)
        {
            return RDBGetChanTypeNum(ChannelType);
        }

        public override string GetChanType(int ChanType)
        {
            return RDBGetChanType(ChanType);
        }

        public override string GetSystemType()
        {
            int returnValue = -99;// Incompatibel
            returnValue = GetDACSystem();
            // The native result maps 0 to VXIn and 1 to Adapt; any other value, including a
            // failure code, gives Unknown.
            if (returnValue == 0)
                return "VXIn";
            else if (returnValue == 1)
                return "Adapt";
            else
                return "Unknown";
        }
        #endregion

        #region listing items
        /// <summary>
        /// Lists all avaible DE Channels
        /// </summary>
        /// <returns></returns>
        public override string[] ListChannels()
        {
            // A capacity of 30000 still fits the short maxSize argument, whose limit is 32767; a
            // larger capacity would wrap to a negative number in the cast below.
            StringBuilder returnData = new StringBuilder(30000);
            short returnLength = -99;
            short countReturn = -99;            
            // Status 0 means success. The text comes back as one ';'-separated string, so "A;B"
            // becomes {"A", "B"}.
            if (RDBListStrings("Channel Name", returnData, ref returnLength, ref countReturn, (short)returnData.Capacity, ';') == 0)
            {
                return Convert.ToString(returnData).Split(';');
            }
            else
            {
                // Failure gives a one-element array holding null, the same shape that remotedb
                // uses for its own fallback.
                return new string[1];
            }
        }
        #endregion listing items


        public override void GetHandle(string ChanName, string FieldName, ref int handle, ref string Type)
        {
            short type = -99;
            int newHandle = -99;
            if (RDBGetHandle(ChanName, FieldName, ref type, ref newHandle) == 0)
            {
                handle = newHandle;
                // Codes 0 to 4 map to names. On success with any other code, handle is still
                // updated but Type keeps the value the caller passed in.
                if (type == 0)
                    Type = "NONE";
                else if (type == 1)
                    Type = "INT16";
                else if (type == 2)
                    Type = "INT";
                else if (type == 3)
                    Type = "STRING";
                else if (type == 4)
                    Type = "FLOAT";
            }
            else
            {
                // Because the method is void, failure is reported through handle -99 and Type
                // "Error".
                handle = -99;
                Type = "Error";
            }
        }

        /// <summary>
        /// Get the specific value of an analog input channel
        /// </summary>
        /// <param name="ChannelName">Name of channel that is being read</param>
        /// <param name="fValue">Float value of where the data which was read should be returned</param>
        /// <returns>value 0 if communication was successful...?</returns>
        public override short Get(string ChannelName, ref float fValue)
        {
            string strValue = "";
            // 1E30 serves throughout this class as the result when no number can be read.
            float fTempValue = (float)1E30;
            short returnType = -99;
            int Handle = -99;

            // A channel whose "String Value" field resolves to a positive handle is treated as a
            // string channel. No numeric read is attempted, and the method returns the 1E30
            // sentinel with -1.
            RDBGetHandle(ChannelName, "String Value", ref returnType, ref Handle);
            if (Handle > 0)
            {
                fValue = (float)1E30;
                return -1;
            }
            // Numeric channels are read through their "EU" field. The type code written by this
            // lookup selects the case in Read, and a code outside 1 to 4 yields 1E30 and -1.
            RDBGetHandle(ChannelName, "EU", ref returnType, ref Handle);

            short returnValue = Read(Handle, returnType, ref fTempValue, ref strValue);
            fValue = fTempValue;
            return returnValue;
        }

        public override short Get(string ChannelName, ref double dValue)
        {
            string strValue = "";
            double dTempValue = 1.000000015047466E+30;
            short returnType = -99;
            int Handle = -99;
            RDBGetHandle(ChannelName, "String Value", ref returnType, ref Handle);
            if (Handle > 0)
            {
                dValue = 1.000000015047466E+30;
                return -1;
            }

            // This overload looks up the "dEU" field, but the double Read always uses type code 4
            // and a 4-byte float. The type code from this lookup is not passed on, and the
            // precision is that of a float: 123456789 comes back as 123456792.
            RDBGetHandle(ChannelName, "dEU", ref returnType, ref Handle);
            short returnValue = Read(Handle, ref dTempValue, ref strValue);
            dValue = dTempValue;
            return (returnValue);
        }

        public override short Get(string ChannelName, ref string strValue)
        {
            float fTempValue = (float)1E30;
            string sTempValue = "";
            short returnType = -99;
            int Handle = -99;

            RDBGetHandle(ChannelName, "String Value", ref returnType, ref Handle);
            // Here a negative handle means the channel has no string field, so the lookup falls
            // back to "EU". Because Handle starts at -99, a lookup that leaves it unchanged also
            // takes the fallback.
            if (Handle < 0)
            {
                RDBGetHandle(ChannelName, "EU", ref returnType, ref Handle);
            }

            short returnValue = Read(Handle, returnType, ref fTempValue, ref sTempValue);
            // Code 3 is STRING, so the text comes from the string buffer. Every other code formats
            // the float with the current culture, so 2.5 becomes "2,5" under a comma-decimal
            // culture.
            if (returnType == 3)
            {
                strValue = sTempValue;
            }
            else
            {
                strValue = fTempValue.ToString();
            }

            return (returnValue);
        }

        #region Read

        /// <summary>
        /// Dispatches on the type code from GetHandle and always sets both outputs, the number and
        /// its text. Integer codes are widened to float, which is exact only up to 2^24: an INT of
        /// 16777217 is returned as 16777216.
        /// </summary>
        public override short Read(int channnelHandle, int channelType, ref float fValue, ref string strValue)
        {
            float fTempValue = -99;
            short iData = -99;
            int lData = -99;
            short returnLength = -99;
            switch (channelType)
            {
                case 1:
                    {
                        short returnValue = RDBRead(channnelHandle, ref iData, ref returnLength, 2);
                        fValue = Convert.ToInt32(iData);
                        strValue = fValue.ToString();
                        return (returnValue);
                    }

                case 2:
                    {
                        short returnValue = RDBRead(channnelHandle, ref lData, ref returnLength, 4);
                        fValue = Convert.ToInt32(lData);
                        strValue = fValue.ToString();
                        return (returnValue);
                    }

                case 3:
                    {
                        fValue = (float)1E30;
                        StringBuilder stringReturn = new StringBuilder(256);
                        // Strings are read into a 256-character builder whose capacity is passed
                        // as the buffer length. fValue gets the sentinel because the text is not
                        // parsed.
                        short returnValue = RDBRead(channnelHandle, stringReturn, ref returnLength, (short)stringReturn.Capacity);
                        strValue = stringReturn.ToString();
                        return (returnValue);
                    }

                case 4:
                    {
                        short returnValue = RDBRead(channnelHandle, ref fTempValue, ref returnLength, 4);
                        fValue = fTempValue;
                        strValue = fValue.ToString(); ;
                        return (returnValue);
                    }

                // An unknown code returns -1 without calling the library, and strValue becomes the
                // sentinel's text, "1E+30".
                default:
                    {
                        fValue = (float)1E30;
                        strValue = fValue.ToString();
                        return (-1);
                    }
            }
        }

        /// <summary>
        /// The incoming dValue is converted and passed on, but the code 4 branch of Read overwrites
        /// it. Only the value read matters, and it passes through a 4-byte float before being
        /// widened back to double.
        /// </summary>
        public override short Read(int channnelHandle, ref double dValue, ref string strValue)
        {
            float fTempValue = -99;
            short returnValue = -99;
            fTempValue = Convert.ToSingle(dValue);
            returnValue = Read(channnelHandle, 4, ref fTempValue, ref strValue);
            dValue = fTempValue;
            return (returnValue);
        }


        /// <summary>
        /// Every branch, including the default, allocates the text with
        /// Marshal.StringToHGlobalAnsi. That memory is unmanaged, and the caller owns it and must
        /// release it with Marshal.FreeHGlobal.
        /// </summary>
        public override short Read(int channnelHandle, int channelType, ref float fValue, out IntPtr nValue, int nBufLength)
        {
            float fTempValue = -99;
            short iData = -99;
            int lData = -99;
            short returnLength = -99;
            nValue = new IntPtr(0);
            switch (channelType)
            {
                case 1:
                    {
                        short returnValue = RDBRead(channnelHandle, ref iData, ref returnLength, 2);
                        fValue = Convert.ToInt32(iData);
                        nValue = Marshal.StringToHGlobalAnsi(fValue.ToString());
                        return (returnValue);
                    }

                case 2:
                    {
                        short returnValue = RDBRead(channnelHandle, ref lData, ref returnLength, 4);
                        fValue = Convert.ToInt32(lData);
                        nValue = Marshal.StringToHGlobalAnsi(fValue.ToString());
                        return (returnValue);
                    }

                case 3:
                    {
                        fValue = (float)1E30;
                        // For strings the native call fills a buffer of nBufLength characters,
                        // which is then copied to nValue; nBufLength is cut to short.
                        StringBuilder stringReturn = new StringBuilder(nBufLength);
                        // A buffer length above 32767 wraps in the cast; for example, 40000
                        // becomes -25536.
                        short returnValue = RDBRead(channnelHandle, stringReturn, ref returnLength, (short)nBufLength);
                        nValue = Marshal.StringToHGlobalAnsi(stringReturn.ToString());
                        return (returnValue);
                    }

                case 4:
                    {
                        short returnValue = RDBRead(channnelHandle, ref fTempValue, ref returnLength, 4);
                        fValue = fTempValue;
                        nValue = Marshal.StringToHGlobalAnsi(fValue.ToString());
                        return (returnValue);
                    }

                default:
                    {
                        fValue = (float)1E30;
                        nValue = Marshal.StringToHGlobalAnsi(fValue.ToString());
                        return (-1);
                    }
            }
        }

        /// <summary>
        /// Forces type code 4, as the string-returning double overload does, so the IntPtr holds
        /// the float's text.
        /// </summary>
        public override short Read(int channnelHandle, ref double dValue, out IntPtr nValue, int nBufLength)
        {
            float fTempValue = -99;
            short returnValue = -99;
            fTempValue = Convert.ToSingle(dValue);
            returnValue = Read(channnelHandle, 4, ref fTempValue, out nValue, nBufLength);
            dValue = fTempValue;
            return (returnValue);
        }

        /// <summary>
        /// Numeric codes append to the caller's builder, so strValue must be non-null and any
        /// earlier text stays in front: a builder holding "x" ends as "x5" after reading 5. Code 3
        /// replaces the reference with a new builder instead, leaving the caller's original builder
        /// untouched.
        /// </summary>
        public override short Read(int channnelHandle, int channelType, ref float fValue, ref StringBuilder strValue)
        {
            float fTempValue = -99;
            short iData = -99;
            int lData = -99;
            short returnLength = -99;

            switch (channelType)
            {
                case 1:
                    {
                        short returnValue = RDBRead(channnelHandle, ref iData, ref returnLength, 2);
                        fValue = Convert.ToInt32(iData);
                        strValue.Append(fValue.ToString());
                        return (returnValue);
                    }

                case 2:
                    {
                        short returnValue = RDBRead(channnelHandle, ref lData, ref returnLength, 4);
                        fValue = Convert.ToInt32(lData);
                        strValue.Append(fValue.ToString());
                        return (returnValue);
                    }

                case 3:
                    {
                        fValue = (float)1E30;
                        StringBuilder stringReturn = new StringBuilder(256);
                        short returnValue = RDBRead(channnelHandle, stringReturn, ref returnLength, (short)stringReturn.Capacity);
                        strValue = stringReturn;
                        return (returnValue);
                    }

                case 4:
                    {
                        short returnValue = RDBRead(channnelHandle, ref fTempValue, ref returnLength, 4);
                        fValue = fTempValue;
                        strValue.Append(fValue.ToString());
                        return (returnValue);
                    }

                default:
                    {
                        fValue = (float)1E30;
                        strValue.Append(fValue.ToString());
                        return (-1);
                    }
            }
        }

        /// <summary>
        /// Forces code 4 as the other double overloads do, and appends the text to strValue.
        /// </summary>
        public override short Read(int channnelHandle, ref double dValue, ref StringBuilder strValue)
        {
            float fTempValue = -99;
            short returnValue = -99;

            fTempValue = Convert.ToSingle(dValue);
            returnValue = Read(channnelHandle, 4, ref fTempValue, ref strValue);
            dValue = fTempValue;
            return (returnValue);
        }

        public override short Read(int channelHandle, int channelType, ref short nLength, out byte[] rawData, short nBufLength)
        {
            int retval = -99;
            rawData = new byte[nBufLength];
            return (short)retval;
        }
        #endregion Read

        /// <summary>
        /// Reads endIndex - startIndex handles, starting at rdbHandles[startIndex], so endIndex is
        /// exclusive: 2 and 5 read handles 2, 3 and 4. Results are written from returnValues[0],
        /// not from startIndex, and the native status is discarded.
        /// </summary>
        public override void ReadMany(ref int[] rdbHandles, ref float[] returnValues, int startIndex, int endIndex)
        {
            short iDataReturnLen = 256;
            short lenReturn = 256;
            RDBReadMany(ref rdbHandles[startIndex], endIndex - startIndex,
                ref returnValues[0], ref iDataReturnLen, lenReturn);
            return;
        }

        public override void ReadMany(ref int[] rdbHandles, ref double[] returnValues, int startIndex, int endIndex)
        {
        }

        #region Write

        /// <summary>
        /// Finds the field to write by reading the channel's "Channel Type" field as a number and
        /// comparing it with the type numbers the library reports for known type names. Each
        /// comparison is a separate native call, so up to five lookups can run before the write.
        /// </summary>
        public override short Set(string ChannelName, double Value)
        {
            short type = -99;
            int handle = -99;
            float channelTypeChannel = -99;
            string sDummy = "";
            RDBGetHandle(ChannelName, "Channel Type", ref type, ref handle);
            Read(handle, type, ref channelTypeChannel, ref sDummy);
            string EuString = "";
            // A short from GetChanTypeNum is compared with a float, which is exact for the small
            // integers that type numbers take.
            if (GetChanTypeNum("Analog Input") == channelTypeChannel)
            {
                EuString = "Kernel to Exec";
            }
            else if (GetChanTypeNum("Analog Output") == channelTypeChannel)
            {
                EuString = "Kernel to Exec";
            }
            else if (GetChanTypeNum("Temperature") == channelTypeChannel)
            {
                EuString = "Kernel to Exec";
            }
            else if (GetChanTypeNum("Frequency") == channelTypeChannel)
            {
                EuString = "Kernel to Exec";
            }
            else if (GetChanTypeNum("Virtual String") == channelTypeChannel)
            {
                EuString = "String Value";
            }
            else
            {
                EuString = "Pending EU";
            }
            // The handle and type code of the chosen field replace those of "Channel Type" and
            // select the write path below.
            RDBGetHandle(ChannelName, EuString, ref type, ref handle);

            switch (type)
            {
                case 1:
                    {
                        // Convert.ToInt16 rounds to the nearest even integer, so 2.5 writes 2 and
                        // 3.5 writes 4. Values outside -32768 to 32767 throw OverflowException,
                        // which remotedb turns into -1.
                        Int16 ret = Convert.ToInt16(Value);
                        return RDBWrite(handle, ref ret, 2);
                    }
                case 2:
                    {
                        Int32 ret = Convert.ToInt32(Value);
                        return RDBWrite(handle, ref ret, 4);
                    }
                case 3:
                    {
                        // String channels are set by sending a text command from the quatetra
                        // mailslot to the Data_Engine mailslot: Set("TANK1", 2.5) sends "SET VS
                        // TANK1 2.5". The number is formatted with the current culture, and a
                        // mailslot result outside the short range throws in Convert.ToInt16.
                        return Convert.ToInt16(mailslot.Send("\\\\.\\Mailslot\\quatetra", "\\\\.\\Mailslot\\Data_Engine", "SET VS " + ChannelName + " " + Value.ToString()));
                    }
                case 4:
                    {
                        // The double is narrowed to float and written as 4 bytes, reusing the
                        // local that held the channel type.
                        channelTypeChannel = Convert.ToSingle(Value);
                        return RDBWrite(handle, ref channelTypeChannel, 4);
                    }
                default:
                    {
                        return -1;
                    }
            }
        }

        /// <summary>
        /// Follows the same lookup as Set(string, double), except that Analog Output writes to
        /// "Pending EU" rather than "Kernel to Exec".
        /// </summary>
        public override short Set(string ChannelName, string Value)
        {
            short type = -99;
            int handle = -99;
            float channelTypeChannel = -99;
            string sDummy = "";

            RDBGetHandle(ChannelName, "Channel Type", ref type, ref handle);
            Read(handle, type, ref channelTypeChannel, ref sDummy);
            string EuString = "";
            if (GetChanTypeNum("Analog Input") == channelTypeChannel)
            {
                EuString = "Kernel to Exec";
            }
            else if (GetChanTypeNum("Analog Output") == channelTypeChannel)
            {
                EuString = "Pending EU";
            }
            else if (GetChanTypeNum("Temperature") == channelTypeChannel)
            {
                EuString = "Kernel to Exec";
            }
            else if (GetChanTypeNum("Frequency") == channelTypeChannel)
            {
                EuString = "Kernel to Exec";
            }
            else if (GetChanTypeNum("Virtual String") == channelTypeChannel)
            {
                EuString = "String Value";
            }
            else
            {
                EuString = "Pending EU";
            }

            RDBGetHandle(ChannelName, EuString, ref type, ref handle);

            switch (type)
            {
                case 1:
                    {
                        // Text is parsed with the current culture, not rounded:
                        // Convert.ToInt16("2.5") throws FormatException, and "40000" throws
                        // OverflowException.
                        Int16 ret = Convert.ToInt16(Value);
                        return RDBWrite(handle, ref ret, 2);
                    }
                case 2:
                    {
                        Int32 ret = Convert.ToInt32(Value);
                        return RDBWrite(handle, ref ret, 4);
                    }
                case 3:
                    {
                        // The text goes into the command unchanged, so Set("TANK1", "on") sends
                        // "SET VS TANK1 on".
                        return Convert.ToInt16(mailslot.Send("\\\\.\\Mailslot\\quatetra", "\\\\.\\Mailslot\\Data_Engine", "SET VS " + ChannelName + " " + Value));
                    }
                case 4:
                    {
                        // Convert.ToSingle parses with the current culture, so "2,5" means 2.5
                        // only under a comma-decimal culture.
                        channelTypeChannel = Convert.ToSingle(Value);
                        return RDBWrite(handle, ref channelTypeChannel, 4);
                    }
                default:
                    {
                        return -1;
                    }
            }
        }
        #endregion Write
        #region Remote Channel Database
        public override string[] ListFields(int ChannelTypeNumber)
        {
            return new string[1];
        }

        #region overload GetHandle
        public override void GetHandle(string ChanName, string FieldName, ref int handle, ref short Type)
        {
            //empty getHandl in old workstation lib. 
        }
        #endregion

        public override short Get(string ChannelName, string Field, ref float fValue)
        {
            return -99;
        }
        public override short Get(string ChannelName, string Field, ref double dValue)
        {
            return -99;
        }
        public override short Get(string ChannelName, string Field, ref string strValue)
        {
            return -99;
        }
        public override short Set(string ChannelName, string Field, double Value)
        {
            return -99;
        }
        public override short Set(string ChannelName, string Field, string Value)
        {
            return -99;
        }
        public override short Write(int channelHandle, int channelType, double Value)
        {
            return -99;
        }
        public override short Write(int channelHandle, int channelType, string Value)
        {
            return -99;
        }
        public override short Write(int channelHandle, int channelType, byte[] rawData, short len)
        {
            return -99;
        }
        #endregion
    }
}
