/*
 * Opens help pages for the application's tools in the language of the current UI culture. Init
 * fills four static paths: two compiled-help files beside the executable, one relative page path,
 * and a help folder chosen from the executable's location. Each Show*Help method builds a file
 * path and hands it to Show. Where the help folder exists it is preferred, and otherwise the
 * compiled file is used. Show reports an empty or missing path in a message box, opens .chm files
 * in the help viewer and opens .htm/.html files through the shell. Init must run first, since
 * until then every path is empty.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace NordaTec.TcNgi.Components.Utility
{
public static class HelpFile
{
    public static void Init()
    {
        // A culture whose two-letter language code is "ja" gets the Japanese files, and every
        // other culture gets English.
        if(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ja")
        {
            SetupJPN();
        }
        else
        {
            SetupENG();
        }
    }

    public static void ShowIOCfgHelp()
    {
        string filePath = "";
        if(Directory.Exists(helpDir))
        {
            // IOコンフィギュレータヘルプファイル
            filePath = helpDir + @"\Content\Software\IOConfigurator.htm";
        }
        else
        {
            filePath = chmIOConfig;
        }
        Show(filePath);
    }

    public static void ShowMoniBusHelp()
    {
        string filePath = "";
        if(Directory.Exists(helpDir))
        {
            // モニタバス（CAN/LIN）ヘルプファイル
            filePath = helpDir + @"\Content\Software\MoniBus.htm";
        }
        else
        {
            filePath = chmMoniBus;
        }
        Show(filePath);
    }

    public static void ShowAutoComDefHelp()
    {
        // Unlike the pages above there is no compiled-help fallback, so without the help folder
        // the call returns silently and shows no message.
        if(!Directory.Exists(helpDir))
        {
            return;
        }
        // 自動通信定義エディタはインストーラでしかインストールされないはずなので
        // 存在確認しない
        string filePath = helpDir + @"\Content\Software\AutoComDefEditor.htm";
        Show(filePath);
    }

    public static void ShowUserDefCalcHelp()
    {
        // There is no Directory.Exists check here, so a missing help folder shows up only as the
        // not-found message from Show.
        Show(Path.Combine(helpDir, htmUserDefCalc));
    }

    public static void ShowIOHelp(string keyword)
    {
        Show(CreateIOPath(keyword));
    }

    /// <summary>
    /// Returns true whenever the keyword matches a known prefix. It does not check that the page
    /// file exists, so ShowIOHelp can still report the file as not found.
    /// </summary>
    public static bool ExistIOHelp(string keyword)
    {
        string filePath = CreateIOPath(keyword);
        return (filePath != "");
    }

    private static void Show(string filePath)
    {
        // An empty path means CreateIOPath found no match for the keyword or Init has not filled
        // the path yet.
        if(filePath == "")
        {
            MessageBox.Show(String.Format("Unknown help keyword."), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        if(!File.Exists(filePath))
        {
            MessageBox.Show(String.Format("Below file is not found.\r\n{0}", filePath), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        try
        {
            string strExtension = Path.GetExtension(filePath);
            // The extension comparison is case-sensitive. A file with any other extension passes
            // both checks and is silently not opened.
            if(strExtension == ".chm")
            {
                // A new Form that is never shown is passed only as the parent control the Help API
                // requires. No topic is selected, so the file opens at its default page.
                Help.ShowHelp(new Form(), filePath);    // no HelpTopic
            }
            else if((strExtension == ".htm")||(strExtension == ".html"))
            {
                // Opens the page with whatever program the shell associates with its extension.
                System.Diagnostics.Process.Start(filePath);
            }
        }
        catch(Exception ex)
        {
            MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private static void SetupJPN()
    {
        string startupPath = Application.StartupPath;
        chmIOConfig     = Path.Combine(startupPath, @"IOConfigurator_Help_J.chm");
        chmMoniBus      = Path.Combine(startupPath, @"MoniBus_Help_J.chm");
        htmUserDefCalc  = @"Content\Software\IOConfigurator\JP-HE-IOCfg_Main_User-Def Calculation.htm";
        // The markers are checked in this order and the first match wins. If the startup path
        // contains none of the four, helpDir keeps its previous value. The folder is built on the
        // root of the drive the program runs from.
        if(startupPath.Contains(@"ad5436"))
        {
            helpDir = Path.Combine(Path.GetPathRoot(startupPath), @"AND\Manual\AD-XPRTS\ADXHelp-J");
        }
        else if(startupPath.Contains(@"ad5445"))
        {
            helpDir = Path.Combine(Path.GetPathRoot(startupPath), @"AND\Manual\AD-XPRTS\ProcyonHelp-J");
        }
        else if(startupPath.Contains(@"vs2000"))
        {
            helpDir = Path.Combine(Path.GetPathRoot(startupPath), @"AND\Manual\AD-XPRTS\HELIOSHelp-J");
        }
        else if(startupPath.Contains(@"vs3000"))
        {
            helpDir = Path.Combine(Path.GetPathRoot(startupPath), @"AND\Manual\AD-XPRTS\VS3000Help-J");
        }
    }

    private static void SetupENG()
    {
        string startupPath  = Application.StartupPath;
        chmIOConfig         = Path.Combine(startupPath, @"IOConfigurator_Help_E.chm");
        chmMoniBus          = Path.Combine(startupPath, @"MoniBus_Help_E.chm");
        htmUserDefCalc      = @"Content\Software\IOConfigurator\EN-HE-IOCfg_Main_User-Def Calculation.htm";
        // Makes the same selection as SetupJPN, using the English file names and folders.
        if(startupPath.Contains(@"ad5436"))
        {
            helpDir = Path.Combine(Path.GetPathRoot(startupPath), @"AND\Manual\AD-XPRTS\ADXHelp-E");
        }
        else if(startupPath.Contains(@"ad5445"))
        {
            helpDir = Path.Combine(Path.GetPathRoot(startupPath), @"AND\Manual\AD-XPRTS\ProcyonHelp-E");
        }
        else if(startupPath.Contains(@"vs2000"))
        {
            helpDir = Path.Combine(Path.GetPathRoot(startupPath), @"AND\Manual\AD-XPRTS\HELIOSHelp-E");
        }
        else if(startupPath.Contains(@"vs3000"))
        {
            helpDir = Path.Combine(Path.GetPathRoot(startupPath), @"AND\Manual\AD-XPRTS\VS3000Help-E");
        }
    }

    /// <summary>
    /// Maps an I/O block keyword to its page in the help folder by prefix, testing the branches
    /// from top to bottom. For example, any keyword that begins with the -003 prefix, whatever
    /// follows it, selects the -003 page. A keyword with no matching prefix yields an empty string,
    /// which Show reports as an unknown keyword.
    /// </summary>
    private static string CreateIOPath(string keyword)
    {
        string path = "";

        //IOコンフィグのヘルプ
        if(keyword.StartsWith("VS2000-Cfg"))
        {
            path = helpDir + @"\Content\Software\AD-XPRTS HELIOS Blockset.htm";
        }
        // 入出力ブロックのヘルプ
        else if(keyword.StartsWith("VS2000-001"))
        {
            path = helpDir + @"\Content\Software\AD-XPRTS HELIOS Blockset\VS2000-001 Blockset.htm";
        }
        else if(keyword.StartsWith("VS2000-002"))
        {
            path = helpDir + @"\Content\Software\AD-XPRTS HELIOS Blockset\VS2000-002 Blockset.htm";
        }
        else if(keyword.StartsWith("VS2000-003"))
        {
            path = helpDir + @"\Content\Software\AD-XPRTS HELIOS Blockset\VS2000-003 Blockset.htm";
        }
        else if(keyword.StartsWith("VS2000-004"))
        {
            path = helpDir + @"\Content\Software\AD-XPRTS HELIOS Blockset\VS2000-004 Blockset.htm";
        }
        else if(keyword.StartsWith("VS2000-005"))
        {
            path = helpDir + @"\Content\Software\AD-XPRTS HELIOS Blockset\VS2000-005 Blockset.htm";
        }
        else if(keyword.StartsWith("VS2000-006"))
        {
            path = helpDir + @"\Content\Software\AD-XPRTS HELIOS Blockset\VS2000-006 Blockset.htm";
        }
        else if(keyword.StartsWith("VS2000-007"))
        {
            path = helpDir + @"\Content\Software\AD-XPRTS HELIOS Blockset\VS2000-007 Blockset.htm";
        }
        else if(keyword.StartsWith("VS2000-008"))
        {
            path = helpDir + @"\Content\Software\AD-XPRTS HELIOS Blockset\VS2000-008 Blockset.htm";
        }
        else if(keyword.StartsWith("VS2000-011"))
        {
            path = helpDir + @"\Content\Software\AD-XPRTS HELIOS Blockset\VS2000-011 Blockset.htm";
        }
        else if(keyword.StartsWith("VS2000-014"))
        {
            path = helpDir + @"\Content\Software\AD-XPRTS HELIOS Blockset\VS2000-014 Blockset.htm";
        }
        // VS2000-009 AD-5217、
        // VS2000-013 IRIGタイムコードはヘルプがない

        return path;
    }

    /// <summary>
    /// Filled by SetupJPN or SetupENG. chmIOConfig and chmMoniBus are absolute paths, and
    /// htmUserDefCalc is relative to helpDir.
    /// </summary>
    private static string chmIOConfig   = "";
    private static string chmMoniBus    = "";
    private static string htmUserDefCalc= "";
    private static string helpDir       = "";
}
}
