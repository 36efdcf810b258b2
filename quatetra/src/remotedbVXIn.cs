/*
 * Wraps the native remotedb.dll API behind rdbBase overrides, turning channel and field names into
 * integer handles and reading or writing values according to a numeric type code. Most name-based
 * Get and Set methods first call RDBGetHandle for a handle and type code, then route to a typed
 * Read or an RDBWrite overload: type 1 is a 2-byte short, 2 a 4-byte int, 3 a string, 4 a 4-byte
 * float, and 5 a double that goes through the separate Double entry points. Native calls return a
 * short status that is passed back to the caller, and several methods treat 0 as success. Failure
 * paths tend to leave 1e+30 or -99 in the outputs. Methods that hand back an IntPtr allocate
 * unmanaged memory that the caller then owns.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace quatetra
{
    public class remotedbVXIn : rdbBase
    {
        /// <summary>
        /// Capacity of the temporary StringBuilder used when a type-3 (string) field is read. The
        /// same value is passed to RDBRead as the buffer length, so it bounds what the native call
        /// is told it may write.
        /// </summary>
        public const int STRING_CAPACITY = 4096;

        /// <summary>
        /// Library name shared by every DllImport below. The DLL is located and loaded on the first
        /// call into any of them.
        /// </summary>
        private const string rdb_name = "remotedb.dll";

        /// <summary>
        /// Every import uses the cdecl calling convention and returns a short status. The MarshalAs
        /// LPStr attributes pass .NET strings as ANSI, null-terminated char pointers.
        /// </summary>
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBConnect([MarshalAs(UnmanagedType.LPStr)] string MachineName);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBKill(int iDeathMode);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBSetRemote(bool TrueOrFalse);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBDisconnect();

        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short GetDACSystem();
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBGetHandle([MarshalAs(UnmanagedType.LPStr)] string ChanName,
            [MarshalAs(UnmanagedType.LPStr)] string FieldName, ref short returnType, ref int rdbHandle);
        /// <summary>
        /// RDBListFields and RDBListStrings fill the StringBuilder with items separated by the
        /// given delimiter and report length and count through the ref shorts. Callers pass the
        /// builder's capacity as maxSize.
        /// </summary>
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBListFields(int ChannelTypeNum, StringBuilder Return, ref short lenReturn, ref short countReturn, short maxSize, char Delimeter);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBGetNumConnections();

        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBListStrings([MarshalAs(UnmanagedType.LPStr)] string FieldName, StringBuilder Return, ref short lenReturn, ref short countReturn, short maxSize, char Delimeter);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBGetChanTypeNum([MarshalAs(UnmanagedType.LPStr)] string ChanType);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern string RDBGetChanType(int ChanType);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBAddChannel([MarshalAs(UnmanagedType.LPStr)] string ChanName);
        /// <summary>
        /// All RDBWrite overloads bind the same native entry point and differ only in how the value
        /// is marshaled: by reference for scalars, as an array, as a raw unmanaged pointer, or as a
        /// string. Len is the size of the data in bytes.
        /// </summary>
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBWrite(int rdbHandle, ref float Value, short Len);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBWrite(int rdbHandle, ref int Value, short Len);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBWrite(int rdbHandle, ref short Value, short Len);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBWrite(int rdbHandle, IntPtr Value, short Len);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBWrite(int rdbHandle, float[] Value, short Len);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBWrite(int rdbHandle, double[] Value, short Len);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBWrite(int rdbHandle, StringBuilder Value, short Len);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBWrite(int rdbHandle, [MarshalAs(UnmanagedType.LPStr)] string Value, short Len);
        /// <summary>
        /// RDBReadMany takes the first handle by ref, so the native side sees a pointer into a
        /// contiguous run of handles. It writes its results into the run that starts at the
        /// aryReturn element.
        /// </summary>
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBReadMany(ref int aryHandles, int NumHandles, ref float aryReturn,
            ref short aryLenReturned, short aryReturnLen);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBReadMany(ref int aryHandles, int NumHandles, ref int aryReturn,
            ref short aryLenReturned, short aryReturnLen);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBReadMany(ref int aryHandles, int NumHandles, ref StringBuilder aryReturn,
            ref short aryLenReturned, short aryReturnLen);
        /// <summary>
        /// The RDBRead overloads mirror the write ones. lenBuffer is the byte size the caller
        /// provides, and retLength receives the byte count reported back, which the float-array
        /// Read divides by 4.
        /// </summary>
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBRead(int Handle, StringBuilder returnString, ref short retLength, short lenBuffer);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBRead(int Handle, ref float retValue, ref short retLength, short lenBuffer);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBRead(int Handle, ref short retValue, ref short retLength, short lenBuffer);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBRead(int Handle, ref int retValue, ref short retLength, short lenBuffer);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBRead(int Handle, IntPtr retValue, ref short retLength, short lenBuffer);
        /// <summary>
        /// [In, Out] makes the marshaler carry the native results back into the managed float array
        /// after the call.
        /// </summary>
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBRead(int Handle, [In, Out] float[] retValue, ref short retLength, short lenBuffer);
        /// <summary>
        /// Doubles use their own entry points rather than an RDBRead/RDBWrite overload. The Many
        /// variants take a field count instead of a byte length.
        /// </summary>
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBReadDouble(int iFieldHandle, ref double pDbl);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBReadDoubleMany(ref int paiFieldHandles, int iFieldCount,
            ref double pDbl, ref int piBufferLenRet);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBWriteDouble(int iFieldHandle, ref double pDbl);
        [DllImport(rdb_name, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBWriteDoubleMany(ref int paiFieldHandles, ref double pDbl, int iFieldCount,
            ref int iFieldsWrittenRet);

        public remotedbVXIn() : base()
        {
        }

        /// <summary>
        /// Connects immediately, but the status returned by Connect is discarded, so the
        /// constructor gives no sign of whether the connection succeeded.
        /// </summary>
        public remotedbVXIn(string MachineNameToConnectTo) : this()
        {
            Connect(MachineNameToConnectTo);
        }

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
        /// Maps a channel type name to its number. Both Set(name, value) overloads compare these
        /// numbers against the value read from a channel's "Channel Type" field.
        /// </summary>
        public override short GetChanTypeNum(string ChannelType)
        {

            return RDBGetChanTypeNum(ChannelType);
        }

        public override string GetChanType(int ChanType)
        {

            // Any exception thrown while calling the native function or marshaling its string
            // result is swallowed and reported as an empty string.
            try
            {
                return RDBGetChanType(ChanType);
            }
            catch (Exception)
            {
                return "";
            }
        }

        public override string GetSystemType()
        {

            // GetDACSystem code 0 maps to "VXIn", 1 to "Adapt", and any other value to "Unknown".
            // The -99 start value is always overwritten by the call.
            int system = -99;
            system = GetDACSystem();
            if (system == 0) return "VXIn";
            if (system == 1) return "Adapt";
            return "Unknown";
        }

        public override string[] ListChannels()
        {
            // The 15000-character builder is the entire output buffer. Its Capacity is cast to
            // short and passed to the native call as maxSize.
            StringBuilder returnValues = new StringBuilder(15000);
            short retLen = -99;
            short returnCount = -99;
            // Only a zero status counts as success. Names come back joined by ';', so "A;B" splits
            // into {"A", "B"}.
            if (RDBListStrings("Channel Name", returnValues, ref retLen, ref returnCount, (short)returnValues.Capacity, ';') == 0)
            {
                return Convert.ToString(returnValues).Split(new char[1] { ';' });
            }
            // On failure the result is a one-element array holding null, not an empty array.
            return new string[1];
        }

        public override string[] ListFields(int ChannelTypeNumber)
        {
            StringBuilder returnValues = new StringBuilder(15000);
            short retLen = -99;
            short returnCount = -99;
            // Fields are separated by the control character with code 3 rather than ';'. A failed
            // call again yields a one-element array holding null.
            if (RDBListFields(ChannelTypeNumber, returnValues, ref retLen, ref returnCount, (short)returnValues.Capacity, (char)3) == 0)
            {
                return Convert.ToString(returnValues).Split((char)3);
            }
            return new string[1];
        }

        /// <summary>
        /// The native call returns the type before the handle, the reverse of this method's
        /// parameter order. That is why the two temporaries are swapped when copied out.
        /// </summary>
        public override void GetHandle(string ChanName, string FieldName, ref int handle, ref short Type)
        {
            short Tmp = -99;
            int HdlTyp = -99;

            // A zero status copies both outputs. Any other status sets both handle and Type to
            // -99, so callers can test for a negative handle.
            if (RDBGetHandle(ChanName, FieldName, ref Tmp, ref HdlTyp) == 0)
            {
                handle = HdlTyp;
                Type = Tmp;
            }
            else
            {
                handle = -99;
                Type = -99;
            }

        }

        /// <summary>
        /// Reads a channel's "EU" field as a float. A channel whose "String Value" lookup yields a
        /// positive handle is treated as textual and rejected with -1 and 1e+30.
        /// </summary>
        public override short Get(string ChannelName, ref float fValue)
        {
            string Dat = "";
            float TempDat = (float)1e+30;
            short Typ = -99;
            int Tmp = -99;

            RDBGetHandle(ChannelName, "String Value", ref Typ, ref Tmp);
            if (Tmp > 0)
            {
                fValue = (float)1e+30;
                return -1;
            }

            // The handle and type from this lookup are used without checking its status. The typed
            // Read's status becomes the return value.
            RDBGetHandle(ChannelName, "EU", ref Typ, ref Tmp);
            short ret = Read(Tmp, Typ, ref TempDat, ref Dat);
            fValue = TempDat;
            return ret;
        }

        /// <summary>
        /// Double counterpart of the overload above. It reads the "dEU" field through
        /// RDBReadDouble, so the type code from the lookup plays no part in the read.
        /// </summary>
        public override short Get(string ChannelName, ref double dValue)
        {
            string Dat = "";
            double TempDat = (double)1e+30;
            short Typ = -99;
            int Tmp = -99;

            RDBGetHandle(ChannelName, "String Value", ref Typ, ref Tmp);
            if (Tmp > 0)
            {
                dValue = (double)1e+30;
                return -1;
            }

            RDBGetHandle(ChannelName, "dEU", ref Typ, ref Tmp);
            short ret = Read(Tmp, ref TempDat, ref Dat);
            dValue = TempDat;
            return ret;
        }

        /// <summary>
        /// Reads any named field as a float. A negative handle from the lookup fails with -1 and
        /// 1e+30, and that includes the -99 start value if the native call leaves it untouched.
        /// </summary>
        public override short Get(string ChannelName, string Field, ref float fValue)
        {
            string Dat = "";
            float TempDat = (float)1e+30;
            short Typ = -99;
            int Tmp = -99;

            RDBGetHandle(ChannelName, Field, ref Typ, ref Tmp);
            if (Tmp < 0)
            {
                fValue = (float)1e+30;
                return -1;
            }

            // For a type-3 field the float stays at 1e+30, because the typed Read fills only the
            // string in that case.
            short ret = Read(Tmp, Typ, ref TempDat, ref Dat);
            fValue = TempDat;
            return ret;
        }

        /// <summary>
        /// Reads the named field through RDBReadDouble whatever its type code, after the same
        /// negative-handle check as the float version.
        /// </summary>
        public override short Get(string ChannelName, string Field, ref double dValue)
        {
            string Dat = "";
            double TempDat = (double)1e+30;
            short Typ = -99;
            int Tmp = -99;

            RDBGetHandle(ChannelName, Field, ref Typ, ref Tmp);
            if (Tmp < 0)
            {
                dValue = (double)1e+30;
                return -1;
            }

            short ret = Read(Tmp, ref TempDat, ref Dat);
            dValue = TempDat;
            return ret;
        }

        /// <summary>
        /// Prefers the "String Value" field. If its lookup status is non-negative, the typed Read
        /// supplies the text, so a string field gives its contents and a numeric type gives a
        /// formatted number. Otherwise "dEU" is read as a double and formatted with ToString.
        /// </summary>
        public override short Get(string ChannelName, ref string strValue)
        {
            string Dat = "";
            double TempDat = 1E+30;
            short Typ = -99;
            int Tmp = -99;
            short Ret = -99;

            Ret = RDBGetHandle(ChannelName, "String Value", ref Typ, ref Tmp);
            if (Ret >= 0)
            {
                Single Ftemp = 1E+30F;
                Ret = Read(Tmp, Typ, ref Ftemp, ref Dat);
            }
            else
            {
                Ret = RDBGetHandle(ChannelName, "dEU", ref Typ, ref Tmp);
                // If the "dEU" lookup also fails, Dat stays "" and the lookup's status is
                // returned. In every case the return value is the status of the last call made.
                if (Ret >= 0) Ret = Read(Tmp, ref TempDat, ref Dat);
            }
            strValue = Dat;
            return Ret;
        }

        /// <summary>
        /// Unlike the overload above, failure is judged by a negative handle rather than by the
        /// lookup status, and it yields the text "ERROR" with -1.
        /// </summary>
        public override short Get(string ChannelName, string Field, ref string strValue)
        {
            string Dat = "";
            float TempDat = 1E+30F;
            short Typ = -99;
            int Tmp = -99;
            short Ret = -99;

            Ret = RDBGetHandle(ChannelName, Field, ref Typ, ref Tmp);
            if (Tmp < 0)
            {
                strValue = "ERROR";
                return -1;
            }
            else
            {

                // Type 5 goes through RDBReadDouble because the float Read's switch has no case 5
                // and would return -1 with 1e+30.
                if (Typ == 5)
                {
                    double Dbl = 1E+30;
                    Ret = Read(Tmp, ref Dbl, ref Dat);
                    strValue = Dat;
                }
                else
                {
                    Ret = Read(Tmp, Typ, ref TempDat, ref Dat);
                    // Only type 3 fills Dat with text. For numeric types the text comes from
                    // formatting TempDat, so a short field holding 7 gives "7".
                    if (Typ == 3)
                    {
                        strValue = Dat;
                    }
                    else
                    {
                        strValue = TempDat.ToString();
                    }
                }
            }
            return Ret;
        }

        /// <summary>
        /// Raw byte read. An unmanaged buffer of nBufLength bytes is allocated, filled by the
        /// native call, copied into rawData and then freed. nLength receives the byte count the
        /// native call reports.
        /// </summary>
        public override short Read(int channelHandle, int channelType, ref short nLength, out byte[] rawData, short nBufLength)
        {
            nLength = -99;
            rawData = new byte[nBufLength];
            System.IntPtr ptrData = Marshal.AllocHGlobal(nBufLength);

            short ret = RDBRead(channelHandle, ptrData, ref nLength, nBufLength);
            // The copy is skipped only for status -1, and then rawData stays as the zeroed array
            // from new. Otherwise all nBufLength bytes are copied, regardless of nLength.
            if (ret != -1)
            {
                Marshal.Copy(ptrData, rawData, 0, nBufLength);
            }
            Marshal.FreeHGlobal(ptrData);
            return ret;
        }

        /// <summary>
        /// Behaves like the string-returning typed Read, but hands the text back as an unmanaged
        /// ANSI pointer. Every path, including default, allocates nValue with StringToHGlobalAnsi
        /// or AllocHGlobal and does not free it, so the caller owns it and must release it with
        /// Marshal.FreeHGlobal.
        /// </summary>
        public override short Read(int channnelHandle, int channelType, ref float fValue, out System.IntPtr nValue, int nBufLength)
        {
            float floatRtn = -99;
            short shortRtn = -99;
            int intRtn = -99;
            short returnLength = -99;

            nValue = new System.IntPtr(0);

            switch (channelType)
            {
                case 1:
                    {
                        short readRet = RDBRead(channnelHandle, ref shortRtn, ref returnLength, 2);
                        // The short is widened to int and stored as a float, and the text is the
                        // float's ToString, so 12 gives "12".
                        fValue = Convert.ToInt32(shortRtn);
                        nValue = Marshal.StringToHGlobalAnsi(fValue.ToString());
                        return readRet;
                    }
                case 2:
                    {
                        short readRet = RDBRead(channnelHandle, ref intRtn, ref returnLength, 4);
                        fValue = Convert.ToInt32(intRtn);
                        nValue = Marshal.StringToHGlobalAnsi(fValue.ToString());
                        return readRet;
                    }
                case 3:
                    {
                        fValue = 1e+30f;
                        // For strings, nBufLength bytes are allocated and the native call writes
                        // into them directly. The length is cast to short for the length argument.
                        nValue = Marshal.AllocHGlobal(nBufLength);
                        return RDBRead(channnelHandle, nValue, ref returnLength, (short)nBufLength);
                    }
                case 4:
                    {
                        short readRet = RDBRead(channnelHandle, ref floatRtn, ref returnLength, 4);
                        fValue = floatRtn;
                        nValue = Marshal.StringToHGlobalAnsi(fValue.ToString());
                        return readRet;
                    }
                // Unknown type codes, including 5, read nothing and return -1 with the 1e+30
                // sentinel in both outputs.
                default:
                    {
                        fValue = 1e+30f;
                        nValue = Marshal.StringToHGlobalAnsi(fValue.ToString());
                        return -1;
                    }
            }

        }

        /// <summary>
        /// The zero pointer set first is replaced by a freshly allocated ANSI copy of the formatted
        /// double, which the caller must free.
        /// </summary>
        public override short Read(int channnelHandle, ref double dValue, out System.IntPtr nValue, int nBufLength)
        {
            nValue = new System.IntPtr(0);
            short ret = RDBReadDouble(channnelHandle, ref dValue);
            nValue = Marshal.StringToHGlobalAnsi(dValue.ToString());
            return ret;
        }

        /// <summary>
        /// Typed read that fills both a float and its text form. The text comes straight from the
        /// native buffer only for type 3.
        /// </summary>
        public override short Read(int channnelHandle, int channelType, ref float fValue, ref string strValue)
        {
            float floatRtn = -99;
            short shortRtn = -99;
            int intRtn = -99;
            short returnLength = -99;

            switch (channelType)
            {
                case 1:
                    {
                        // The buffer length of 2 matches Int16. Cases 2 and 4 pass 4 for Int32 and
                        // Single.
                        short readRet = RDBRead(channnelHandle, ref shortRtn, ref returnLength, 2);
                        fValue = Convert.ToInt32(shortRtn);
                        strValue = fValue.ToString();
                        return readRet;
                    }
                case 2:
                    {
                        short readRet = RDBRead(channnelHandle, ref intRtn, ref returnLength, 4);
                        // Storing an int as a float loses precision above 2^24, so 16777217 reads
                        // back as 16777216.
                        fValue = Convert.ToInt32(intRtn);
                        strValue = fValue.ToString();
                        return readRet;
                    }
                case 3:
                    {
                        // VirtualString
                        fValue = 1e+30f;
                        // The builder's capacity, STRING_CAPACITY, is passed as the buffer length.
                        // The result is whatever text the native call placed in the builder.
                        StringBuilder tmpSB = new StringBuilder(STRING_CAPACITY);
                        short readRet = RDBRead(channnelHandle, tmpSB, ref returnLength, (short)tmpSB.Capacity);
                        strValue = tmpSB.ToString();
                        return readRet;
                    }
                case 4:
                    {
                        short readRet = RDBRead(channnelHandle, ref floatRtn, ref returnLength, 4);
                        fValue = floatRtn;
                        strValue = fValue.ToString();
                        return readRet;
                    }
                default:
                    {
                        // Unrecognized type codes perform no read. They give 1e+30, its text form,
                        // and -1.
                        fValue = 1e+30f;
                        strValue = fValue.ToString();
                        return -1;
                    }
            }

        }

        /// <summary>
        /// Reads through RDBReadDouble without any type code, so the caller is responsible for
        /// passing a double field's handle.
        /// </summary>
        public override short Read(int channnelHandle, ref double dValue, ref string strValue)
        {
            short ret = RDBReadDouble(channnelHandle, ref dValue);
            strValue = dValue.ToString();
            return ret;
        }

        /// <summary>
        /// StringBuilder variant. Numeric results are appended to the caller's builder, which must
        /// therefore be non-null and keeps any earlier text in front. Case 3 instead replaces the
        /// reference with a new builder, and whatever the caller passed is dropped.
        /// </summary>
        public override short Read(int channnelHandle, int channelType, ref float fValue, ref StringBuilder strValue)
        {
            float floatRtn = -99;
            short shortRtn = -99;
            int intRtn = -99;
            short returnLength = -99;

            switch (channelType)
            {
                case 1:
                    {
                        short readRet = RDBRead(channnelHandle, ref shortRtn, ref returnLength, 2);
                        fValue = Convert.ToInt32(shortRtn);
                        strValue.Append(fValue.ToString());
                        return readRet;
                    }
                case 2:
                    {
                        short readRet = RDBRead(channnelHandle, ref intRtn, ref returnLength, 4);
                        fValue = Convert.ToInt32(intRtn);
                        strValue.Append(fValue.ToString());
                        return readRet;
                    }
                case 3:
                    {
                        fValue = 1e+30f;
                        StringBuilder tmpSB = new StringBuilder(STRING_CAPACITY);
                        short readRet = RDBRead(channnelHandle, tmpSB, ref returnLength, (short)tmpSB.Capacity);
                        strValue = tmpSB;
                        return readRet;
                    }
                case 4:
                    {
                        short readRet = RDBRead(channnelHandle, ref floatRtn, ref returnLength, 4);
                        fValue = floatRtn;
                        strValue.Append(fValue.ToString());
                        return readRet;
                    }
                default:
                    {
                        fValue = 1e+30f;
                        strValue.Append(fValue.ToString());
                        return -1;
                    }
            }

        }

        /// <summary>
        /// Appends the formatted double, so strValue must be non-null, and any text already in it
        /// stays in front.
        /// </summary>
        public override short Read(int channnelHandle, ref double dValue, ref StringBuilder strValue)
        {
            short ret = RDBReadDouble(channnelHandle, ref dValue);
            strValue.Append(dValue.ToString());
            return ret;
        }

        /// <summary>
        /// Reads a float array. The buffer size is the array length × 4 bytes, and numberValues is
        /// the reported byte count / 4 with integer division, so 40 bytes gives 10 values.
        /// channelType is not used.
        /// </summary>
        public virtual short Read(int channnelHandle, int channelType, ref float[] fValues, ref int numberValues)
        {
            short nBytesRead = -99;
            numberValues = 0;
            short ret = RDBRead(channnelHandle, fValues, ref nBytesRead, (short)(fValues.Length * 4));
            numberValues = nBytesRead / 4;
            return ret;
        }

        /// <summary>
        /// Reads handles startIndex through endIndex - 1, and the results land from
        /// returnValues[0], not from startIndex. For example, start 2 and end 5 reads three handles
        /// into returnValues[0..2]. The status and the reported length are both discarded.
        /// </summary>
        public override void ReadMany(ref int[] rdbHandles, ref float[] returnValues, int startIndex, int endIndex)
        {
            short aiReadBufferLenRet = 256;
            short aiReadBufferLen = 256;
            RDBReadMany(ref rdbHandles[startIndex], endIndex - startIndex, ref returnValues[0], ref aiReadBufferLenRet, aiReadBufferLen);
        }

        /// <summary>
        /// Double variant with the same exclusive-end index rule. It has no byte-length argument,
        /// and its status is discarded too.
        /// </summary>
        public override void ReadMany(ref int[] rdbHandles, ref double[] returnValues, int startIndex, int endIndex)
        {
            int aiReadBufferLenRet = 256;
            RDBReadDoubleMany(ref rdbHandles[startIndex], endIndex - startIndex, ref returnValues[0], ref aiReadBufferLenRet);
        }

        /// <summary>
        /// Writes a number to whichever field suits the channel's kind, found by reading its
        /// "Channel Type" value and comparing it with GetChanTypeNum results. Analog Input,
        /// Temperature and Frequency use "Kernel to Exec", Virtual String uses "String Value", and
        /// Analog Output or any other kind uses "Pending dEU".
        /// </summary>
        public override short Set(string ChannelName, double Value)
        {
            short Typ = -99;
            int Tmp = -99;
            short ret = -99;

            float TempSingle = -99;
            double TempDbl = -99;
            string TempStr = "";

            //first, determine the channel type
            RDBGetHandle(ChannelName, "Channel Type", ref Typ, ref Tmp);
            // The channel's type number comes back as a float in TempSingle. The comparisons below
            // promote GetChanTypeNum's short result to float for the equality test.
            Read(Tmp, Typ, ref TempSingle, ref TempStr);

            string FieldToUse = "";
            // Each branch calls GetChanTypeNum again, so one Set can make up to five name lookups
            // before it writes.
            if (GetChanTypeNum("Analog Input") == TempSingle)
            {
                FieldToUse = "Kernel to Exec";
            }
            else if (GetChanTypeNum("Analog Output") == TempSingle)
            {
                //for Analog Outputs, use Pending dEU, etc
                FieldToUse = "Pending dEU";
            }
            else if (GetChanTypeNum("Temperature") == TempSingle)
            {
                FieldToUse = "Kernel to Exec";
            }
            else if (GetChanTypeNum("Frequency") == TempSingle)
            {
                FieldToUse = "Kernel to Exec";
            }
            else if (GetChanTypeNum("Virtual String") == TempSingle)
            {
                //for Virtual Strings, which exist for tube data, use the String Value field
                FieldToUse = "String Value";
            }
            else
            {
                FieldToUse = "Pending dEU";
            }

            //find the handle for the Field to use.
            RDBGetHandle(ChannelName, FieldToUse, ref Typ, ref Tmp);

            // The write is chosen by the type code of the selected field, which overwrites the
            // values from the channel-type lookup. That lookup's status is not checked.
            switch (Typ)
            {
                case 1:
                    {
                        // Convert.ToInt16 rounds to the nearest value with halves to even, so 2.5
                        // becomes 2 and 3.5 becomes 4. It throws OverflowException outside
                        // -32768..32767.
                        Int16 shortVal = Convert.ToInt16(Value);
                        ret = RDBWrite(Tmp, ref shortVal, 2);
                        break;
                    }
                case 2:
                    {
                        Int32 longVal = Convert.ToInt32(Value);
                        ret = RDBWrite(Tmp, ref longVal, 4);
                        break;
                    }
                case 3:
                    {
                        // Type-3 fields are not written through the library here. A "SET VS
                        // <channel> <value>" text is passed to mailslot.Send, and its result,
                        // converted to short, becomes the status.
                        ret = Convert.ToInt16(mailslot.Send("\\\\.\\Mailslot\\quatetra", "\\\\.\\Mailslot\\Data_Engine", "SET VS " + ChannelName + " " + Value.ToString()));
                        break;
                    }
                case 4:
                    {
                        TempSingle = Convert.ToSingle(Value);
                        ret = RDBWrite(Tmp, ref TempSingle, 4);
                        break;
                    }
                case 5:
                    {
                        TempDbl = Convert.ToDouble(Value);
                        ret = RDBWriteDouble(Tmp, ref TempDbl);
                        break;
                    }
                // Type codes outside 1–5 write nothing and return -1.
                default:
                    ret = -1;
                    break;
            }


            return ret;
        }

        /// <summary>
        /// Uses the same field selection as the numeric overload, but Value is text that is parsed
        /// according to the target field's type.
        /// </summary>
        public override short Set(string ChannelName, string Value)
        {
            short Typ = -99;
            int Tmp = -99;
            short ret = -99;

            Single TempSingle = -99;
            double TempDbl = -99;
            string TempStr = "";

            //first, determine the channel type
            RDBGetHandle(ChannelName, "Channel Type", ref Typ, ref Tmp);
            Read(Tmp, Typ, ref TempSingle, ref TempStr);

            string FieldToUse = "";
            if (GetChanTypeNum("Analog Input") == TempSingle)
            {
                FieldToUse = "Kernel to Exec";
            }
            else if (GetChanTypeNum("Analog Output") == TempSingle)
            {
                //for Analog Outputs, use Pending dEU, etc
                FieldToUse = "Pending dEU";
            }
            else if (GetChanTypeNum("Temperature") == TempSingle)
            {
                FieldToUse = "Kernel to Exec";
            }
            else if (GetChanTypeNum("Frequency") == TempSingle)
            {
                FieldToUse = "Kernel to Exec";
            }
            else if (GetChanTypeNum("Virtual String") == TempSingle)
            {
                //for Virtual Strings, which exist for tube data, use the String Value field
                FieldToUse = "String Value";
            }
            else
            {
                FieldToUse = "Pending dEU";
            }

            //find the handle for the Field to use.
            RDBGetHandle(ChannelName, FieldToUse, ref Typ, ref Tmp);

            switch (Typ)
            {
                case 1:
                    {
                        Int16 shortVal = Convert.ToInt16(Value);
                        ret = RDBWrite(Tmp, ref shortVal, 2); break;
                    }
                case 2:
                    {
                        Int32 longVal = Convert.ToInt32(Value);
                        ret = RDBWrite(Tmp, ref longVal, 4);
                        break;
                    }
                case 3:
                    {
                        Int32 iLen = 0;
                        // Unlike the numeric overload, string fields are written directly with
                        // RDBWrite. The length is the Shift-JIS byte count doubled, so "ABC" (3
                        // bytes) gives 6.
                        iLen = Encoding.GetEncoding("Shift-Jis").GetByteCount(Value) * 2;
                        ret = RDBWrite(Tmp, Value, (short)iLen);
                        break;
                    }
                case 4:
                    {
                        TempSingle = Convert.ToSingle(Value);
                        ret = RDBWrite(Tmp, ref TempSingle, 4);
                        break;
                    }
                case 5:
                    {
                        TempDbl = Convert.ToDouble(Value);
                        ret = RDBWriteDouble(Tmp, ref TempDbl);
                        break;
                    }
                default:
                    ret = -1;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Writes to the explicitly named field without reading the channel's kind. The conversions
        /// match the overloads above, except that a double field gets Value unchanged.
        /// </summary>
        public override short Set(string ChannelName, string Field, double Value)
        {
            short Typ = -99;
            int Tmp = -99;
            short ret = -99;
            float TempSingle = -99;
            double TempDbl = -99;

            //find the handle for the Field to use.
            RDBGetHandle(ChannelName, Field, ref Typ, ref Tmp);

            switch (Typ)
            {
                case 1:
                    {
                        Int16 shortVal = Convert.ToInt16(Value);
                        ret = RDBWrite(Tmp, ref shortVal, 2);
                        break;
                    }
                case 2:
                    {
                        Int32 longVal = Convert.ToInt32(Value);
                        ret = RDBWrite(Tmp, ref longVal, 4);
                        break;
                    }
                case 3:
                    {
                        // String fields again go out through mailslot.Send as a "SET VS" text, not
                        // through RDBWrite.
                        ret = Convert.ToInt16(mailslot.Send("\\\\.\\Mailslot\\quatetra", "\\\\.\\Mailslot\\Data_Engine", "SET VS " + ChannelName + " " + Value.ToString()));
                        break;
                    }
                case 4:
                    {
                        TempSingle = Convert.ToSingle(Value);
                        ret = RDBWrite(Tmp, ref TempSingle, 4);
                        break;
                    }
                case 5:
                    {
                        TempDbl = Value;
                        ret = RDBWriteDouble(Tmp, ref TempDbl);
                        break;
                    }
                default:
                    ret = -1;
                    break;
            }


            return ret;
        }

        /// <summary>
        /// The value is written to whatever field is named, regardless of its type. The method
        /// returns the handle lookup status if that fails, otherwise the write status.
        /// </summary>
        public override short Set(string ChannelName, string Field, string Value)
        {
            short Typ = -99;
            int Tmp = -99;
            short Ret = -99;

            // A null Value throws NullReferenceException at ToString before any write. The byte
            // length is computed even when the lookup fails, so "AB" (2 bytes) gives 4.
            Ret = RDBGetHandle(ChannelName, Field, ref Typ, ref Tmp);
            string ValueToUse = Value.ToString();
            int Length = Encoding.GetEncoding("Shift-Jis").GetByteCount(ValueToUse) * 2;
            if (Ret == 0) Ret = RDBWrite(Tmp, ValueToUse, (short)Length);
            return Ret;

        }

        /// <summary>
        /// Handle-based numeric write. Type 3 has no case here, so string fields return -1 and need
        /// the string overload.
        /// </summary>
        public override short Write(int channelHandle, int channelType, double Value)
        {
            short ret = -99;
            switch (channelType)
            {
                case 1:
                    {
                        Int16 shortVal = Convert.ToInt16(Value);
                        ret = RDBWrite(channelHandle, ref shortVal, 2);
                        break;
                    }
                case 2:
                    {
                        Int32 longVal = Convert.ToInt32(Value);
                        ret = RDBWrite(channelHandle, ref longVal, 4);
                        break;
                    }
                case 4:
                    {
                        Single TempSingle = Convert.ToSingle(Value);
                        ret = RDBWrite(channelHandle, ref TempSingle, 4);
                        break;
                    }
                case 5:
                    {
                        double TempDbl = Value;
                        ret = RDBWriteDouble(channelHandle, ref TempDbl);
                        break;
                    }
                default:
                    ret = -1;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Copies len bytes of rawData into an unmanaged buffer, writes it, and then frees it. If
        /// rawData is shorter than len, Marshal.Copy throws before the native call. channelType is
        /// not used.
        /// </summary>
        public override short Write(int channelHandle, int channelType, byte[] rawData, short len)
        {
            System.IntPtr ptrData = Marshal.AllocHGlobal(len);
            Marshal.Copy(rawData, 0, ptrData, len);


            short ret = RDBWrite(channelHandle, ptrData, len);
            Marshal.FreeHGlobal(ptrData);

            return ret;
        }

        /// <summary>
        /// Only type 3 is written, and every other type returns -1. The appended '\0' is counted in
        /// the length, so "AB" is written with length 3.
        /// </summary>
        public override short Write(int channelHandle, int channelType, string Value)
        {
            short ret = -1;
            if (channelType == 3)
            {
                StringBuilder TempVal = new StringBuilder(Value + '\0');
                ret = RDBWrite(channelHandle, TempVal, (short)TempVal.Length);
            }
            return ret;
        }

        /// <summary>
        /// The byte length is count × 4, so 5 values give 20. channelType is not used.
        /// </summary>
        public virtual short Write(int channelHandle, int channelType, ref float[] values, int numberValuesToWrite)
        {
            short ret = -99;
            ret = RDBWrite(channelHandle, values, (short)(numberValuesToWrite * 4));
            return ret;
        }

        /// <summary>
        /// The byte length is count × 8, so 3 doubles give 24. channelType is not used.
        /// </summary>
        public virtual short Write(int channelHandle, int channelType, ref double[] values, int numberValuesToWrite)
        {
            short ret = -99;
            ret = RDBWrite(channelHandle, values, (short)(numberValuesToWrite * 8));
            return ret;
        }

        /// <summary>
        /// The body is empty, so handle and Type keep whatever values the caller passed in.
        /// </summary>
        public override void GetHandle(string ChanName, string FieldName, ref int handle, ref string Type)
        {
        }

    }
}
