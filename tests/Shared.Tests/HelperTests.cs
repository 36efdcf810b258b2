using System.Collections.Generic;
using System.IO;
using Console.Shared;
using Xunit;

namespace Shared.Tests
{
    /// <summary>The shared sort and file helpers on short input.</summary>
    public class HelperTests
    {
        /// <summary>Channel names sorted naturally, an empty one among them.</summary>
        [Fact]
        public void AnEmptyNameSortsFirst()
        {
            var names = new List<string> { "Ch10", "", "Ch2" };
            names.Sort(SortHelper.CompareNatural);
            Assert.Equal(new[] { "", "Ch2", "Ch10" }, names);
        }

        /// <summary>A plain file shorter than the encryption mark reads as its lines.</summary>
        [Fact]
        public void AShortPlainFileReadsAsItsLines()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "a\n");
            try { Assert.Equal(new[] { "a" }, FileHelper.GetFileLinesEncrypted(file)); }
            finally { File.Delete(file); }
        }
    }
}
