/*
 * Adds no fields to RelayParameterInfo. Overriding Clone makes copies keep this derived type
 * instead of becoming plain RelayParameterInfo objects.
 */
namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class PowerConfigParameterInfo : RelayParameterInfo
    {
        public PowerConfigParameterInfo()
        { }

        public PowerConfigParameterInfo(PowerConfigParameterInfo obj) : base(obj)
        { }

        public override object Clone()
        {
            return new PowerConfigParameterInfo(this);
        }
    }
}
