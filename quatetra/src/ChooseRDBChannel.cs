/*
 * Asks the native displays.dll SelectChannel routine for a channel name through a 51-character
 * buffer, of which 50 are offered, and returns the buffer's text.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace quatetra
{
    public class ChooseRDBChannel
    {

        [DllImport("displays.dll")]
        private static extern int SelectChannel(System.Text.StringBuilder selectedChannel, int bufferSize);

        public static string getSelectedChannel()
        {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder(51);
            SelectChannel(buffer, 50);
            return Convert.ToString(buffer);
        }


    }
}
