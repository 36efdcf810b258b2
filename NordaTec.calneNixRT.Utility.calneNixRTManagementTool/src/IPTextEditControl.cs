/*
 * Hosts the native Windows IP address control, window class SysIPAddress32, as a child window
 * inside a WinForms UserControl and exposes its address as a dotted string through Text,
 * SetIPAddress and GetIPAddress. The native window is created once this control has a handle, kept
 * sized to it in OnResize, forgotten when the handle is destroyed and rebuilt on the next
 * creation. Addresses cross to the native side as one 32-bit value with the first octet in the
 * high byte.
 */
using System;

namespace NordaTec.calneNixRT.Utility.calneNixRTManagementTool
{
    public class IPTextEditControl : System.Windows.Forms.UserControl
    {
        #region Win32 API for IP Address Control

        // Control Styles
        private const int WS_CHILD = 0x40000000;
        /// <summary>
        /// These styles are OR-ed together at creation, so the native window is a visible child
        /// clipped to this control.
        /// </summary>
        private const int WS_VISIBLE = 0x10000000;

        // Native Control Handler
        private IntPtr _hWndIPAddress;

        // IP Address Control Messages
        private const int IPM_SETADDRESS = 0x0465;
        /// <summary>
        /// IPM_SETADDRESS takes the packed address in lParam, while IPM_GETADDRESS writes it into
        /// memory that lParam points to, which is why GetIPAddress allocates a buffer.
        /// </summary>
        private const int IPM_GETADDRESS = 0x0466;

        // Win32 API Functions
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr CreateWindowEx(int dwExStyle, string lpClassName, string lpWindowName,
            int dwStyle, int x, int y, int nWidth, int nHeight, IntPtr hWndParent,
            IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool DestroyWindow(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, bool bRepaint);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        #endregion

        #region Constructor and Lifecycle Management

        public IPTextEditControl()
        {
            this.BackColor = System.Drawing.SystemColors.Window;

            // Create the native IP Address Control
            CreateNativeIPAddressControl();
        }

        private void CreateNativeIPAddressControl()
        {
            // Reading Handle forces this control's window to exist. When called from the
            // constructor, that read raises OnHandleCreated, which finds the field zero and
            // re-enters this method to create the child; the outer call then finds the field set
            // and does nothing more.
            IntPtr parent = this.Handle;
            if (_hWndIPAddress == IntPtr.Zero)
            {
                // Create the IP Address Control as a child of this control
                _hWndIPAddress = CreateWindowEx(
                    0,
                    "SysIPAddress32",
                    "",
                    WS_CHILD | WS_VISIBLE,
                    0, 0,
                    this.Width, this.Height,
                    parent,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    IntPtr.Zero
                );

                // A zero handle means CreateWindowEx failed, and the exception propagates to the
                // constructor or OnHandleCreated, whichever called this method.
                if (_hWndIPAddress == IntPtr.Zero)
                {
                    throw new InvalidOperationException("Failed to create IP Address control.");
                }
            }
        }

        /// <summary>
        /// If the UserControl's handle is recreated, the native child, destroyed with the old
        /// handle, is created again under the new handle so it stays visible.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Set the IP Address control as a child of this UserControl
            if (_hWndIPAddress != IntPtr.Zero)
            {
                SetParent(_hWndIPAddress, this.Handle);
            }
            else
            {
                CreateNativeIPAddressControl();
            }
        }

        /// <summary>
        /// Clearing the field here sends the next OnHandleCreated to the create branch rather than
        /// to SetParent on a handle that no longer names a window.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);

            // The native child window is destroyed together with this window
            _hWndIPAddress = IntPtr.Zero;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Resize the IP Address control to fit this UserControl
            if (_hWndIPAddress != IntPtr.Zero)
            {
                // The child fills the whole control from its top-left corner and is repainted;
                // resizes that happen before the child exists are skipped.
                MoveWindow(_hWndIPAddress, 0, 0, this.Width, this.Height, true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Clean up the native control
            if (_hWndIPAddress != IntPtr.Zero)
            {
                // The native window is destroyed and the field cleared before base.Dispose tears
                // down this control's own handle.
                DestroyWindow(_hWndIPAddress);
                _hWndIPAddress = IntPtr.Zero;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region IP Address Manipulation

        public override string Text
        {
            get { return GetIPAddress(); }
            set { SetIPAddress(value); }
        }

        public void SetIPAddress(string ipAddress)
        {
            if (string.IsNullOrWhiteSpace(ipAddress))
                throw new ArgumentException("IP address cannot be null or empty.", nameof(ipAddress));

            // Validate IP address format
            string[] parts = ipAddress.Split('.');
            if (parts.Length != 4 || !ValidateIPAddressOctets(parts))
                throw new ArgumentException("Invalid IP address format.", nameof(ipAddress));

            // Convert IP address to DWORD
            byte b1 = byte.Parse(parts[0]);
            byte b2 = byte.Parse(parts[1]);
            byte b3 = byte.Parse(parts[2]);
            byte b4 = byte.Parse(parts[3]);

            // Set IP address in the native control
            if (_hWndIPAddress != IntPtr.Zero)
            {
                int ipValue = (b1 << 24) | (b2 << 16) | (b3 << 8) | b4;
                SendMessage(_hWndIPAddress, IPM_SETADDRESS, IntPtr.Zero, (IntPtr)ipValue);
            }
            else
            {
                throw new InvalidOperationException("Control handle is invalid.");
            }
        }

        private static bool ValidateIPAddressOctets(string[] octets)
        {
            foreach (string octet in octets)
            {
                if (!byte.TryParse(octet, out _))
                    return false;
            }
            return true;
        }

        public string GetIPAddress()
        {
            if (_hWndIPAddress != IntPtr.Zero)
            {
                // Allocate memory for reading the IP address
                IntPtr ipValuePtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(int));
                try
                {
                    // The control writes the packed address into the four-byte buffer, and the
                    // finally block frees that buffer even if reading throws.
                    SendMessage(_hWndIPAddress, IPM_GETADDRESS, IntPtr.Zero, ipValuePtr);

                    // Read and decode the IP address
                    int ipValue = System.Runtime.InteropServices.Marshal.ReadInt32(ipValuePtr);
                    // Decoding mirrors SetIPAddress: the high byte is the first octet, so
                    // 0xC0A8010A reads back as 192.168.1.10.
                    byte b1 = (byte)((ipValue >> 24) & 0xFF);
                    byte b2 = (byte)((ipValue >> 16) & 0xFF);
                    byte b3 = (byte)((ipValue >> 8) & 0xFF);
                    byte b4 = (byte)(ipValue & 0xFF);

                    return $"{b1}.{b2}.{b3}.{b4}";
                }
                finally
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(ipValuePtr);
                }
            }

            return "0.0.0.0";
        }
        #endregion

        #region Designer Support

        private void InitializeComponent()
        {
        }
        #endregion
    }
}
