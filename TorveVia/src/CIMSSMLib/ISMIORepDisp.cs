/*
 * Declares the repository interface under the same GUID as ISMIORepDisp in AD7100RTLSIMIO0100. It
 * adds Systems, which returns an IDispatch object that callers must cast before use.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CIMSSMLib
{
    [TypeIdentifier]
    [DefaultMember("Identifier")]
    [Guid("011EDA46-A830-11D1-B533-0080C83B8235")]
    [ComImport]
    public interface ISMIORepDisp
    {
        [DispId(0)]
        string Identifier { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1)]
        object Systems { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }
}
