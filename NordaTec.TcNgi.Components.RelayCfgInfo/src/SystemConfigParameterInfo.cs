/*
 * Adds nothing to RelayParameterInfo except a Clone override, so copies made through it remain
 * SystemConfigParameterInfo objects.
 */
namespace NordaTec.TcNgi.Components.RelayCfgInfo
{
    public class SystemConfigParameterInfo : RelayParameterInfo
    {
        public SystemConfigParameterInfo()
        { }

        public SystemConfigParameterInfo(SystemConfigParameterInfo obj)
            : base(obj)
        { }

        public override object Clone()
        {
            return new SystemConfigParameterInfo(this);
        }
    }
}
