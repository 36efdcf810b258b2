using System.Drawing;

namespace Console
{
    /// <summary>
    /// declares a definition of the data used to store window settings for TestPython.
    /// </summary>
    internal class PythonFormSettings
    {
        /// <summary>
        /// Window position, size and splitter position kept between sessions.
        /// </summary>
        public Point Location;
        public int Width;
        public int Height;
        public int SplitterPosition;
    }
}
