/*
 * Watches the current process's GDI and USER object counts against their per-process quotas and
 * warns when they get near the limit. Quotas come from the registry and thresholds from an INI
 * file. Each is read on first use and cached in a static field, where -1 means not yet read.
 * CheckStatus takes the worse of the two statuses and shows a message box, and optionally writes a
 * log entry, only when that status is worse than at the previous call.
 */
using DevExpress.XtraEditors;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Console.Shared
{
  public static class GUIResourceMonitor
  {
    public enum ObjectType
    {
      GDI = 0,
      User
    }

    public enum Status
    {
      OK,
      Warning,
      Error
    }

    /// <summary>
    /// -1 marks a value not yet loaded, and the properties below fill these in on first use.
    /// </summary>
    private static int _UserObjectCountMax = -1;
    private static int _GDIObjectCountMax = -1;
    private static int _ObjectsLeftError = -1;
    private static int _ObjectsLeftWarning = -1;
    private static Status _statusLast = Status.OK;

    [DllImport("User32")]
    private extern static int GetGuiResources(IntPtr hProcess, Int32 uiFlags);

    public static int QueryObjectCount(ObjectType type)
    {
      IntPtr hWnd = Process.GetCurrentProcess().Handle;
      // The enum values go straight through as GetGuiResources flags: 0 counts GDI objects and 1
      // counts USER objects.
      return GetGuiResources(hWnd, (int)type);
    }

    static bool ReadWindowsSetting(string sKeyName, ref int iValue)
    {
      RegistryKey key = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Default);
      if (key == null)
        return false;

      RegistryKey subKey = key.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows");
      if (subKey == null)
        return false;  // Key not found.

      // A missing value yields the default 9999. A value that is not stored as a DWORD fails the
      // cast and returns false, which leaves iValue as the caller set it.
      object o = subKey.GetValue(sKeyName, 9999);
      if (null == o)
        return false;
      subKey.Close();
      key.Close();

      try
      {
        iValue = (int)o;
      }
      catch (InvalidCastException)
      {
        return false;
      }

      return true;
    }

    public static int UserObjectCountMax
    {
      get
      {
        if (-1 == _UserObjectCountMax)
        {
          _UserObjectCountMax = 9999;
          // 9999 is set first so it remains the quota if the registry read fails.
          ReadWindowsSetting("USERProcessHandleQuota", ref _UserObjectCountMax);
        }
        return _UserObjectCountMax;
      }
    }

    public static int GDIObjectCountMax
    {
      get
      {
        if (-1 == _GDIObjectCountMax)
        {
          _GDIObjectCountMax = 9999;
          ReadWindowsSetting("GDIProcessHandleQuota", ref _GDIObjectCountMax);
        }
        return _GDIObjectCountMax;
      }
    }

    public static int ObjectsLeftError
    {
      get
      {
        if (-1 == _ObjectsLeftError)
          _ObjectsLeftError = INI.ReadLong("GUIResMon_ObjectsLeftError", 1000, @"\powertek.app\config.ini");
        return _ObjectsLeftError;
      }
    }

    public static int ObjectsLeftWarning
    {
      get
      {
        if (-1 == _ObjectsLeftWarning)
          _ObjectsLeftWarning = INI.ReadLong("GUIResMon_ObjectsLeftWarning", 2000, @"\powertek.app\config.ini");
        return _ObjectsLeftWarning;
      }
    }

    private static Status CheckObjects(ObjectType type, out int nObjects)
    {
      nObjects = 0;
      int nObjectsMax = 0;
      switch (type)
      {
        case ObjectType.GDI:
          nObjects = QueryObjectCount(type);
          nObjectsMax = GDIObjectCountMax;
          break;

        case ObjectType.User:
          nObjects = QueryObjectCount(type);
          nObjectsMax = UserObjectCountMax;
          break;

        default:
          break;
      }
      return CheckObjectCount(nObjects, nObjectsMax);
    }

    private static Status CheckObjectCount(int nObjects, int nObjectsMax)
    {
      // With a quota of 10000 and the defaults of 1000 and 2000, a count of 9001 or more is Error,
      // and a count from 8001 to 9000 is Warning.
      if (nObjects > nObjectsMax - ObjectsLeftError)
        return Status.Error;

      if (nObjects > nObjectsMax - ObjectsLeftWarning)
        return Status.Warning;

      return Status.OK;
    }

    public static void CheckStatus(IWin32Window owner, MsgLog log = null)
    {
      int nGDIObjects;
      int nUserObjects;
      Status statusGDI = CheckObjects(ObjectType.GDI, out nGDIObjects);
      Status statusUser = CheckObjects(ObjectType.User, out nUserObjects);

      int nStatus = Math.Max((int)statusGDI, (int)statusUser);
      // The Status values are ordered OK < Warning < Error, so the larger integer is the worse
      // status.
      Status statusCurrent = (Status)Status.ToObject(typeof(Status), nStatus);
      MessageBoxIcon icon = MessageBoxIcon.None;
      MsgLog.eMsgType logType = MsgLog.eMsgType.MSGLOG_TYPE_INFORMATIONAL;
      string sMessage = null;
      // Only a rise in status leads to a message. Repeated calls at the same level stay silent,
      // and dropping back to OK re-arms the message for the next rise.
      if (_statusLast < statusCurrent)
      {
        switch (statusCurrent)
        {
          case Status.Warning:
            sMessage = Resources.AppWarningResources;
            logType = MsgLog.eMsgType.MSGLOG_TYPE_WARNING;
            icon = MessageBoxIcon.Warning;
            break;

          case Status.Error:
            sMessage = Resources.AppErrorResources;
            icon = MessageBoxIcon.Error;
            logType = MsgLog.eMsgType.MSGLOG_TYPE_ERROR;
            break;
        } // switch
      } // if

      _statusLast = statusCurrent;
      if (!string.IsNullOrEmpty(sMessage))
      {
        // Write the log
        if (log != null)
        {
          log.Write(sMessage, MsgLog.eMode.MSGLOGGER_MODE_RELEASE, logType);
        } // if

        // Show the message
        XtraMessageBox.Show(owner, sMessage, AppInfo.Name, MessageBoxButtons.OK, icon);
      } // if
    } // CheckStatus
  } // GUIResourceMonitor
}
