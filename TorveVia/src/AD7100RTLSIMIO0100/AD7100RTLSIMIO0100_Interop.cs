/*
 * Declares COM interop interfaces for an RTL simulation I/O component: a repository with an
 * identifier, a collection of systems, the systems themselves and each system's model, plus the
 * component's error codes. Parameters marked Struct travel as VARIANTs, so arrays are boxed into
 * an object, and strings travel as BSTRs. Model, Item, Add and the container properties return
 * untyped IDispatch objects, which callers must cast to a matching interface before use. Because
 * these are ComImport interfaces, the runtime calls members by their declaration order, so members
 * must not be reordered.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AD7100RTLSIMIO0100
{
    /// <summary>
    /// DefaultMember and DispId 0 together make Identifier the default property, so a late-bound
    /// caller that uses the object as a plain value gets this string.
    /// </summary>
    [DefaultMember("Identifier")]
    [TypeIdentifier]
    [Guid("011EDA46-A830-11D1-B533-0080C83B8235")]
    [ComImport]
    public interface ISMIORepDisp
    {
        [DispId(0)]
        string Identifier { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}

namespace AD7100RTLSIMIO0100
{
    [TypeIdentifier]
    [Guid("011EDA49-A830-11D1-B533-0080C83B8235")]
    [ComImport]
    public interface ISMModelDisp
    {
        /// <summary>
        /// Both the index array argument and the result are VARIANTs, so the caller boxes an array
        /// into an object and must unpack the returned object itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetModelParam([In] [MarshalAs(UnmanagedType.Struct)] object in_vModelParamIndexArray);

        /// <summary>
        /// Takes only the one VARIANT and returns nothing, so everything it sets must be carried
        /// inside that argument; a failing HRESULT surfaces as a COMException.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetModelParam([In] [MarshalAs(UnmanagedType.Struct)] object in_vModelParamIndexArray);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCurrentData();

        /// <summary>
        /// Read-write VARIANT property; the setter's value is marked In, so it is passed to the
        /// component and never read back.
        /// </summary>
        [DispId(4)]
        object DataIndexes
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        [DispId(5)]
        object MonitorTHDataIndexes
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Read-only; the getter returns an IDispatch object reference rather than a VARIANT.
        /// </summary>
        [DispId(6)]
        object MonitorTHDataContainers
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(6)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// Like MonitorTHDataContainers, this property is read-only and returns an IDispatch object
        /// reference.
        /// </summary>
        [DispId(7)]
        object StorageDataContainers
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(7)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }
}

namespace AD7100RTLSIMIO0100
{
    /// <summary>
    /// Item has DispId 0 and is the DefaultMember, so it is the collection's default member, and
    /// inheriting IEnumerable lets callers run foreach over the collection.
    /// </summary>
    [DefaultMember("Item")]
    [TypeIdentifier]
    [Guid("011EDA47-A830-11D1-B533-0080C83B8235")]
    [ComImport]
    public interface ISMSystemCollectionDisp : IEnumerable
    {
        [DispId(1)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }

        /// <summary>
        /// in_vBefore and in_vAfter are Optional, so from C# callers can pass Type.Missing for
        /// them; the added system comes back as an IDispatch object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Add([In] [MarshalAs(UnmanagedType.Struct)] object in_vSystemInfo, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object in_vBefore, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object in_vAfter);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Remove([In] [MarshalAs(UnmanagedType.Struct)] object in_vIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Item([In] [MarshalAs(UnmanagedType.Struct)] object in_vIndex);
    }
}

namespace AD7100RTLSIMIO0100
{
    [DefaultMember("Name")]
    [TypeIdentifier]
    [Guid("011EDA48-A830-11D1-B533-0080C83B8235")]
    [ComImport]
    public interface ISMSystemDisp
    {
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetParam([In] [MarshalAs(UnmanagedType.Struct)] object in_vIOParamTagTypeArray);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetParam([In] [MarshalAs(UnmanagedType.Struct)] object in_vIOParamTagTypeArray);

        /// <summary>
        /// Plain int with no marshalling attributes, so both directions use a 32-bit COM long.
        /// </summary>
        [DispId(4)]
        int ExecutionMode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            [param: In]
            set;
        }

        [DispId(5)]
        object Model
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }
}

namespace AD7100RTLSIMIO0100
{
    /// <summary>
    /// Every code has the high bit set, so each value is negative as an int; the hex comments let
    /// codes be matched against COMException.HResult. The codes form two runs, one starting at
    /// 0xC0044000 and one at 0xC0044100.
    /// </summary>
    [TypeIdentifier("b758ba31-887c-11d4-944a-0080c83b8235", "AD7100RTLSIMIO0100.enum_AD7100RTLSIMIO_ERROR_DEFINITION")]
    public enum enum_AD7100RTLSIMIO_ERROR_DEFINITION
    {
        enum_AD7100RTLSIMIO_E_GENERAL = -1073438720, // 0xC0044000
        enum_AD7100RTLSIMIO_E_RTMODULE_TOO_NEW = -1073438719, // 0xC0044001
        enum_AD7100RTLSIMIO_E_CANT_LOAD_MICROCODE = -1073438718, // 0xC0044002
        enum_AD7100RTLSIMIO_E_CANT_LOAD_CONFIG = -1073438717, // 0xC0044003
        enum_AD7100RTLSIMIO_E_CANT_LOAD_RTMODULE = -1073438716, // 0xC0044004
        enum_AD7100RTLSIMIO_E_FREERUN_EXECUTION = -1073438715, // 0xC0044005
        enum_AD7100RTLSIMIO_E_CONNECT_CMD_SOCKET = -1073438464, // 0xC0044100
        enum_AD7100RTLSIMIO_E_CONNECT_EVT_SOCKET = -1073438463, // 0xC0044101
        enum_AD7100RTLSIMIO_E_INET_OPEN = -1073438462, // 0xC0044102
        enum_AD7100RTLSIMIO_E_INET_CONNECT = -1073438461, // 0xC0044103
        enum_AD7100RTLSIMIO_E_RTMODULE_XFER = -1073438460, // 0xC0044104
        enum_AD7100RTLSIMIO_E_DEL_RTMODULE = -1073438459, // 0xC0044105
        enum_AD7100RTLSIMIO_E_BUSBRIDGE_NODETECT = -1073438458, // 0xC0044106
        enum_AD7100RTLSIMIO_E_BUSBRIDGE_MEMCHECK = -1073438457, // 0xC0044107
        enum_AD7100RTLSIMIO_E_BACKPLANE_NODETECT = -1073438456, // 0xC0044108
        enum_AD7100RTLSIMIO_E_TNGDEV_NODETECT = -1073438455, // 0xC0044109
        enum_AD7100RTLSIMIO_E_TNGDEV_INVALID = -1073438448, // 0xC0044110
        enum_AD7100RTLSIMIO_E_TNGDEV_FPGACONFIG = -1073438447, // 0xC0044111
        enum_AD7100RTLSIMIO_E_TNGDEV_FPGAFLUSH = -1073438446, // 0xC0044112
        enum_AD7100RTLSIMIO_E_HEAP_FAILALLOC = -1073438445, // 0xC0044113
        enum_AD7100RTLSIMIO_E_TNGDEV_FAILUPLOADCOMPLETE = -1073438443, // 0xC0044115
        enum_AD7100RTLSIMIO_E_PROFI_FAILUPLOAD = -1073438442, // 0xC0044116
        enum_AD7100RTLSIMIO_E_AD7121_NOUNIT = -1073438441, // 0xC0044117
    }
}
