using ASAM.XIL.Interfaces.Framework.Configuration;

namespace IxbeMex.Configuration
{
    /// <summary>
    /// XML form of one mapping file entry of the framework configuration. A relative Path is made
    /// absolute on load when the file sits beside the configuration.
    /// </summary>
    public class MappingFile : IMappingFileInfo
    {
        public string Name { get; set; }

        public string Path { get; set; }
    }
}
