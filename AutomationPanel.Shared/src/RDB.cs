using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Linq;
using System.ComponentModel;
using System.Text;
using System.Reflection;
using System.Data.Common;

namespace Console.Shared
{
    // Remote database client module
	public struct RDB
	{
		private const string RDB_DLL_NAME = "remotedb.dll";

		/// <summary>
		/// Wait for the rdbserver to create the shared memory
		/// </summary>
		/// <param name="iTimeout">Time, in seconds, to wait for the rdbserver</param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBWaitForSharedMemory(int iTimeout);

		/// <summary>
		/// Connect to the rdbserver
		/// </summary>
		/// <param name="MachineName"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint="RDBConnect")]
        private static extern short _RDBConnect(string MachineName);

        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "RDBConnectEx")]
        private static extern short _RDBConnectEx(string MachineName);

        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBKill(int iDeathMode);

		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBDisconnect();

		/// <summary>
		/// Create the pilot files
		/// </summary>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern void CreatePilotFiles();


		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern void RDBResetCreateDBErrorNotified();

		/// <summary>
		/// Get the DAC system that shared memory exists for
		/// </summary>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short GetDACSystem();

		/// <summary>
		/// Get a handle to an RDB channel
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="FieldName"></param>
		/// <param name="returnType"></param>
		/// <param name="rdbHandle"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBGetHandle(string ChanName, string FieldName, ref short returnType, ref int rdbHandle);

		/// <summary>
		/// Get a handle to an RDB channel
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="FieldName"></param>
		/// <param name="returnType"></param>
		/// <param name="FieldLen">Returned field length. Valid with string fields.</param>
		/// <param name="rdbHandle"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint="RDBGetHandleEx")]
        private static extern short RDBGetHandleEx(string ChanName, string FieldName, ref short returnType, ref short FieldLen, ref int rdbHandle);

		/// <summary>
		/// Helper function to retrieve a RDB handle with the field type as enum
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="FieldName"></param>
		/// <param name="returnType"></param>
		/// <param name="FieldLen"></param>
		/// <param name="rdbHandle"></param>
		/// <returns></returns>
		public static short RDBGetHandleEx(string ChanName, string FieldName, ref FieldType returnType, ref Int16 FieldLen, ref int rdbHandle)
		{
            // The native call returns a raw short type code, which is cast to FieldType. The enum
            // order must match the native codes.
            short fieldType = 0;
            short rc = RDBGetHandleEx(ChanName, FieldName, ref fieldType, ref FieldLen, ref rdbHandle);
            returnType = (FieldType)fieldType;

            return rc;
		}


		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBListFields(int ChannelTypeNum, [MarshalAs(UnmanagedType.LPStr)] StringBuilder Return, ref short lenReturn, ref short countReturn, short maxSize, char Delimeter);

		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBGetNumConnections();

		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern int RDBGetMaxStrLength();

		/// <summary>
		/// Determine if a procedure is running 
		/// </summary>
		/// <param name="ProcName"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool IsProcedureRunning(string ProcName);

		/// <summary>
		/// Get the status of the procedure
		/// </summary>
		/// <param name="ProcName"></param>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern int GetProcedureStatus( string ProcName );


		/// <summary>
		/// For a given channel, the number of array fields
		/// </summary>
		/// <param name="ChanName"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern int RDBGetNumArrayFields(string ChanName);

		/// <summary>
		/// The number of channels in the database
		/// </summary>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern int RDBGetNumChannels();


		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBListStrings32(string FieldName, [MarshalAs( UnmanagedType.LPStr )] StringBuilder Return,
							      ref int lenReturn, ref int countReturn, int maxSize, char Delimeter);

		/// <summary>
		/// Given a channel, return the module it belongs to
		/// </summary>
		/// <param name="ChannelName"></param>
		/// <param name="ModuleNameRet"></param>
		/// <param name="iModuleNameRetLen"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBGetModuleName(string ChannelName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder ModuleNameRet, int iModuleNameRetLen);
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="ChanType"></param>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern short RDBGetChanTypeNum(string ChanType);

		public static unsafe string GetChanType(int ChanType)
		{
		    // The native call returns a null-terminated 8-bit string. It is copied into a managed
		    // string, and the pointer is not freed here.
		    return new String(RDBGetChanType(ChanType));
		}

		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint="RDBGetChanType" )]
        private static extern unsafe sbyte* RDBGetChanType(int ChanType);


		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="ChanName"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBAddChannel(string ChanName);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="TypeName"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBAddChannelByType(string ChanName, string TypeName);

		/// <summary>
		/// Rename a channel 
		/// </summary>
		/// <param name="OldName"></param>
		/// <param name="NewName"></param>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern short RDBRenameChannel(string OldName, string NewName);

		/// <summary>
		/// Remove a channel
		/// </summary>
		/// <param name="ChanName"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBRemoveChannel(string ChanName);

		/// <summary>
		/// Force update of the channel count 
		/// </summary>
		/// <param name="iType"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBUpdateChannelTypeCount(int iType, int offset);

		/// <summary>
		/// Write a float value to a handle
		/// </summary>
		/// <param name="rdbHandle"></param>
		/// <param name="Value"></param>
		/// <param name="Len"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention=CallingConvention.Cdecl)]
		public static extern short RDBWrite(int rdbHandle, ref float Value, short Len);

		/// <summary>
		/// Write an integer value to a handle
		/// </summary>
		/// <param name="rdbHandle"></param>
		/// <param name="Value"></param>
		/// <param name="Len"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention=CallingConvention.Cdecl)]
		public static extern short RDBWrite(int rdbHandle, ref int Value, short Len);

		/// <summary>
		/// Write a short value to a handle
		/// </summary>
		/// <param name="rdbHandle"></param>
		/// <param name="Value"></param>
		/// <param name="Len"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention=CallingConvention.Cdecl)]
		public static extern short RDBWrite(int rdbHandle, ref short Value, short Len);

		/// <summary>
		/// Write a string value to a handle
		/// </summary>
		/// <param name="rdbHandle"></param>
		/// <param name="szData"></param>
		/// <param name="Len"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern short RDBWrite(int rdbHandle, [MarshalAs(UnmanagedType.LPStr)]string szData, short Len);

		/// <summary>
		/// Write a double value to a handle
		/// </summary>
		/// <param name="rdbHandle"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBWriteDouble(int rdbHandle, ref double Value);
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="rdbHandle"></param>
		/// <param name="Value"></param>
		/// <param name="Len"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBWrite(int rdbHandle, ref UInt64 Value, short Len);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="rdbHandle"></param>
		/// <param name="Value"></param>
		/// <param name="Len"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBWrite(int rdbHandle, ref Int64 Value, short Len);
		
		/// <summary>
		/// Read double values from handles
		/// </summary>
		/// <param name="Handles">Pointer to an int array of handles</param>
		/// <param name="NumHandles"></param>
		/// <param name="Buffer">Pointer to a double array of values</param>
		/// <param name="aryLenReturned">Number of doubles read</param>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBReadDoubleMany(IntPtr Handles, int NumHandles, IntPtr Buffer, ref int aryLenReturned);

		/// <summary>
		/// Read values from handles
		/// </summary>
		/// <param name="Handles">Pointer to an uint64 array of handles</param>
		/// <param name="NumHandles"></param>
		/// <param name="Buffer">Pointer to a double array of values</param>
		/// <param name="aryLenReturned">Number of doubles read</param>
		/// <param name="aryReturnLen">Length of the return array</param>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern short RDBReadMany64( IntPtr Handles, long NumHandles, IntPtr Buffer, ref long aryLenReturned, long aryReturnLen);

		/// <summary>
		/// Reads a fixed buffer size from a string field
		/// </summary>
		/// <param name="Handle"></param>
		/// <param name="Buffer"></param>
		/// <param name="retLength"></param>
		/// <param name="lenBuffer"></param>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern short RDBRead(int Handle, IntPtr Buffer, ref short retLength, short lenBuffer);

		/// <summary>
		/// Read a float value from a handle
		/// </summary>
		/// <param name="Handle"></param>
		/// <param name="retValue"></param>
		/// <param name="retLength"></param>
		/// <param name="lenBuffer"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBRead(int Handle, ref float retValue, ref short retLength, short lenBuffer);

		/// <summary>
		/// Read a short value from a field
		/// </summary>
		/// <param name="Handle"></param>
		/// <param name="retValue"></param>
		/// <param name="retLength"></param>
		/// <param name="lenBuffer"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBRead(int Handle, ref short retValue, ref short retLength, short lenBuffer);
		
		/// <summary>
		/// Read an integer value from a field
		/// </summary>
		/// <param name="Handle"></param>
		/// <param name="retValue"></param>
		/// <param name="retLength"></param>
		/// <param name="lenBuffer"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBRead(int Handle, ref int retValue, ref short retLength, short lenBuffer);

		/// <summary>
		/// Read a double from a field
		/// </summary>
		/// <param name="Handle"></param>
		/// <param name="retValue"></param>
		/// <param name="retLength"></param>
		/// <param name="lenBuffer"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBRead(int Handle, ref double retValue, ref short retLength, short lenBuffer);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Handle"></param>
		/// <param name="retValue"></param>
		/// <param name="retLength"></param>
		/// <param name="lenBuffer"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBRead(int Handle, ref UInt64 retValue, ref short retLength, short lenBuffer);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Handle"></param>
		/// <param name="retValue"></param>
		/// <param name="retLength"></param>
		/// <param name="lenBuffer"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBRead(int Handle, ref Int64 retValue, ref short retLength, short lenBuffer);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Handle"></param>
		/// <param name="retValue"></param>
		/// <param name="LenRead"></param>
		/// <param name="Len"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern short RDBRead(int Handle, [MarshalAs( UnmanagedType.LPStr )] StringBuilder retValue, ref short LenRead, short Len);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Index"></param>
		/// <param name="retValue"></param>
		/// <param name="LenRead"></param>
		/// <param name="Len"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern short RDBGetDBFileByIndex(int Index, [MarshalAs(UnmanagedType.LPStr)] StringBuilder retValue, ref short LenRead, short Len);

		/// <summary>
		/// Return the path to the database file with the given index
		/// </summary>
		/// <param name="Index"></param>
		/// <param name="DBFilePath"></param>
		/// <returns></returns>
		public static short RDBGetDBFileByIndex(int Index, out string DBFilePath)
		{
			StringBuilder sb = new StringBuilder(1024);
			short len = 0;
			// The builder capacity of 1024 is also the limit given to the native call, so a longer
			// path is cut or rejected there. The text is returned whatever the code is.
			short rc = RDBGetDBFileByIndex(Index, sb, ref len, (short)sb.Capacity);
			DBFilePath = sb.ToString();
			return rc;
		}


		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint="RDBGetChanField")]
        private static extern unsafe sbyte *RDBGetChanField(int index, string FieldName, ref int FieldType, ref int FieldSize);

		/// <summary>
		/// Return the value of a field of the channel with the given index
		/// </summary>
		/// <param name="index"></param>
		/// <param name="FieldName"></param>
		/// <returns></returns>
		public static unsafe string RDBGetChanField2(int index, string FieldName)
		{
			int fieldType = 0;
			int fieldSize = 0;
			// The returned type and size are thrown away. Only the text at the native pointer is
			// copied.
			return new String(RDBGetChanField(index, FieldName, ref fieldType, ref fieldSize));
		}

		/// <summary>
		/// Given a channel name return the path to the database file
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="retValue"></param>
		/// <param name="LenRead"></param>
		/// <param name="Len"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern short RDBGetDBFile(string ChanName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder retValue, ref short LenRead, short Len);

		/// <summary>
		/// Given a channel name return the path to the database file
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="dbFilePath"></param>
		/// <returns></returns>
		public static short RDBGetDBFile(string ChanName, out string dbFilePath)
		{
			StringBuilder sb = new StringBuilder(1024);
			short len = 0;
			short rc = RDBGetDBFile(ChanName, sb, ref len, (short)sb.Capacity);
			dbFilePath = sb.ToString();
			return rc;
		}

		/// <summary>
		/// Read a double from a field handle
		/// </summary>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBReadDouble(Int32 iFieldHandle, ref double pDbl);

		/// <summary>
		/// Read multiple double values from multiple field handles
		/// </summary>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBReadDoubleMany( ref int paiFieldHandles, Int32 iFieldCount,
				ref double pDbl, ref int piBufferLenRet );

		/// <summary>
		/// Writes multiple double values to multiple field handles
		/// </summary>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBWriteDoubleMany( ref int paiFieldHandles,
				ref double pDbl, Int32 iFieldCount, ref int iFieldsWrittenRet );
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="paiFieldHandles"></param>
		/// <param name="pDbl"></param>
		/// <param name="iFieldCount"></param>
		/// <param name="iFieldsWrittenRet"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBWriteDoubleMany( IntPtr paiFieldHandles, IntPtr pDbl, Int32 iFieldCount, ref int iFieldsWrittenRet );



		/// <summary>
		/// Force the update of alias fields.
		/// </summary>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern void RDBUpdateAliasFields();

		/// <summary>
		/// RDB easy write functions for a channel
		/// return 0 on success, !=0 on fail
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="FieldName"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		public static short RDBGetHandleWrite(string ChanName, string FieldName, float Value)
		{
			short retType = 0;
			Int32 hVal = 0;
			short rc = RDBGetHandle(ChanName, FieldName, ref retType, ref hVal);
			if( rc == 0 )
				rc = RDBWrite(hVal, ref Value, (short)4);
			return rc;
		}

		/// <summary>
		/// Returns the max length of a long string field
		/// </summary>
		/// <param name="channelName"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern int RDBGetLongStringMaxLen(string channelName);

		/// <summary>
		/// Read the large string
		/// </summary>
		/// <param name="Handle"></param>
		/// <param name="retValue"></param>
		/// <param name="nLen"></param>
		/// <param name="nLongStrMaxLen"></param>
		/// <param name="nElementLen"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern int RDBReadLongString(int Handle, [MarshalAs( UnmanagedType.LPStr )] StringBuilder retValue, int nLen, int nLongStrMaxLen, int nElementLen);

		/// <summary>
		/// Read the string
		/// </summary>
		/// <param name="iHandle"></param>
		/// <param name="nLongStrMaxLen"></param>
		/// <returns></returns>
		public static string RDBReadLongString(int iHandle, int nLongStrMaxLen)
		{
			StringBuilder sb = new StringBuilder(nLongStrMaxLen);
			// The builder is sized to the long string maximum, and MAX_VS_LENGTH is passed as the
			// element length. Any nonzero code gives an empty string, so failure can't be told
			// apart from an empty value.
			int rc = RDBReadLongString(iHandle, sb, sb.Capacity, nLongStrMaxLen, calneNixLimits.MAX_VS_LENGTH);
			return (rc != 0 ? "" : sb.ToString());
		}
		
		/// <summary>
		/// Write the long string
		/// </summary>
		/// <param name="Handle"></param>
		/// <param name="s"></param>
		/// <param name="nLongStrMaxLen"></param>
		/// <param name="nElementLen"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern short RDBWriteLongString(int Handle, [MarshalAs( UnmanagedType.LPStr )] string s, int nLongStrMaxLen, int nElementLen);

		/// <summary>
		/// Helper func
		/// </summary>
		/// <param name="Handle"></param>
		/// <param name="s"></param>
		/// <param name="nLongStrMaxLen"></param>
		/// <returns></returns>
		public static short RDBWriteLongString(int Handle, string s, int nLongStrMaxLen)
		{
			return RDBWriteLongString(Handle, s, nLongStrMaxLen, calneNixLimits.MAX_VS_LENGTH);
		}

		/// <summary>
		/// Reads a structure from multiple RDB channels
		/// </summary>
		/// <param name="id"></param>
		/// <param name="len"></param>
		/// <param name="Buffer"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBReadStruct(string id, int len, IntPtr Buffer);

		/// <summary>
		/// Retrieve the field type
		/// </summary>
		/// <param name="FieldName"></param>
		/// <param name="returnType"></param>
		/// <returns></returns>
		[DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern short RDBGetFieldType(string FieldName, ref short returnType);
			

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GBMConnect(string psInstanceName);

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GBMReadChannelHandle(int iInstance, string psChanName);

		/// <summary>
		/// Read the entire list of channels from a point in time
		/// </summary>
		/// <param name="lChanHandle"></param>
		/// <param name="ulTimeSecs"></param>
		/// <param name="ulTimeNSecs"></param>
		/// <param name="iMaxSamples"></param>
		/// <param name="piFoundSamples"></param>
		/// <param name="pDestBuffer"></param>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool GBMReadChannelSince( int lChanHandle, uint ulTimeSecs, uint ulTimeNSecs,
							       int iMaxSamples, ref int piFoundSamples,
							       IntPtr pDestBuffer );

		/// <summary>
		/// Read the entire list of channels
		/// </summary>
		/// <param name="lChanHandle"></param>
		/// <param name="iMaxSamples"></param>
		/// <param name="piFoundSamples"></param>
		/// <param name="pDestBuffer"></param>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool GBMReadChannelAll( int lChanHandle, int iMaxSamples,
							     ref int piFoundSamples, IntPtr pDestBuffer );

		/// <summary>
		/// 
		/// </summary>
		/// <param name="iInstance"></param>
		/// <param name="psName"></param>
		/// <param name="nChannels"></param>
		/// <param name="nChannelElements"></param>
		/// <param name="dTimeDiff"></param>
		/// <param name="nSampleSize"></param>
		/// <param name="nSamples"></param>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GBMReadBufferInfo(int iInstance, [MarshalAs(UnmanagedType.LPStr)] StringBuilder psName,
							   ref int nChannels, ref int nChannelElements,
							   ref double dTimeDiff, ref int nSampleSize, ref int nSamples);

		/// <summary>
		/// 
		/// </summary>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern bool GBMIsValid(int iInstance);

		/// <summary>
		/// Returns true if the channel is a link channel
		/// </summary>
		/// <param name="channelName"></param>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern bool IsLinkChannel(string channelName);

		/// <summary>
		/// 
		/// </summary>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern void RDBCloseRdbServerLog();

		/// <summary>
		/// Checks if the char is a valid char for a channel name
		/// </summary>
		/// <param name="c"></param>
		/// <param name="idx"></param>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern bool RDBIsCharValidForChanName(char c, int idx = 1);

		/// <summary>
		/// Checks if the name is a valid channel name
		/// </summary>
		/// <param name="name"></param>
		/// <param name="iOptions"></param>
		/// <param name="Msg"></param>
		/// <param name="iMsgLen"></param>
		/// <returns></returns>
		[DllImport( RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl )]
		public static extern int RDBIsValidChanNameEx(string name, int iOptions, [MarshalAs(UnmanagedType.LPStr)] StringBuilder Msg, int iMsgLen);

		/// <summary>
        /// RDB easy write functions for a channel
        /// return 0 on success, !=0 on fail
        /// </summary>
        /// <param name="rdbHandle"></param>
        /// <param name="sValue"></param>
        /// <returns></returns>
        [DllImport(RDB_DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "RDBWriteString")]
        public static extern short RDBWrite(int rdbHandle, [MarshalAs(UnmanagedType.LPStr)] string sValue);


		/// <summary>
		/// CAS Generator - enable or disable a signal
		/// </summary>
		/// <param name="Name"></param>
		/// <param name="Enable"></param>
		/// <returns></returns>
		[DllImport( "rdb-casworx.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "RDBCASSignalEnable" )]
		public static extern int CASSignalEnable(string Name, bool Enable);
		  
		/// <summary>
		/// 
		/// </summary>
		/// <param name="ParamName"></param>
		/// <param name="sbAlias"></param>
		/// <param name="iAliasLen"></param>
		/// <param name="sbCalc"></param>
		/// <param name="iCalcLen"></param>
		/// <param name="sbStat"></param>
		/// <param name="iStatLen"></param>
		/// <returns></returns>
		[DllImport( "rdb-casworx.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint="RDBCASSplitNameToAlias" )]
        private static extern bool _RDBCASSplitNameToAlias(string ParamName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbAlias, int iAliasLen, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbCalc, int iCalcLen, [MarshalAs(UnmanagedType.LPStr)] StringBuilder sbStat, int iStatLen);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="psName"></param>
		/// <param name="ModifyName"></param>
		/// <returns></returns>
		public static unsafe bool RDBParseIndexedName(ref string psName, bool ModifyName = false)
		{
			return _RDBParseIndexedName(ref psName, null, ModifyName);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="psName"></param>
		/// <param name="ArrayIndex"></param>
		/// <param name="ModifyName"></param>
		/// <returns></returns>
		public static unsafe bool RDBParseIndexedName(string psName, ref int ArrayIndex, bool ModifyName = false)
		{
			// ArrayIndex is written only on success, so a caller's preset value survives a failed
			// parse.
			int tmpIndex = -1;
			bool rc = _RDBParseIndexedName(ref psName, &tmpIndex, ModifyName);
			if( rc )
				ArrayIndex = tmpIndex;
			return rc;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="psName"></param>
		/// <param name="iArrayIndex"></param>
		/// <param name="psNameOut"></param>
		public static void RDBCreateIndexedName(string psName, int iArrayIndex, out string psNameOut)
		{
			// Any negative index means "no index", so the name passes through unchanged. 0 gives
			// "Name[0]".
			if( iArrayIndex > -1 )
				psNameOut = String.Format( "{0}[{1}]", psName, iArrayIndex );
			else
				psNameOut = psName;
		}

		/// <summary>
		/// Delegate for channel values
		/// </summary>
		/// <param name="Name"></param>
		/// <param name="Value"></param>
		/// <param name="data"></param>
		public delegate void ReplaceChannelDelegate(string Name, ref string Value, object data );

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Src"></param>
		/// <param name="BeginDelim"></param>
		/// <param name="EndDelim"></param>
		/// <param name="func"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public static string ReplaceChannelValuesEx(string Src, string BeginDelim, string EndDelim, ReplaceChannelDelegate func, object data)
		{
			// The text is returned unchanged when it holds no begin delimiter. A null Src,
			// BeginDelim or EndDelim throws here or in the loop.
			int beginIdx = Src.IndexOf(BeginDelim);
			if( beginIdx < 0 ) return Src;

			string strAry = Src;
			int searchIdx = 0;

			//process all instances of the delimiters and get the channel names between them
			while( true )
			{
				// The end delimiter is searched past the begin delimiter, so when both delimiters
				// are the same string the begin delimiter itself is never matched. A result of 0
				// also ends the loop.
				int endIdx = strAry.IndexOf(EndDelim, beginIdx + BeginDelim.Length);
				if( endIdx <= 0 )
					break;

				// For "{A}" with "{" and "}", beginIdx is 0 and endIdx is 2, so the name runs from
				// index 1 with length 1, giving "A".
				string chanName = strAry.Substring(beginIdx + BeginDelim.Length, endIdx - (beginIdx + BeginDelim.Length));
				string chanValue = null;

				// The delegate leaves chanValue null to say the token is unknown. The delimiters
				// and the name then stay in the text, and the search resumes after the end
				// delimiter.
				func(chanName, ref chanValue, data);
				if( chanValue != null )
				{
					// The token, delimiters included, is replaced in place. The search then
					// resumes just past the inserted value, so a value that itself holds
					// delimiters is never expanded again.
					strAry = strAry.Substring(0, beginIdx) + chanValue + strAry.Substring(endIdx + EndDelim.Length);
					searchIdx = beginIdx + chanValue.Length;
				}
				else
					searchIdx = endIdx + EndDelim.Length;

				// Repeat, search for the next occurrence
				int idx = strAry.IndexOf(BeginDelim, searchIdx);
				if( idx < 0 ) break;
				beginIdx = idx;
			}

			return strAry;
		}

		/// <summary>
		/// 
		/// </summary>
		private class ReplaceChannelValuesInfo
		{
			[FlagsAttribute]
			public enum ChanType
			{
				None = 0,
				Array = 0x01,
				String = 0x02,
			}
			public int iHandle = -1;
			public ChanType nChanType;
			public int nDecimalPoint;
			public int nLongStringMaxLen;

			/// <summary>
			/// 
			/// </summary>
			/// <param name="Name"></param>
			/// <returns></returns>
			public bool Init(string Name)
			{
				// The Array flag is set only for a bare name. A name that already carries "[n]" is
				// treated as a scalar, so the caller never appends a second index to it.
				if( BcTS.IsArrayChannel(Name) && Name.IndexOf('[') < 0 )
					nChanType |= ChanType.Array;

				short type = -1;
				// The "String Value" field is tried first. The "dEU" lookup runs only when that
				// fails, so a channel that has both fields is shown as a string.
				if( RDBGetHandle(Name, "String Value", ref type, ref iHandle) == 0 )
				{
					nChanType |= ChanType.String;
					// A maximum length above zero marks a long string field. GetValue then uses
					// the long string reader for it instead of the plain string read.
					nLongStringMaxLen = RDBGetLongStringMaxLen( Name );
				}
				else if( RDBGetHandle(Name, "dEU", ref type, ref iHandle) == 0 )
				{
					float val = 0f;
					// The decimal point is read as a float and truncated to an int. If the read
					// fails, it stays 0 and the value is shown with no decimals.
					RDBGetHandleRead( Name, "Decimal Point", ref val );
					nDecimalPoint = (int)val;
				}

				return true;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <returns></returns>
			public string GetValue()
			{
				string retString = "???";

				// A name for which neither handle was found keeps the -1 default and renders as
				// "???".
				if( iHandle == -1 )
					return retString;

				if( ((ChanType.String & nChanType) == ChanType.String ))
				{
					if( 0 >= nLongStringMaxLen )
						RDBRead( iHandle, ref retString );
					else
						retString = RDBReadLongString( iHandle, nLongStringMaxLen );
				}
				else
				{
					double valD = 0;
					short len = 0;
					// The return code is ignored, so a failed read renders as 0 in the given
					// format.
					RDBRead(iHandle, ref valD, ref len, (short)8); // sizeof(double) == 8
					// The format is fixed point with nDecimalPoint digits, for example 2 gives
					// "F2", so 3.14159 becomes "3.14".
					retString = valD.ToString("F" + nDecimalPoint.ToString());
				}

				return retString;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public static class ChannelValuesReplacer
		{
			private static Dictionary<string, ReplaceChannelValuesInfo> _mapReplaceInfo = new Dictionary<string, ReplaceChannelValuesInfo>();

			/// <summary>
			/// 
			/// </summary>
			public static void Reset()
			{
				lock( _mapReplaceInfo )
				{
					_mapReplaceInfo.Clear();
				}
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="Name"></param>
			/// <param name="ArrayIndex"></param>
			/// <returns></returns>
			public static string GetValue(string Name, int ArrayIndex)
			{
				ReplaceChannelValuesInfo rcvi = null;

				// The cache is read and filled without taking the lock that Reset takes, so only
				// Reset is serialized against other callers.
				if( _mapReplaceInfo.ContainsKey(Name) )
				{
					rcvi = _mapReplaceInfo[Name];
				}
				else
				{
					rcvi = new ReplaceChannelValuesInfo();
					// Init always returns true here, so every name is cached, including names with
					// no handle. Those keep iHandle at -1 and render as "???" until Reset clears
					// the cache.
					if( rcvi.Init(Name) )
						_mapReplaceInfo.Add(Name, rcvi);
				}

				// Only index values above zero get their own indexed entry, so index 0 and
				// negative indexes read the bare channel through its own handle. The indexed name,
				// for example "Temp[3]", is cached under its own key, next to the bare name.
				if( ((ReplaceChannelValuesInfo.ChanType.Array & rcvi.nChanType) == ReplaceChannelValuesInfo.ChanType.Array ) && ArrayIndex > 0 )
				{
					Name = Name + "[" + ArrayIndex.ToString() + "]";
					if( !_mapReplaceInfo.ContainsKey(Name) )
					{
						rcvi = new ReplaceChannelValuesInfo();
						if( rcvi.Init(Name) )
							_mapReplaceInfo.Add(Name, rcvi);
					}
					else
						rcvi = _mapReplaceInfo[Name];
				}

				return rcvi.GetValue();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Src"></param>
		/// <param name="BeginDelim"></param>
		/// <param name="EndDelim"></param>
		/// <param name="ArrayIndex"></param>
		/// <returns></returns>
		/// <summary>A label's channel references ("%&lt;Name&gt;%") replaced by their values.</summary>
		public static string ReplaceChannelValues(string Src)
		{
			return ReplaceChannelValues(Src, "%<", ">%", -1);
		}

		public static string ReplaceChannelValues(string Src, string BeginDelim, string EndDelim, int ArrayIndex = -1)
		{
			return ReplaceChannelValuesEx(Src, BeginDelim, EndDelim,
				(string Name, ref string Value, object data)=>{
					int nArrayIndex = (int)data;
					Value = ChannelValuesReplacer.GetValue(Name, nArrayIndex);
				}, ArrayIndex);
		}

		/// <summary>
		/// Get channel type
		/// </summary>
		/// <param name="channelName"></param>
		/// <returns></returns>
		public static short GetChannelType(string channelName)
		{
			Int16 chanType = -1;
			short readType = -1;
			Int32 typeHandle = -1;

			if (RDB.RDBGetHandle(channelName, "Channel Type", ref readType, ref typeHandle) == 0)
			{
				short numBytes = 2;
				// Only a code of -1 resets the type. Other nonzero codes keep whatever the read
				// left in chanType.
				if (-1 == RDB.RDBRead(typeHandle, ref chanType, ref readType, numBytes))
					chanType = -1;
			}

			return chanType;
		}

		/// <summary>
		/// Find out if the channel is a string
		/// </summary>
		/// <param name="channelName"></param>
		/// <returns></returns>
		public static bool IsChanString(string channelName)
		{
			if( string.IsNullOrEmpty(channelName) ) return false;

			bool bIsChanString = false;
			Int32 stringHandle = -1;
			short readType = -1;
			if (RDB.RDBGetHandle(channelName, "String Value", ref readType, ref stringHandle) == 0)
				bIsChanString = (-1 != stringHandle);
			
			return bIsChanString;
		}

		public static string GetChannelDisplayLabel(string channame, string strLabelField)
		{
			string chanLabel = channame;

			StringBuilder sb = new StringBuilder(128);
			// The label falls back to the channel name when the read fails or returns an empty
			// string. Labels longer than the 128-character buffer are limited by the native read.
			if( RDB.RDBGetHandleRead(channame, strLabelField, sb) == 0 )
			{
				if( sb.Length > 0 )
					chanLabel = sb.ToString();
			}

			return chanLabel;
		}
		

		/// <summary>
		/// 
		/// </summary>
		private static HashSet<string> _readOnlyChannels = null;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Name"></param>
		/// <returns></returns>
		public static bool IsChanReadOnly(string Name)
		{
			if( string.IsNullOrEmpty(Name) ) return false;

			// The set is built lazily without a lock, and it compares names ignoring case.
			if( _readOnlyChannels == null )
			{
				_readOnlyChannels = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				_readOnlyChannels.Add("UserName");
				_readOnlyChannels.Add("GroupName");
			}

			// The built-in names skip the native lookup and always count as read-only. Any other
			// name is read-only only when its "Read Only" field reads exactly 1.0. When that field
			// can't be read, the final Contains check returns false.
			if( !_readOnlyChannels.Contains(Name) )
			{
				float r = -1f;
				if (RDB.RDBGetHandleRead(Name, "Read Only", ref r) == 0)
				{
					return (r == 1.0f);
				}
			}

			return _readOnlyChannels.Contains(Name);
		}


		/// <summary>
		/// Split the signal name into alias, calc and statistics
		/// </summary>
		/// <param name="ParamName"></param>
		/// <param name="Alias"></param>
		/// <param name="Calc"></param>
		/// <param name="Stat"></param>
		/// <returns></returns>
		public static bool CASSplitParamName(string ParamName, ref string Alias, ref string Calc, ref string Stat)
		{
			StringBuilder sbAlias = new StringBuilder(64);
			StringBuilder sbCalc = new StringBuilder(64);
			StringBuilder sbStat = new StringBuilder(64);
			// Each part holds at most 64 characters, including the terminator. The ref outputs are
			// changed only on success.
			bool bRet = _RDBCASSplitNameToAlias(ParamName, sbAlias, sbAlias.Capacity, sbCalc, sbCalc.Capacity, sbStat, sbStat.Capacity);
			if( bRet )
			{
				Alias = sbAlias.ToString();
				Calc = sbCalc.ToString();
				Stat = sbStat.ToString();
			}
			return bRet;
		}

		/// <summary>
		/// The name of the default memory instance
		/// </summary>
		public const string GBMDefaultInstanceName = "Global_Memory_Buffer";
		public const int GBMMaxBuffers = 10;

		/// <summary>
		/// A value of 1e30 marks a missing reading, and RMISS_TEXT is its display form.
		/// </summary>
		public const double RMISS = 1e+30;
		public const string RMISS_TEXT = "*********";
		public const int NUMCHANNELTYPES = 40;
        /// <summary>
        /// 
        /// </summary>
        public enum FieldType
        {
            /// <summary>
            /// 
            /// </summary>
            NO_TYPE,
            /// <summary>
            /// Pointer to INT16 (signed short) array.
            /// </summary>
            INT16_TYPE,
            /// <summary>
            /// Pointer to INT32 (signed int) array.
            /// </summary>
            INT_TYPE,
            /// <summary>
            /// Array of bytes, characters.
            /// </summary>
            STRING_TYPE,
            /// <summary>
            /// Pointer to float[] array.
            /// </summary>
            FLOAT_TYPE,
            /// <summary>
            /// Pointer to double[] array.
            /// </summary>
            DOUBLE_TYPE,
			/// <summary>
			/// Limit test record structure.
			/// </summary>
            VOA_LIMIT_TYPE,
            // names the callers use for the same types
            C = STRING_TYPE, S = INT16_TYPE, I = INT_TYPE, F = FLOAT_TYPE, D = DOUBLE_TYPE,
            F_INT = INT_TYPE, Int = INT_TYPE, DOUBLE = DOUBLE_TYPE, STRING = STRING_TYPE, STR = STRING_TYPE, StringChanName = STRING_TYPE, UNKNOWN = NO_TYPE
        }
		public const short DQ_ACTIVE = 2;
		public const short DQ_BAD = 1;

		public const string DB_FILE_INDEX_FIELD = "Channel DB File Index";
		public const string MAX_ELEMENTS_FIELD = "Maximum Elements";
        /// <summary>
        /// 
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionConverter))]
        public enum UNITSYSTEM
        {
			[Description("SI")]
            SI = 0,
			[Description("Metric")]
            METRIC,
			[Description("US/UK")]
            ENGLISH,
			[Description("Auto")]
            TDUNIT
        }
		public static int MAX_DESCRIPTION_LENGTH = 256;

		public static string[] LabelFields = new string[] {"Channel Name", "Alias", "Customer Name", "Module Name"};

		/// <summary>
		/// 
		/// </summary>
		public static int MaxStrLength = 0;


		private static string[] _ChannelNames = null;
		/// <summary>
		/// 
		/// </summary>
		public static string[] ChannelNames
		{
			get
			{
				if( _ChannelNames == null )
				{
					// The buffer is sized as the longest string times the channel count.
					// MaxStrLength is 0 until RDBConnect or RDBConnectEx succeeds, so before that
					// the capacity is 0.
					StringBuilder sbNames = new StringBuilder(MaxStrLength * RDBGetNumChannels());
					Int32 len = 0;
					Int32 count = 0;
					// A tab is the separator, so channel names must not contain tabs. The list is
					// cached until ClearChannelNamesCache or a successful connect.
					const char delima = (char)9;
					// The return code is ignored. On failure the cache holds the split of whatever
					// text is in the buffer, and an empty buffer splits into one empty name.
					RDBListStrings32("Channel Name", sbNames, ref len, ref count, sbNames.Capacity, delima);
					_ChannelNames = sbNames.ToString().Split(delima);
				}
				return _ChannelNames;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public static void ClearChannelNamesCache()
		{
			_ChannelNames = null;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Value"></param>
		/// <returns></returns>
		public static string GetLabelField(float Value)
		{
			// The float is truncated toward zero, so 2.9 selects index 2, "Customer Name".
			// Anything outside 0 to 3 falls back to "Channel Name".
			int index = (int)Value;
			if( index >= 0 && index < LabelFields.Length )
				return LabelFields[index];
			return "Channel Name";
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="psName"></param>
		/// <param name="piArrayIndex"></param>
		/// <param name="bModifyName"></param>
		/// <returns></returns>
		private static unsafe bool _RDBParseIndexedName(ref string psName, int *piArrayIndex, bool bModifyName = false)
		{
			// Only the first '[' is looked at. The text after the matching ']' is ignored, so
			// "A[2][3]" yields index 2.
			int nIndexLoc = psName.IndexOf("[");
			if( nIndexLoc == -1 )
				return false;

			// The name may be cut back to the part before '[', but the index is parsed from the
			// original name kept in sFullName.
			string sFullName = psName;
			if( bModifyName )
				psName = psName.Substring(0, nIndexLoc);
			// A null pointer means the caller only wants to know whether the name is indexed, and
			// possibly strip the index.
			if( piArrayIndex == null )
				return true;

			// Without a ']' IndexOf returns -1, so the length passed to Substring goes negative
			// and throws. An empty "[]" fails TryParse and returns false.
			int nIndexLoc2 = sFullName.IndexOf("]", nIndexLoc);
			int index;
			if( !int.TryParse(sFullName.Substring(nIndexLoc + 1, nIndexLoc2 - nIndexLoc - 1), out index) )
				return false;

			*piArrayIndex = index;
			
			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		[Flags]
		public enum Flags
		{
			NONE = 0,
			UINT64 = 1,
			INT64 = 2,
			// names the panels use for the same flags
			ULONG = UINT64, ULI = UINT64, UnsignedInteger = UINT64, ValueIsUnsigned = UINT64,
			LONG = INT64, LI = INT64, Int64 = INT64, BIG_INT = INT64, INTEGER = INT64, ValueIsInteger = INT64
		}

		/// <summary>Return code of a call that worked.</summary>
		public const short FUNC_SUCCESS = 0;

		public enum RDBErrorStatus { RDBERROR_NO_ERROR = 0 }

		public enum ERROR { OK = 0, FAIL = -1 }

		/// <summary>Bits of a channel's "User Defined1" field.</summary>
		[Flags]
		public enum ChannelProperty { None = 0, UserValueEntry = 1 }

		/// <summary>Length to pass to RDBRead for a calibrated (float) value.</summary>
		public enum RDBReadOptions { RDBREAD_CAL = 4 }

		/// <summary>Field types as RDBGetFieldType returns them.</summary>
		public enum Field_Types { FT_NONE = FieldType.NO_TYPE, FT_INT16 = FieldType.INT16_TYPE, FT_INT = FieldType.INT_TYPE, FT_STRING = FieldType.STRING_TYPE, FT_FLOAT = FieldType.FLOAT_TYPE, FT_DOUBLE = FieldType.DOUBLE_TYPE }

        /// <summary>
        /// 
        /// </summary>
        [StructLayoutAttribute(LayoutKind.Sequential, Pack=1)]
		public struct GBMBufferElement
		{
			public UInt32	ulTimeSecs;	// Seconds CASCADE applied
			public UInt32	ulTimeNSecs;	// Nanoseconds CASCADE applied
			public double	dVal;		// Channel value
		};

		/// <summary>
		/// 
		/// </summary>
		public struct GBMBufferInfo
		{
			public string Name;
			public int NumChannels;
			public int NumChannelElements;
			public double TimeDiff;
			public int SampleSize;
			public int NumSamples;
		};

		/// <summary>
		/// Return the list of global buffers
		/// </summary>
		/// <returns></returns>
		public static List<GBMBufferInfo> GBMListBufferInfo()
		{
			// One extra character is left for the native terminating null.
			StringBuilder sb = new StringBuilder(RDBGetMaxStrLength() + 1);
			List<GBMBufferInfo> lst = new List<GBMBufferInfo>();
			// Instances 0 to GBMMaxBuffers-1 are probed. Only those returning 0 are listed, so the
			// list may have gaps and be shorter than 10.
			for (int i = 0; i < GBMMaxBuffers; i++)
			{
				GBMBufferInfo gbmInfo = new GBMBufferInfo();
				int ret = RDB.GBMReadBufferInfo(i, sb, ref gbmInfo.NumChannels, ref gbmInfo.NumChannelElements,
					ref gbmInfo.TimeDiff, ref gbmInfo.SampleSize, ref gbmInfo.NumSamples);
				if( ret == 0)
				{
					gbmInfo.Name = sb.ToString();
					lst.Add( gbmInfo );
				}
				// The builder is cleared after every probe, so a name left by a failed probe can't
				// leak into the next entry.
				sb.Clear();
			}

			return lst;
		}

		/// <summary>
		/// Returns a list of the names for each buffer
		/// </summary>
		/// <returns></returns>
		public static List<string> GBMListBufferNames()
		{
			List<string> lstRet = new List<string>();

			foreach (GBMBufferInfo gbmInfo in GBMListBufferInfo())
				lstRet.Add(gbmInfo.Name);
				
			return lstRet;
		}
       

        /// <summary>
        /// 
        /// </summary>
        public enum ValidChanNameResult
        {
			/// <summary>
			/// 
			/// </summary>
			OK = 0,
			// all values <0 are errors
			/// <summary>
			/// Channel name shouldn't be empty
			/// </summary>
			Empty = (-1),
			/// <summary>
			/// Channel name is too long
			/// </summary>
			TooLong = (-2),
			/// <summary>
			/// Channel name contains characters that are not allowed
			/// </summary>
			Invalid = (-3),
			/// <summary>
			/// Channel name already exists
			/// </summary>
			Duplicate = (-4),
			IllegalChar = (-5),
			InvalidFirstChar = (-6),
			// names SolutionData uses
			RDB_OK = OK,
			RDB_ERR_DUPLICATE_CHAN = Duplicate,
			RDB_ERR_MAX_LENGTH = TooLong,
			TOO_LONG_NAME = TooLong,
			RDB_ERR_ILLEGAL_CHAR = IllegalChar,
			RDB_ERR_NOT_ALPHABET = InvalidFirstChar,
			// names SolutionEditors uses
			NameEmpty = Empty,
			NameExceedsMaxlengthTM = TooLong,
			NameInvalid = Invalid,
			// name SolutionBuilder uses
			Valid = OK
        };

		/// <summary>Results of IsValidChanName under the names the script checks use.</summary>
		public static class RDBERR
		{
			public const ValidChanNameResult INVALID_NAME = ValidChanNameResult.Invalid;
		}

		/// <summary>Channel type numbers of the channel database (GetChanTypeIndex).</summary>
		public enum PTCHANNELTYPE
		{
			DIGITAL_CHANNEL = 5
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="CheckDuplicate"></param>
		/// <param name="PrevChanName"></param>
		/// <returns></returns>
        public static ValidChanNameResult IsValidChanName(string ChanName, bool CheckDuplicate = false, string PrevChanName = null)
        {
			if( String.IsNullOrEmpty(ChanName) )
				return ValidChanNameResult.Empty;

			// The codes tested below come from the native check, called with option 4 and no
			// message buffer. 6, 4 and 5 are mapped to specific results, and any other nonzero
			// code to Invalid.
			int ret = RDB.RDBIsValidChanNameEx(ChanName, 4, null, 0);
			if( ret == 6 )
				return ValidChanNameResult.IllegalChar;
			else if( ret == 4 )
				return ValidChanNameResult.TooLong;
			else if( ret == 5 )
				return ValidChanNameResult.InvalidFirstChar;
			else if( ret != 0 )
				return ValidChanNameResult.Invalid;

			if( CheckDuplicate )
			{
				short retType = 0;
				Int32 handle = 0;
				// Finding a handle for the name means the channel already exists. Renaming a
				// channel to itself, compared ignoring case, is not reported as a duplicate.
				if (RDBGetHandle(ChanName, "Channel Name", ref retType, ref handle) == 0)
				{
					if( String.IsNullOrEmpty(PrevChanName) ||
							String.Compare(ChanName, PrevChanName, true) != 0 )
						return ValidChanNameResult.Duplicate;
				}
			}

			return ValidChanNameResult.OK;
		}

		/// <summary>
		/// Read a float field of an RDB channel
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="FieldName"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		public static short RDBGetHandleRead(string ChanName, string FieldName, ref float Value)
		{
			short retType = 0;
			Int32 hVal = 0;
			short rc = RDB.RDBGetHandle(ChanName, FieldName, ref retType, ref hVal);
			if( rc == 0 )
				rc = RDB.RDBRead(hVal, ref Value, ref retType, (short)4);
			return rc;
		}

		/// <summary>
		/// Read a short field of an RDB channel
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="FieldName"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		public static short RDBGetHandleRead(string ChanName, string FieldName, ref Int16 Value)
		{
			short retType = 0;
			Int32 hVal = 0;
			short rc = RDB.RDBGetHandle(ChanName, FieldName, ref retType, ref hVal);
			if( rc == 0 )
				rc = RDB.RDBRead(hVal, ref Value, ref retType, (short)2);
			return rc;
		}

		/// <summary>
		/// Read a string field of an RDB channel
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="FieldName"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		public static short RDBGetHandleRead(string ChanName, string FieldName, StringBuilder Value)
		{
			short retType = 0;
			Int32 hVal = 0;
			short rc = RDB.RDBGetHandle(ChanName, FieldName, ref retType, ref hVal);
			if (rc == 0)
				rc = RDB.RDBRead(hVal, Value, ref retType, (short)Value.Capacity);
			return rc;
		}

		/// <summary>
		/// Read a double field of an RDB channel
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="FieldName"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		public static short RDBGetHandleRead(string ChanName, string FieldName, ref double Value)
		{
			short retType = 0;
			Int32 hVal = 0;
			short rc = RDB.RDBGetHandle(ChanName, FieldName, ref retType, ref hVal);
			if (rc == 0)
				rc = RDB.RDBRead(hVal, ref Value, ref retType, (short)8);
			return rc;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Handle"></param>
		/// <param name="retValue"></param>
		/// <returns></returns>
		public static int RDBRead(int Handle, ref string retValue)
        {
            // The capacity is MaxStrLength, which is 0 before a successful connect, so reads
            // before then get a zero-length buffer.
            StringBuilder retVal = new StringBuilder(RDB.MaxStrLength);
            short len = 0;
            short rc = RDBRead(Handle, retVal, ref len, (short)retVal.Capacity);

            retValue = retVal.ToString();

            return rc;
        }

		/// <summary>
		/// RDB easy write functions for a channel
		/// return 0 on success, !=0 on fail
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="FieldName"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		public static short RDBGetHandleWrite(string ChanName, string FieldName, Int16 Value)
		{
			Int16 retType = 0;
			Int32 hVal = 0;
			short rc = RDBGetHandle(ChanName, FieldName, ref retType, ref hVal);
			if (rc == 0)
				rc = RDBWrite(hVal, ref Value, (short)2);
			return rc;
		}

		/// <summary>
		/// RDB easy write functions for a channel
		/// Returns 0 on success, !=0 on fail
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="FieldName"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		public static short RDBGetHandleWrite(string ChanName, string FieldName, string Value)
		{
			Int16 retType = 0;
			Int32 hVal = 0;
			short rc = RDBGetHandle(ChanName, FieldName, ref retType, ref hVal);
			if (rc == 0)
				rc = RDBWrite(hVal, Value);
			return rc;
		}

		/// <summary>
		/// Helper to convert a value from string to type specified in field by name.
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="FieldName"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		public static short RDBGetHandleWriteUsingString(string ChanName, string FieldName, string Value)
		{
			Int16 retType = 0;
			Int32 hVal = 0;
			short rc = RDBGetHandle(ChanName, FieldName, ref retType, ref hVal);
			if (rc == 0)
			{
				// The native type code is cast straight to FieldType, so the enum order must match
				// the native codes.
				RDB.FieldType fieldMgrDataType = (RDB.FieldType)retType;

				if (RDB.FieldType.STRING_TYPE == fieldMgrDataType)
					rc = RDBWrite(hVal, Value);
				else if (RDB.FieldType.DOUBLE_TYPE == fieldMgrDataType)
				{
					Double tmpVal = 0.0;
					// A parse failure is ignored and writes 0, so "abc" sets the field to 0 rather
					// than failing. The same holds for the float, int and short branches below.
					Double.TryParse(Value, out tmpVal);

					rc = RDBWriteDouble(hVal, ref tmpVal);
				}
				else if (RDB.FieldType.FLOAT_TYPE == fieldMgrDataType)
				{
					float tmpVal = 0.0f;
					float.TryParse(Value, out tmpVal);

					rc = RDBWrite(hVal, ref tmpVal, (short)4);
				}
				else if (RDB.FieldType.INT_TYPE == fieldMgrDataType)
				{
					Int32 tmpVal = 0;
					Int32.TryParse(Value, out tmpVal);

					rc = RDBWrite(hVal, ref tmpVal, (short)4);
				}
				else if (RDB.FieldType.INT16_TYPE == fieldMgrDataType)
				{
					Int16 tmpVal = 0;
					Int16.TryParse(Value, out tmpVal);

					rc = RDBWrite(hVal, ref tmpVal, (short)2);
				}
				else
				{
					// invalid type
					Debug.Assert(false);
					// The -99 code reports a type with no writer, such as NO_TYPE or a limit
					// record. In debug builds the assert fires first.
					rc = -99;
				}
			}
			return rc;
		}

		/// <summary>
		/// Helper func
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		public static short RDBGetHandleWriteStr(string ChanName, string Value)
		{
			Int32 handle = -1;
			Int16 retType = 0;
			short rc = -1;
			if( RDBGetHandle(ChanName, "String Value", ref retType, ref handle) == 0 )
			{
				// A positive maximum length marks a long string field, which needs the long string
				// writer. Otherwise the plain string write is used.
				int len = RDBGetLongStringMaxLen(ChanName);
				if( 0 < len )
					rc = RDBWriteLongString(handle, Value, len);
				else
					rc = RDBWrite(handle, Value);
			}

			return rc;
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="ChanName"></param>
		/// <returns></returns>
		public static string RDBGetHandleReadStr(string ChanName)
		{
			Int32 handle = -1;
			Int16 retType = -1;
			string Value = "";
			if (RDBGetHandle(ChanName, "String Value", ref retType, ref handle) == 0)
			{
				// This mirrors the writer's choice between long and plain strings. When no "String
				// Value" handle is found, an empty string is returned and there is no error code.
				int len = RDBGetLongStringMaxLen(ChanName);
				if( 0 < len )
					Value = RDBReadLongString(handle, len);
				else
                    RDBRead(handle, ref Value);
			}
			return Value;
		}

		/// <summary>
		/// RDB easy write functions for a channel
		/// return 0 on success, !=0 on fail
		/// </summary>
		/// <param name="ChanName"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		public static short RDBGetHandleWriteDouble(string ChanName, double Value)
		{
			Int32 handle = -1;
			Int16 retType = 0;
			short rc = -1;
			// The value goes to the "Pending dEU" field, not "dEU". -1 is returned when that
			// field's handle can't be found.
			if (RDBGetHandle(ChanName, "Pending dEU", ref retType, ref handle) == 0)
			{
				rc = RDBWriteDouble(handle, ref Value);
			}
			return rc;
		}


		public static short RDBConnect(string MachineName)
		{
			short rc = RDB._RDBConnect(MachineName);
			if (rc == 0)
			{
				// After every successful connect, the cached maximum string length is refreshed
				// and the channel name cache is dropped, since both depend on the connected
				// database.
				RDB.MaxStrLength = RDBGetMaxStrLength();
				RDB._ChannelNames = null;
			}
			return rc;
		}

		public static short RDBConnectEx(string MachineName)
		{
			short rc = RDB._RDBConnectEx(MachineName);
			if (rc == 0)
			{
				RDB.MaxStrLength = RDBGetMaxStrLength();
				RDB._ChannelNames = null;
			}
			return rc;
		}
	}
}
