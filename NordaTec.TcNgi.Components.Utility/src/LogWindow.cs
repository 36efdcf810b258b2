/*
 * Appends time-stamped lines to the ListBox registered through Init. While any form is open,
 * writes are marshalled onto that control's UI thread; otherwise they are written directly.
 */
using System;
using System.Windows.Forms;

namespace NordaTec.TcNgi.Components.Utility
{
public static class LogWindow
{
    static private ListBox listLog = null;
    static private readonly int C_MAX_LOG_ONES = 100;

    public static void Init(ListBox listBox)
    {
        listLog = listBox;
    }

    public static void Write(string text)
    {
        if(string.IsNullOrEmpty(text))
        {
            return;
        }

        if(Application.OpenForms.Count > 0)
        {
            // If Init has not been called, the null-conditional skips the write entirely. Invoke
            // blocks until the UI thread has added the line.
            listLog?.Invoke(new WriteLogDelegate(WriteEx), text);
        }
        else
        {
            WriteEx(text);
        }
    }

    // 複数行をスペースとともに記録
    public static void WriteMultiLine(string text, string header)
    {
        if(text == "")
        {
            return;
        }

        // Empty entries from the split, such as the one after a trailing newline, are skipped and
        // not counted. Only the first C_MAX_LOG_ONES lines are written, followed by a single "and
        // more..." line, but the count covers every non-empty line. For example, 150 lines give
        // 100 entries, the marker and "Error count: 150".
        string[] text_ary = text.Split('\n');

        int num = 0;
        foreach(string str_line in text_ary)
        {
            if(str_line == "")
            {
                continue;   // 最終行の改行のみ対処
            }

            string strOut = header + str_line;
            if(num == C_MAX_LOG_ONES)
            {
                Write("and more...");
            }
            else if(num < C_MAX_LOG_ONES)
            {
                Write(strOut);
            }

            num++;
        }

        if(num > 0)
        {
            Write(string.Format("Error count: {0}", num));
        }
    }

    delegate void WriteLogDelegate(string text);  

    static private void WriteEx(string text)
    {
        if(string.IsNullOrEmpty(text))
        {
            return;
        }

        if(listLog != null)
        {
            string strOut = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss ")+ text;

            listLog.Items.Add(strOut);

            // 追加したログが見えるように一番下にスクロールする
            listLog.TopIndex = listLog.Items.Count - 1;
        }
    }
}
}
