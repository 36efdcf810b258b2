using NordaTec.TcNgi.Components.Common;
using Xunit;

namespace TcNgi.Tests
{
    public class CommonTests
    {
        [Fact]
        public void FailuresAreNegative()
        {
            Assert.True((int)ReturnCode.ErrorFTP < 0);
        }
    }
}
