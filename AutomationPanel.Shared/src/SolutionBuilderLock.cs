/*
 * Coordinates with a separate SolutionBuilder.exe editor. A solution directory counts as open
 * elsewhere when a named event built from its path already exists, and IsOpen checks this and can
 * tell the user. EditFile brings the running editor forward when it already has the same file and
 * otherwise starts a new one. Starts, exits and save-as notices are sent as mailslot messages. The
 * licence properties turn the security key's limit code into yes or no answers.
 */
using System;
using System.Threading;
using DevExpress.XtraEditors;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace Console.Shared
{
  public static class SolutionBuilderLock
  {
    public const string NOTIFYSAVEAS = "$SBNOTIFYSAVEAS";
    public const string NOTIFYEXIT = "$SBNOTIFYEXIT";
    public const string NOTIFYSTART = "$SBNOTIFYSTART";
    static bool _prompting = false;
    static Process _procSolutionBuilder = null;
    static string _FilePath = String.Empty;
    #region Methods
    private static String GetLockName(string SolutionDir)
    {
      // Trailing separators are trimmed, so "C:\Sol\" and "C:\Sol" both map to C__Sol.
      // Backslashes, forward slashes and the colon all become underscores.
      SolutionDir = SolutionDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
      return SolutionDir.Replace(Path.DirectorySeparatorChar, '_').
        Replace(Path.AltDirectorySeparatorChar, '_').
        Replace(':', '_');
    } // GetLockName

    public static EventWaitHandle Open(string SolutionDir, out string DirLockName)
    {
      EventWaitHandle EventWaitHandle = null;
      DirLockName = GetLockName(SolutionDir);
      try
      {
        // This only opens an existing event, so it never creates the lock. Any failure counts as
        // not open and returns null.
        EventWaitHandle = EventWaitHandle.OpenExisting(DirLockName);
      }
      catch { } // an exception is used instead of return value to cope with existing object in another security context.
      return EventWaitHandle;
    }

    public static bool IsOpen(string SolutionDir = null, bool bPrompt = true)
    {
      // While this method's message box is showing, re-entrant calls report open without prompting
      // again.
      if (_prompting)
        return true;

      if (string.IsNullOrEmpty(SolutionDir))
      {
        SolutionDir = INI.Read(null, "$SUPPORTDIR", "");
        SolutionDir = SolutionDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
      }

      string DirLockName;
      EventWaitHandle EventWaitHandle = Open(SolutionDir, out DirLockName);
      bool ret = (EventWaitHandle != null);

      if (EventWaitHandle != null)
      {
        if (bPrompt)
        {
          string dir = Path.GetFileName(SolutionDir);
          string Message = string.Format(Resources.ERR_SOLUTION_ALREADYOPEN, dir);
          _prompting = true;
          DevExpress.XtraEditors.XtraMessageBox.Show(Message, AppInfo.Name);
          _prompting = false;
        } // if
        // The handle is only a probe, so it is disposed whether or not the user was prompted.
        EventWaitHandle.Dispose();
      }
      return ret;
    }

    public static void NotifySaveAs(string sFilePath)
    {
      Mailbox.Send(AppInfo.Name, @"\\.\mailslot\softpanel", NOTIFYSAVEAS + ";" + sFilePath);
    }

    public static string FilePath { get { return _FilePath; } set { _FilePath = value; } }

    public static void EditFile(System.Windows.Forms.Form frmSync, string FilePath)
    {
      // The running editor is reused only when the process is alive and the path matches, ignoring
      // case. Otherwise IsOpen may refuse, or a new editor is started.
      if (null != _procSolutionBuilder && !_procSolutionBuilder.HasExited && FilePath.Equals(_FilePath, StringComparison.OrdinalIgnoreCase))
      {
        _procSolutionBuilder.MainWindowHandle.ShowWindowTop();
        return;
      }

      if (IsOpen())
        return;
      string arg = string.Format("\"{0}\"", FilePath);

      _procSolutionBuilder = new Process();
      _procSolutionBuilder.EnableRaisingEvents = true;
      // SynchronizingObject makes Exited run on frmSync's thread, so the static fields are reset
      // there.
      _procSolutionBuilder.SynchronizingObject = frmSync;
      _procSolutionBuilder.Exited += _procSolutionBuilder_Exited;
      _procSolutionBuilder.StartInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SolutionBuilder.exe"), arg);
      if (_procSolutionBuilder.Start())
      {
        // The path is recorded only after a successful start, so an exit message goes out only for
        // a file whose start was announced.
        _FilePath = FilePath;        
        Mailbox.Send(AppInfo.Name, @"\\.\mailslot\softpanel", NOTIFYSTART + ";" + _FilePath);
      }
    }

    private static void _procSolutionBuilder_Exited(object sender, EventArgs e)
    {
      _procSolutionBuilder.Exited -= _procSolutionBuilder_Exited;
      _procSolutionBuilder.Dispose();
      _procSolutionBuilder = null;
      if (!string.IsNullOrEmpty(_FilePath))
      {
        string FilePath = _FilePath;
        // The path is copied and cleared before the exit message, which leaves FilePath empty once
        // no editor is running.
        _FilePath = string.Empty;
        Mailbox.Send(AppInfo.Name, @"\\.\mailslot\softpanel", NOTIFYEXIT + ";" + FilePath);
      }
    }

    public static bool Licensed
    {
      get
      {
        int nSecurityKeyCode = 0;
        int nSecurityLimit = 0;

        if (!SecurityKey.calneNixLicensed(true, ref nSecurityKeyCode, ref nSecurityLimit))
          return false;
        // Even with a valid key, these limit codes and 4156 deny the licence.
        switch (nSecurityLimit)
        {
          case 4122:
          case 4140:
          case 4155:
              return false;
        }
        return nSecurityLimit != 4156;
      }
    }

    static bool? _AllowDevelopmentFeatures;

    /// <summary>Development features (editing the solution's system files) need the full licence; asked once, again after ResetDevelopmentFeaturesCache.</summary>
    public static bool AllowDevelopmentFeatures
    {
      get
      {
        if (_AllowDevelopmentFeatures == null)
        {
          int nSecurityKeyCode = 0;
          int nSecurityLimit = 0;
          // Unlike Licensed, this passes false as the first argument to calneNixLicensed, and it
          // rejects the same four limit codes.
          _AllowDevelopmentFeatures = SecurityKey.calneNixLicensed(false, ref nSecurityKeyCode, ref nSecurityLimit)
            && nSecurityLimit != 4122 && nSecurityLimit != 4140 && nSecurityLimit != 4155 && nSecurityLimit != 4156;
        }
        return _AllowDevelopmentFeatures.Value;
      }
    }

    public static void ResetDevelopmentFeaturesCache()
    {
      _AllowDevelopmentFeatures = null;
    }
    #endregion
  }
}
