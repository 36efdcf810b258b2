// Stand-in for the COM type library CIMSBaseLib: the callback caller interface that
// VCIIMSCBConverterLib's PostInitialize takes. The suite only hands it on.
namespace CIMSBaseLib
{
    public interface IIMSCBCallerDisp
    {
    }
}
