using System;
using System.Drawing;
using System.Linq;

namespace Console
{
    /// <summary>
    /// For loading layouts from the command line.
    /// </summary>
    class OpenLayoutArgs : frmMain.StatusChanArgs
    {
        public string FileName = "";

        public System.Drawing.Point? Location = null;
        public System.Drawing.Size? Size = null;

        /// <summary>
        /// If true, this is a standalone layout being reopened from a separate process.
        /// </summary>
        public bool Standalone = false;

        public bool IsModal = false;

        public OpenLayoutArgs() : base("")
        {
        }

        /// <summary>
        /// Reads up to four fields: parts[1] holds the layout name, status channel and modal flag;
        /// parts[2] is "x,y", parts[3] is "w,h", and parts[4] is the standalone flag. A missing or
        /// unparseable field leaves its default.
        /// </summary>
        public bool Init(string[] parts)
        {
            if (parts.Length > 1)
                frmMain.GetLayoutNameStatusChanNameIsModal(parts[1], ref FileName, ref sChan, ref IsModal);
            if (parts.Length > 2)
            {
                string[] p2 = parts[2].Split(',');                      //try to parse location
                int x, y;
                // Only the first two comma fields are used, so "100,200,5" gives Point(100,200);
                // "100" alone leaves Location null.
                if (p2.Length >= 2 && int.TryParse(p2[0], out x) && int.TryParse(p2[1], out y))
                {
                    this.Location = new Point(x, y);
                }
            }
            if (parts.Length > 3)
            {
                string[] p3 = parts[3].Split(',');                      //try to parse size
                int x, y;
                if (p3.Length >= 2 && int.TryParse(p3[0], out x) && int.TryParse(p3[1], out y))
                {
                    this.Size = new Size(x, y);
                }
            }
            if (parts.Length > 4)
            {
                // Only "true" (any case) or "1" set the flag; any other text leaves it false.
                if (parts[4].Equals("true", StringComparison.InvariantCultureIgnoreCase) ||
                    parts[4].Equals("1"))
                {
                    this.Standalone = true;
                }
            }

            // True only when a location or size was parsed. Standalone alone still returns false.
            return Location != null || Size != null;
        }

        /// <summary>
        /// Returns the command line to start this layout as a standalone process.
        /// </summary>
        public string GetStandaloneCmdLine()
        {
            // The path is quoted so a support directory with spaces stays one argument. The
            // standalone flag and modal flag are not written to this command line.
            string cmd = $"\"{Shared.INI.Read(null, "$SUPPORTDIR", "")}\\Layouts\\{FileName}.layout\"";            
            if (Location != null)
                cmd += $" /location {Location.Value.X},{Location.Value.Y}" ;
            if (Size != null)
                cmd += $" /size {Size.Value.Width},{Size.Value.Height}";
            if (!string.IsNullOrEmpty(sChan))
                cmd += $" /statuschan {sChan}";
            return cmd;
        }

        /// <summary>
        /// Applies special args to a loaded layout.
        /// </summary>
        public void Apply(LayoutForm lf)
        {
            if (lf == null)
                return;
            //only apply position and size if it's floating
            if (!lf.MainFrame.IsLayoutFloating(lf))
                return;
            if (this.Location != null)
                lf.Location = this.Location.Value;
            if (this.Size != null)
                lf.Size = this.Size.Value;
        }
    }
}
