// Stand-in for Notepad (notepad.exe), the Windows text editor that the programs' Get Log File and View Log
// actions start with a log file ("notepad.exe <file>"). It shows the file's text read-only and edits
// nothing. Notepad takes the whole rest of its command line as the file name, so the arguments (split at
// spaces) are joined again. The programs name it bare: under Mono it is found in the current folder (the
// repository root's notepad.exe links to out/notepad.exe).
using System;
using System.IO;
using System.Windows.Forms;

namespace notepad
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            string file = string.Join(" ", args);
            // Under Mono a backslash of the command line escapes the next character: "<dir>\logs/a.log" arrives
            // as "<dir>logs/a.log". The separators are put back after the subfolders that exist.
            if (!File.Exists(file))
            {
                string path = file.StartsWith("/") ? "/" : ".";
                foreach (string s in file.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    path = File.Exists(Path.Combine(path, s)) || Directory.Exists(Path.Combine(path, s)) ? Path.Combine(path, s) : MonoArgs.Rejoin(path, s);
                file = path;
            }
            TextBox text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
            try
            {
                text.Text = File.ReadAllText(file);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Notepad");
                return 1;
            }
            Form form = new Form { Text = Path.GetFileName(file) + " - Notepad", Width = 800, Height = 600 };
            form.Controls.Add(text);
            form.Shown += (s, e) => text.Select(0, 0);
            Application.Run(form);
            return 0;
        }
    }
}
