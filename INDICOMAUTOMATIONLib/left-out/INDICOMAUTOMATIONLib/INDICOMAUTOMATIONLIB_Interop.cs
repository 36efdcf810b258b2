/*
 * Declares managed views of a COM automation server's interfaces, embedded as type-equivalent
 * types so .NET code needs no separate interop assembly. IAutomationInterface covers sessions,
 * remote mode, UI locking and parameters. IMeasurement starts, stops and saves measurements.
 * ITestbed reads result names, values and units. IAutomationEvents is the dispatch-only sink the
 * server calls back on. The runtime binds each interface by its GUID and each member by its DispId
 * or vtable slot, so those values decide what gets called, not the C# names.
 */
using Multimedia;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace INDICOMAUTOMATIONLib
{
    /// <summary>
    /// Dispatch-only interface: the server calls these members through IDispatch by DispId. An
    /// implementing class must keep each DispId exactly as declared, because the name or position
    /// of a member plays no part in the call.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("9FE9C9F1-F735-4C25-B102-CE17488CB465"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAutomationEvents
    {
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void IsClientAlive();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        void ReadyForMeasurement();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3)]
        void MeasurementStarted();

        [DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void MeasurementStopped();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
        void FinalCalculationDone();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6)]
        void SaveFileDone();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(7)]
        void RemoteOff();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(8)]
        void ShutDown();

        /// <summary>
        /// The code is an int and the message arrives as a BSTR, which the runtime turns into an
        /// ordinary .NET string before the handler runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(9)]
        void Error(int errorCode, [MarshalAs(UnmanagedType.BStr)] string errorMessage);

        [DispId(10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void BreakDone();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(11)]
        void LoadParFileDone();

        [DispId(12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void SetParameterDone();

        [DispId(13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ExecuteScriptDone();

        [DispId(14), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void RecalculateDone();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(15)]
        void Recalculate2ndStepDone();

        [DispId(16), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ResultNamesChanged();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(17)]
        void AverageDataDone();

        /// <summary>
        /// Both values are In parameters, so a handler that changes them sends nothing back to the
        /// server.
        /// </summary>
        [DispId(18), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void StopMeasurementSeriesDone([In] int fileCount, [MarshalAs(UnmanagedType.BStr), In] string errorMessage);
    }

    /// <summary>
    /// With no InterfaceType attribute this takes the default dual layout. Early-bound calls use
    /// vtable slots in declaration order, so reordering or inserting members shifts every slot
    /// after the change. Without PreserveSig, a failing HRESULT from the server is thrown as a
    /// COMException.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("491AB3E0-D369-41F3-B3C6-D7BEDCFA1CDE")]
    public interface IAutomationInterface
    {
        /// <summary>
        /// indiComPC goes out as a BSTR and timeoutTime as a double; the declaration fixes no unit
        /// for the timeout.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void StartSession([In, MarshalAs(UnmanagedType.BStr)] string indiComPC, [In] double timeoutTime);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void EndSession();

        /// <summary>
        /// A bool in a COM signature defaults to VARIANT_BOOL, so true reaches the server as -1 and
        /// false as 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void StartRemote([In] bool lockGUI);

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void EndRemote();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void LockUserInterface();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void UnlockUserInterface();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void LoadParFile([In, MarshalAs(UnmanagedType.BStr)] string strFilePath);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        void SetParameter([In, MarshalAs(UnmanagedType.BStr)] string strKey, [In, MarshalAs(UnmanagedType.BStr)] string strContent);

        /// <summary>
        /// The DispIds in this interface are not contiguous, so each one must match the server's
        /// numbering and cannot be inferred by counting.
        /// </summary>
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
        string GetParameter([In, MarshalAs(UnmanagedType.BStr)] string strKey);
    }

    /// <summary>
    /// Dual-layout measurement control; the double timeStamp arguments carry no unit or epoch in
    /// this declaration.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("B7D54633-E86B-4E2E-928C-7618F9F034B2")]
    public interface IMeasurement
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void StartMeasurement([In] double timeStamp);

        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void StartContinuousMeasurement();

        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void StopMeasurement([In] double timeStamp);

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void StopAcquisition();

        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void SaveFile([In, MarshalAs(UnmanagedType.BStr)] string strFilePath);

        /// <summary>
        /// The path comes back as a BSTR and arrives as a managed string; a failing call raises a
        /// COMException instead of returning.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
        string GetLastFilePath();
    }

    /// <summary>
    /// The getters return UnmanagedType.Struct, meaning a VARIANT boxed as object, so callers must
    /// test or cast the runtime type they receive. They come in three groups, during, after and
    /// second step, with names, values and units in each.
    /// </summary>
    [ComImport, Guid("7A048F9D-7556-4A21-87FB-61FE1F72F611"), TypeIdentifier]
    public interface ITestbed
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)][return: MarshalAs(UnmanagedType.Struct)]
        object GetResultNamesDuringMeas();

        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object GetResultValuesDuringMeas();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)][return: MarshalAs(UnmanagedType.Struct)]
        object GetResultUnitsDuringMeas();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)][return: MarshalAs(UnmanagedType.Struct)]
        object GetResultNamesAfterMeas();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)][return: MarshalAs(UnmanagedType.Struct)]
        object GetResultUnitsAfterMeas();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)][return: MarshalAs(UnmanagedType.Struct)]
        object GetResultValuesAfterMeas();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)][return: MarshalAs(UnmanagedType.Struct)]
        object GetResultNames2ndStep();

        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object GetResultValues2ndStep();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)][return: MarshalAs(UnmanagedType.Struct)]
        object GetResultUnits2ndStep();

        /// <summary>
        /// Unlike the nine getters above, this member returns nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        void Recalculate2ndStep();
    }
}
