/*
 * Handler type for the converter's NotifyChanged COM event; both arguments are passed by
 * reference, so values the handler writes are marshalled back to the caller.
 */
using System.Runtime.InteropServices;

namespace VCIIMSCBConverterLib
{
    [TypeIdentifier("0a62489b-677e-11d4-b8d8-00104b88648d", "VCIIMSCBConverterLib.__cVCIIMSCBConverter_NotifyChangedEventHandler")]
    public delegate void __cVCIIMSCBConverter_NotifyChangedEventHandler(
        [In] [Out] [MarshalAs(UnmanagedType.Struct)] ref object io_pvChangeType, [In] [Out] ref int io_plError);
}
