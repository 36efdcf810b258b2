using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace BrariVan
{
    /// <summary>
    /// Our RDB interface layer.
    /// It intended to be as generic as practicable in order to pick up the Model.ImportedAPI.RDB calls
    /// and make them available as the need arises.
    /// All of our classes that access RDB should instantiate or inherit from this class as needed.
    /// This ensures that there is only one place were RDB handling and
    /// documentation exist.
    /// </summary>
    internal class RDBAccess
    {
        public RDBAccess()
        {
        }

        #region Constants

        internal static Double RMISS = Model.ImportedAPI.RDB.RMISS;

        // CANdb data retrieval constants
        private const string k_procName_RdbServ = "rdbserv";
        private const string k_rdb_MachineName_Local = "local";
        internal const string k_field_dEU = "dEU";
        internal const string k_field_PdEU = "Pending dEU";
        internal const string k_field_ChannelType = "Channel Type";
        internal const string k_field_DecimalPoint = "Decimal Point";
        private const string k_field_StringVal = "String Value";
        private const string k_field_KToE = "Kernel To Exec";
        private const string k_field_EToK = "Exec To Kernel";
        private const string k_field_ReadOnly = "Read Only";
        private const string k_field_ROdEU = "RO dEU";
        internal const string k_chType_VS = "Virtual String";
        internal const string k_chType_VSA = "Virtual String Array";
        internal const string k_rdb_MachineName = ".";

        #endregion
        #region Public methods

        /// <summary>
        /// If the machine is running RDB local, it returns the constant "local" which
        /// PRTS needs.
        /// If the machine is running RDB network, it returns the constant "." which PRTS
        /// needs.
        /// </summary>
        /// <returns>the local or network constant.</returns>
        internal static string GetRDBMachineName()
        {
            // Seeing any "rdbserv" process is taken to mean RDB runs in network mode; with none
            // running, "local" is returned.
            Process[] processlist = Process.GetProcessesByName(k_procName_RdbServ);
            string machineName = k_rdb_MachineName_Local;
            if (processlist.Length > 0)
            {
                machineName = k_rdb_MachineName;
            }

            return machineName;
        }

        /// <summary>
        /// Connect all RDB commands to the Model.ImportedAPI.RDB DLL.
        /// This is the first call client programs need to make,
        /// and is also the last one to call before the program terminates.
        /// </summary>
        /// <param name="MachineName"></param>
        /// <returns>RDB return code</returns>
        internal static short Connect(string MachineName)
        {
            return (Model.ImportedAPI.RDB.RDBConnectEx(MachineName));
        }

        /// <summary>
        /// This function disconnects all RDB commands in the Model.ImportedAPI.RDB DLL.
        /// It is the last function called before the client (calling) program terminates.
        /// </summary>
        /// <returns>RDB return code</returns>
        internal static short Disconnect()
        {
            return (Model.ImportedAPI.RDB.RDBDisconnect());
        }

        #region General Read functions

        /// <summary>
        /// This function gets a channel handle and reads float data from the channel.
        /// This function should not be used if you have more than one channel.
        /// </summary>
        /// <param name="ChannelName"></param>
        /// <param name="Field"></param>
        /// <param name="fValue"></param>
        /// <returns></returns>
        internal static short Get(string ChannelName, string Field, ref float fValue)
        {
            // 1.0e30 is the value returned when the handle is bad, and callers can compare against
            // it.
            string strValue = "";
            float value = 1.0e30f;
            int handle = -99;
            short type = -99;
            Model.ImportedAPI.RDB.RDBGetHandle(ChannelName, Field, ref type, ref handle);

            // RDBGetHandle's own status is ignored here, so a negative handle is the only failure
            // check before reading.
            if (handle < 0)
            {
                fValue = value;
                return -1; //Error Handle is negative.
            }

            // Read only handles types 1, 2, 3 and 4; any other type returns -1 with fValue left at
            // 1.0e30.
            short retval = Read(handle, type, ref value, ref strValue);
            fValue = value;
            return retval;
        }

        /// <summary>
        /// Returns a double value back to the calling program.
        /// This method gets the handle for the ChannelName.
        /// It avoids the loop in acquiring a channel value.
        /// </summary>
        /// <param name="ChannelName"></param>
        /// <param name="dValue"></param>
        /// <returns>short</returns>
        internal static short Get(string ChannelName, string Field, ref double dValue)
        {
            // The native call gets the handle and reads in a single step, so type 1, 2 or 4 fields
            // are not converted here.
            return (Model.ImportedAPI.RDB.RDBGetHandleRead(ChannelName, Field, ref dValue));
        }

        /// <summary>
        /// Returns a double value back to the calling program.
        /// This method gets the handle for the ChannelName.
        /// It avoids the loop in acquiring a channel value.
        /// </summary>
        /// <param name="ChannelName"></param>
        /// <param name="dValue"></param>
        /// <returns>short</returns>
        internal static short Get(string ChannelName, ref double dValue)
        {
            double internalVal = 1.0e30;
            short handleType = -99;
            int handle = -99;

            //  ADXR system uses String Value instead of dEU for virtual channels of
            //  type string.
            Model.ImportedAPI.RDB.RDBGetHandle(ChannelName, k_field_StringVal, ref handleType,
                                               ref handle);
            // If the channel has a "String Value" field it is treated as a string channel, so no
            // number is read and -1 comes back. A handle of 0 counts as "not a string channel".
            if (handle > 0)
            {
                dValue = internalVal;
                return -1; //Error String channel.
            }

            //	At this we know its not a string channel.
            Model.ImportedAPI.RDB.RDBGetHandle(ChannelName, k_field_dEU, ref handleType, ref handle);
            short retval = Model.ImportedAPI.RDB.RDBReadDouble(handle, ref internalVal);
            dValue = internalVal;
            return retval;
        }

        /// <summary>
        /// This function gets a rdb channelHandle and accommodates string
        /// channels.   It gets the internal implementation for a String-EU
        /// channel or for a channel from System Definition.
        /// </summary>
        /// <param name="ChanName"></param>
        /// <param name="FieldName"></param>
        /// <param name="handle"></param>
        /// <param name="Type"></param>
        /// <returns></returns>
        internal static short GetHandle(string ChanName, string FieldName, ref int handle, ref short Type)
        {
            short type = -99;
            int temphandle = -99;

            short returnStatus = Model.ImportedAPI.RDB.RDBGetHandle(ChanName, FieldName, ref type, ref temphandle);

            // A handle and type are only copied out on a zero status. On any other status both are
            // set to -99, so callers never keep stale values from an earlier call.
            if (returnStatus == 0)
            {
                handle = temphandle;
                Type = type;
                return returnStatus;
            }

            handle = -99;
            Type = -99;
            return returnStatus;
        }

        /// <summary>
        /// This function reads an UINT64 value from an RDB channel.
        /// </summary>
        /// <param name="channnelHandle"></param>
        /// <param name="ui64Value"></param>
        /// <returns></returns>
        internal static short Read(int channnelHandle, ref ulong ui64Value)
        {
            short typeSize = -99;
            short status = Model.ImportedAPI.RDB.RDBRead(channnelHandle, ref ui64Value, ref typeSize, sizeof(UInt64));

            // The value is already ulong, so the conversion does not change it. The status is the
            // only sign of failure.
            ui64Value = Convert.ToUInt64(ui64Value);
            return (status);
        }

        /// <summary>
        /// This function reads an INT64 value from an RDB channel.
        /// </summary>
        /// <param name="channnelHandle"></param>
        /// <param name="i64Value"></param>
        /// <returns></returns>
        internal static short Read(int channnelHandle, ref long i64Value)
        {
            short typeSize = -99;
            short status = Model.ImportedAPI.RDB.RDBRead(channnelHandle, ref i64Value, ref typeSize, sizeof(Int64));

            i64Value = Convert.ToInt64(i64Value);
            return (status);
        }

        /// <summary>
        /// This function reads a float Real-32 value from an RDB channel.
        /// </summary>
        /// <param name="channnelHandle">Channel handle</param>
        /// <param name="channelType">type Channel type</param>
        /// <param name="fValue">fValue</param>
        /// <param name="strValue">strValue</param>
        /// <returns>
        /// return RDBRead()
        /// </returns>
        internal static short Read(int channnelHandle, int channelType, ref float fValue, ref string strValue)
        {
            float tempRead = -99f;
            short tempShort = -99;
            int tempInt = -99;
            short typesize = -99;

            switch (channelType)
            {   // VC->double", 
                // Types 1, 2 and 4 are read at their native width and widened to float. Type 3 is
                // a string and leaves fValue at 1.0e30. Example: a type 2 value of 16777217
                // becomes 16777216 as a float.
                case 1: // PY->"bool", SCA->"int8"  -->SAP08F, NIPCII-F
                    short sValue = -99;
                    short status1 = Model.ImportedAPI.RDB.RDBRead(channnelHandle, ref sValue, ref typesize, sizeof(short));
                    fValue = Convert.ToInt32(sValue);
                    strValue = fValue.ToString();
                    return status1;

                case 2: // PY->"int32", SCA->"int16" 
                    int iValue = -99;
                    short status2 = Model.ImportedAPI.RDB.RDBRead(channnelHandle, ref iValue, ref typesize, sizeof(int));
                    fValue = Convert.ToInt32(iValue);
                    strValue = fValue.ToString();
                    return status2;

                case 3: // SYSTEM DEFINITION CHANNEL
                    fValue = 1.0e30f;
                    // For string channels only strValue carries the result, and it is not
                    // formatted from fValue.
                    return (short)Model.ImportedAPI.RDB.RDBRead(channnelHandle, out strValue);

                case 4: // PY->"Real-32", SCA->"float(IEEE-single)"	
                    float fVal = -99f;
                    short status3 = Model.ImportedAPI.RDB.RDBRead(channnelHandle, ref fVal, ref typesize, sizeof(float));
                    fValue = fVal;
                    strValue = fValue.ToString();
                    return status3;

                default:
                    fValue = 1.0e30f;
                    strValue = fValue.ToString();
                    return -1;
            }
        }

        /// <summary>
        /// Wrapper to read from a channel handle that is a virtual double(real64)
        /// </summary>
        /// <param name="channnelHandle">Channel handle</param>
        /// <param name="dValue">dValue</param>
        /// <returns> short status </returns>
        internal static short Read(int channnelHandle, ref double dValue)
        {
            return (Model.ImportedAPI.RDB.RDBReadDouble(channnelHandle, ref dValue));
        }

        /// <summary>
        /// Wrapper to read from a channel handle that is a virtual double(real64)
        /// </summary>
        /// <param name="channnelHandle">Channel handle</param>
        /// <param name="dValue">dValue</param>
        /// <param name="strValue">strValue</param>
        /// <returns> short status </returns>
        internal static short Read(int channnelHandle, ref double dValue, ref string strValue)
        {
            short status = Read(channnelHandle, ref dValue);

            strValue = dValue.ToString();
            return (status);
        }

        #endregion // General Read functions

        #region General write functions

        /// <summary>
        /// This function sets a channel value and hides all details of the channel. 
        /// It is the easiest way to use Set.
        /// Another Set method with the same number of parameters
        /// is available as well.
        /// </summary>
        /// <param name="ChannelName"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        internal static short Set(string ChannelName, double Value)
        {
            short handleType = -99;
            int handle = -99;
            float ChannelType = -99f;
            string sValue = "";

            // "Channel Type" is read as a number and compared with RDBGetChanTypeNum results for
            // each channel type name. If the lookup fails, handle and type are -99, Read returns
            // -1, and ChannelType stays at -99, which falls through to "Pending dEU".
            GetHandle(ChannelName, k_field_ChannelType, ref handle, ref handleType);
            Read(handle, handleType, ref ChannelType, ref sValue);

            string strField = "";
            if (Model.ImportedAPI.RDB.RDBGetChanTypeNum("Analog Input") == ChannelType)
            {
                // This literal is "Kernel to Exec" with a lower-case t. The k_field_KToE constant
                // uses "Kernel To Exec", so the two are not interchangeable.
                strField = "Kernel to Exec";
            }
            else if (Model.ImportedAPI.RDB.RDBGetChanTypeNum("Analog Output") == ChannelType)
            {
                strField = k_field_PdEU;
            }
            else if (Model.ImportedAPI.RDB.RDBGetChanTypeNum("Temperature") == ChannelType)
            {
                strField = "Kernel to Exec";
            }
            else if (Model.ImportedAPI.RDB.RDBGetChanTypeNum("Frequency") == ChannelType)
            {
                strField = "Kernel to Exec";
            }
            else if (Model.ImportedAPI.RDB.RDBGetChanTypeNum(k_chType_VS) == ChannelType)
            {
                strField = k_field_StringVal;
            }
            else
            {
                strField = k_field_PdEU;
            }

            GetHandle(ChannelName, strField, ref handle, ref handleType);

            // The type here is the field's storage type, not the channel type read above. Type 3
            // goes back through the channel name because Write(int, int, double) has no string
            // case.
            switch (handleType)
            {
                case 1:
                    return (Write(handle, handleType, Value));
                case 2:
                    return (Write(handle, handleType, Value));
                case 3:
                    // The value is written as its default double-to-string text, so for example
                    // 2.5 is written as "2.5".
                    return Convert.ToInt16(RDBWriteString(ChannelName, strField, Value.ToString()));
                case 4:
                    return (Write(handle, handleType, Value));
                case 5:
                    return (Write(handle, handleType, Value));
                default:
                    break;
            }

            return -1;
        }

        /// <summary>
        /// This function writes a channel value differently. 
        /// The field is here passed into the method.
        /// Currently RSLogic defines only "Pending dEU" 
        /// or "Kernel to Exec" as valid field names.
        /// All other field names are user defined channels
        /// that are not under control of RSLogic.
        /// </summary>
        /// <param name="ChannelName"></param>
        /// <param name="Field"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        internal static short Set(string ChannelName, string Field, double Value)
        {
            short type = -99;
            int handle = -99;
            float fValue = -99f;
            double dValue = -99d;

            Model.ImportedAPI.RDB.RDBGetHandle(ChannelName, Field, ref type, ref handle);

            // If the field does not exist, type stays at -99 and the default case returns -1
            // without writing anything.
            switch (type)
            {
                case 1:
                    // Convert.ToInt16 and ToInt32 round to the nearest even number and throw
                    // OverflowException when out of range. For example, 2.5 gives 2, 3.5 gives 4,
                    // and 40000 throws for type 1.
                    short sValue = Convert.ToInt16(Value);
                    return Model.ImportedAPI.RDB.RDBWrite(handle, ref sValue, sizeof(short));

                case 2:

                    int iValue = Convert.ToInt32(Value);
                    return Model.ImportedAPI.RDB.RDBWrite(handle, ref iValue, sizeof(int));

                case 3:
                    return Model.ImportedAPI.RDB.RDBWriteString(handle, Value.ToString());

                case 4:
                    fValue = Convert.ToSingle(Value);
                    return Model.ImportedAPI.RDB.RDBWrite(handle, ref fValue, sizeof(float));

                case 5:
                    dValue = (double)Value;
                    return (Model.ImportedAPI.RDB.RDBWriteDouble(handle, ref dValue));

                default:
                    break;
            }

            return -1;
        }

        /// <summary>
        /// Writes an UINT64 value to an RDB channel.
        /// </summary>
        /// <param name="channelHandle">The channel index</param>
        /// <param name="Value">The UINT64 value (0 to +2^64-1) to write</param>
        /// <returns>Status</returns>
        internal static short Write(int channelHandle, UInt64 Value)
        {
            return (Model.ImportedAPI.RDB.RDBWrite(channelHandle, ref Value, sizeof(UInt64)));
        }

        /// <summary>
        /// Writes an INT64 value to an RDB channel.
        /// </summary>
        /// <param name="channelHandle">The channel index</param>
        /// <param name="Value">The INT64 value (-2^63 to +2^63-1) to write</param>
        /// <returns>Status</returns>
        internal static short Write(int channelHandle, Int64 Value)
        {
            return (Model.ImportedAPI.RDB.RDBWrite(channelHandle, ref Value, sizeof(Int64)));
        }

        /// <summary>
        /// This function writes a value using its type.
        /// </summary>
        /// <param name="channelHandle"></param>
        /// <param name="channelType"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        internal static short Write(int channelHandle, int channelType, double Value)
        {
            short sValue;
            int iValue;
            float fValue;
            double dValue;

            // Type 3 (string) is not handled here and returns -1. String writes go through the
            // string overload or RDBWriteString.
            switch (channelType)
            {
                case 1:       // SHORT SCACR_BOOLEAN  
                    // Rounding is to the nearest even number, and out-of-range values throw
                    // OverflowException instead of returning a status.
                    sValue = Convert.ToInt16(Value);
                    return (Model.ImportedAPI.RDB.RDBWrite(channelHandle, ref sValue, sizeof(short)));

                case 2:       // INTEGERS SCACR_INT32
                    iValue = Convert.ToInt32(Value);
                    return (Model.ImportedAPI.RDB.RDBWrite(channelHandle, ref iValue, sizeof(int)));

                case 4:        // FLOATS SCACR_FLOAT 
                    fValue = Convert.ToSingle(Value);
                    return (Model.ImportedAPI.RDB.RDBWrite(channelHandle, ref fValue, sizeof(float)));

                case 5:        // DOUBLES SCACR_DOUBLE 
                    dValue = (double)Value;
                    return (Model.ImportedAPI.RDB.RDBWriteDouble(channelHandle, ref dValue));

                default:
                    return -1;
            }
        }

        /// <summary>
        /// Wrapper to write to a rdb handle that is a string channel.
        /// </summary>
        /// <param name="channelHandle">channelHandle</param>
        /// <param name="channelType">channelType</param>
        /// <param name="Value">Value</param>
        /// <returns>short</returns>
        internal static short Write(int channelHandle, int channelType, string Value)
        {
            if (channelType == 3) // SCACS_STRING
            {
                return (Model.ImportedAPI.RDB.RDBWriteString(channelHandle, Value));
            }
            return -1;
        }

        /// <summary>
        /// Writing an array of double values is not supported; always returns -99.
        /// </summary>
        /// <param name="channelHandle">channelHandle</param>
        /// <param name="channelType">channelType</param>
        /// <param name="values">values</param>
        /// <param name="numberValuesToWrite">numberValuesToWrite</param>
        /// <returns>short</returns>
        internal static short Write(int channelHandle, int channelType, ref double[] values, int numberValuesToWrite)
        {
            return -99;
        }

        /// <summary>
        /// This function reads an array of real64 (double).
        /// </summary>
        /// <param name="rdbReadHandle"></param>
        /// <param name="values"></param>
        /// <param name="numberValues">numberValues</param>
        /// <returns></returns>
        internal static int RDBReadArray(int rdbReadHandle, ref double[] values, out int numberValues)
        {
            short tempNumberValues = 0;
            // The buffer size is computed as a short at 8 bytes per double. A length above 4095
            // overflows the cast, because 4096 * 8 = 32768.
            short sizeOfValuesInBytes = (short)(values.Length * 8);
            IntPtr intptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeOfValuesInBytes);
            short status = Model.ImportedAPI.RDB.RDBRead(rdbReadHandle, intptr, ref tempNumberValues, sizeOfValuesInBytes);
            if (status >= 0)
            {
                // The native call reports bytes in tempNumberValues, which is turned into a count
                // of doubles. For example, 24 bytes gives 3 values.
                numberValues = tempNumberValues / 8;
                System.Runtime.InteropServices.Marshal.Copy(intptr, values, 0, numberValues);
            }
            else
            {
                numberValues = 0;
            }

            // The unmanaged buffer is only freed when no exception is thrown before this point,
            // because there is no try/finally.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(intptr);
            intptr = IntPtr.Zero;
            return status;
        }

        /// <summary>
        /// Writes a double to a channel handle..
        /// </summary>
        /// <param name="channelHandle">channelHandle</param>
        /// <param name="Value">Value</param>
        /// <returns>short</returns>
        internal static short RDBWriteDouble(int channelHandle, double Value)
        {
            return Model.ImportedAPI.RDB.RDBWriteDouble(channelHandle, ref Value);
        }

        /// <summary>
        /// This function gets a handle and uses it to write to a string channel.
        /// </summary>
        /// <param name="ChannelName"></param>
        /// <param name="Field"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        internal static short RDBWriteString(string ChannelName, string Field, string strValue)
        {
            short type = -99;
            int handle = -99;

            Model.ImportedAPI.RDB.RDBGetHandle(ChannelName, Field, ref type, ref handle);
            // The handle status is not checked. A failed lookup leaves handle at -99, and the
            // native write gets that value.
            return (Model.ImportedAPI.RDB.RDBWriteString(handle, strValue));
        }

        /// <summary>
        /// This function gets a channel handle for writing 
        /// any channel including the string channels.
        /// </summary>
        /// <param name="channelName"></param>
        /// <param name="strVal"></param>
        /// <returns></returns>
        internal static int RDBGetHandleWriteStr(string channelName, string strVal)
        {
            return Model.ImportedAPI.RDB.GetHandleWriteStr(channelName, strVal);
        }

        /// <summary>
        /// This function returns the structure element referenced by the channelName
        /// parameter into the strVal character array.
        /// </summary>
        /// <param name="channelName"></param>
        /// <returns></returns>
        internal static string RDBGetHandleReadStr(string channelName)
        {
            return Model.ImportedAPI.RDB.GetHandleReadStr(channelName);
        }

        /// <summary>
        /// This function  determines if a channel's internal structure 
        /// indicates that its a string type or any
        /// other type.  It's used internally for string channels.
        /// </summary>
        /// <param name="channelName"></param>
        /// <returns></returns>
        internal static bool IsChanString(string channelName)
        {
            return Model.ImportedAPI.RDB.IsChanString(channelName);
        }

        /// <summary>
        /// This function gets the advanced channel type from RDB.
        /// """
        /// This function returns the channel type number 
        /// associated with the channelName parameter. 
        /// The channelName input is the name of the channel  
        /// for which the returned channel type number is associated. 
        /// The returned channel type number is  a unique index 
        /// into the array of logical channel types that are supported by the system.
        /// </summary>
        /// <param name="channelName"></param>
        /// <returns></returns>
        internal static short GetChannelType(string channelName)
        {
            return Model.ImportedAPI.RDB.GetChannelType(channelName);
        }

        /// <summary>
        /// This function maps a channel type number to a logical 
        /// channel type.  The chTypeNum parameter 
        /// is a channel type number for which the returned character array is 
        /// associated with and it defines a unique index
        /// into the array of logical channel types that are 
        /// supported by the real-time system.
        /// </summary>
        /// <param name="chTypeNum"></param>
        /// <returns></returns>
        internal static string GetChanType(int chTypeNum)
        {
            return Model.ImportedAPI.RDB.GetChanType(chTypeNum);
        }

        // private functions

        /// <summary>
        /// This function returns the channel type enum for a
        /// specified RDB channel.
        /// </summary>
        /// <param name="statusChannel"></param>
        /// <returns></returns>
        private static Model.ChannelTypeEnum GetChannelTypeEnum(string statusChannel)
        {
            int handle = -1;
            short fieldType = -1;
            float tempval = -1;
            // If the handle lookup fails, Read gets type -99 and returns -1, which leads to the -1
            // fallback below.
            GetHandle(statusChannel, k_field_ChannelType, ref handle, ref fieldType);
            string status = "";

            if (-1 == Read(handle, (int)fieldType, ref tempval, ref status))
            {
                tempval = -1;
            }

            // The float that was read is cast straight to the enum, so any fractional part is
            // truncated.
            return ((Model.ChannelTypeEnum)tempval);
        }

        /// <summary>
        /// This function returns the handle and field type for an 
        /// interested third party channel.
        /// </summary>
        /// <param name="statusChannel"></param>
        /// <param name="rdbSelector"></param>
        /// <param name="handle"></param>
        /// <param name="fieldType"></param>
        internal static void GetHandle(string statusChannel, RDBSelector rdbSelector,
                                       ref int handle, ref short fieldType, bool readOnly = false)
        {
            handle = -1;
            fieldType = -1;
            string fieldName = "";

            // Analog input, analog output and string channels always use a fixed field, whatever
            // rdbSelector and readOnly are set to. Only other channel types take notice of them.
            Model.ChannelTypeEnum chType = GetChannelTypeEnum(statusChannel);

            switch (chType)
            {
                case Model.ChannelTypeEnum.AnalogInput:
                    fieldName = k_field_KToE;
                    break;

                case Model.ChannelTypeEnum.AnalogOutput:
                    fieldName = k_field_EToK;
                    break;

                case Model.ChannelTypeEnum.VirtualString:
                    fieldName = k_field_StringVal;
                    break;

                default:
                    {
                        // Read uses "dEU", WritedEU uses "dEU" or "RO dEU", and any other selector
                        // uses "Pending dEU" or "RO dEU".
                        if (rdbSelector == RDBSelector.Read)
                        {
                            fieldName = k_field_dEU;
                        }
                        else if (rdbSelector == RDBSelector.WritedEU)
                        {
                            if (readOnly)
                            {
                                fieldName = k_field_ROdEU;
                            }
                            else
                            {
                                fieldName = k_field_dEU;
                            }
                        }
                        else
                        {
                            if (readOnly)
                            {
                                fieldName = k_field_ROdEU;
                            }
                            else
                            {
                                fieldName = k_field_PdEU;
                            }
                        }
                    }
                    break;
            }

            GetHandle(statusChannel, fieldName, ref handle, ref fieldType);
        }

        /// <summary>
        /// This returns a field name, not a handle: "RO dEU" for read-only channels and "Pending
        /// dEU" otherwise.
        /// </summary>
        internal static string GetWriteHandle(string chName)
        {
            string strField = k_field_PdEU;
            if (IsReadOnlyCh(chName))
            {
                strField = k_field_ROdEU;
            }
            return strField;
        }

        internal static bool IsReadOnlyCh(string chName)
        {
            float fReadOnly = -1.0f;
            // The status is ignored. If the read fails, the value stays at -1 or 1.0e30, so the
            // channel counts as writable.
            RDBAccess.Get(chName, k_field_ReadOnly, ref fReadOnly);
            // Only an exact 1.0 marks a channel as read-only.
            return (fReadOnly == 1.0f);
        }

        #endregion // General write functions

        #endregion // Public methods

    }
    /* end of class RDBAccess */
}
/* end of namespace ADXPRTSComm */
