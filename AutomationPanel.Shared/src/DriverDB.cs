using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Console.Shared
{
    /// <summary>
    /// Owns a native handle that is freed only by Delete; no other method here frees it, and calls
    /// after Delete pass a zero handle.
    /// </summary>
    public class DriverDB
    {
        IntPtr _Handle = IntPtr.Zero;
        //
        // constructor
        //
        public DriverDB()
        {
            _Handle = ConsoleNativeUtil.DriverDB_Create();
        }
        //
        // deletes the object
        //
        public void Delete()
        {
            ConsoleNativeUtil.DriverDB_Delete(_Handle);
            _Handle = IntPtr.Zero;
        }
        //
        // loads hardware db
        //
        public void Load()
        {
            ConsoleNativeUtil.DriverDB_Load(_Handle);
        }
        //
        // gets the list of device ids
        //
        public List<string> GetDriverDeviceIDs()
        {
            StringBuilder Names = new StringBuilder(1024);
            // A positive return is the length needed; the buffer is grown to that plus one for the
            // terminator and the call is repeated once.
            int ErrCode = ConsoleNativeUtil.DriverDB_GetDriverDeviceIDs(_Handle, Names, Names.Capacity);
            if (ErrCode > 0)
            {
                Names.Capacity = ErrCode + 1;
                ErrCode = ConsoleNativeUtil.DriverDB_GetDriverDeviceIDs(_Handle, Names, Names.Capacity);
            }
            List<string> list = new List<string>();
            // Any nonzero code after the retry gives an empty list rather than an exception.
            if (ErrCode == 0)
            {
                // IDs come back as one tab-separated string.
                list.AddRange(Names.ToString().Split((char)9));
            }
            return list;
        }
        //
        // shows edit HW DevID dialog
        //
        public int ShowAdvanced(string Name)
        {
            return ConsoleNativeUtil.DriverDB_ShowAdvanced(_Handle, Name);
        }
        //
        // updates loaded file to it's current state
        //
        public void UpdateDBFile(string Name)
        {
            ConsoleNativeUtil.DriverDB_UpdateDBFile(_Handle, Name);
        }
        //
        // deletes the selected hardware and removes its driver
        //
        public void DeleteHardware(string SupportDir, string DrvName, string Title)
        {
            // A zero handle is passed when no form is open, so dialogs then have no owner window.
            IntPtr hWnd = IntPtr.Zero;
            //
            // Get parent window to use for any dialogs
            // 
            if (Application.OpenForms.Count > 0)
            {
                // The first open form is used as the owner, which need not be the active one.
                hWnd = Application.OpenForms[0].Handle;
            }
            ConsoleNativeUtil.DriverDB_DeleteHardware(_Handle, SupportDir, DrvName, hWnd, Title);
        }
        //
        // updates the db with the current ResourceDB module
        //
        public void AddUpdateDevice(string SupportDir, string DrvName, string ModuleID, bool NewDevice)
        {
            ConsoleNativeUtil.DriverDB_AddUpdateDevice(_Handle, SupportDir, DrvName, ModuleID, NewDevice);
        }
    }
}
