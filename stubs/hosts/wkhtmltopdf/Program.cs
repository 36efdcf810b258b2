// Stand-in for wkhtmltopdf.exe, the HTML to PDF converter that SolutionBuilder's Report starts with
// "<solution>\ConfigReport.html" "<solution>\ConfigReport.pdf". It puts back the path separators and hands
// on to Debian's wkhtmltopdf (/usr/bin/wkhtmltopdf, package wkhtmltopdf), with --enable-local-file-access so
// that the report's CSS and layout images load. SolutionBuilder names it bare: under Mono it is found in the
// current folder (the repository root's wkhtmltopdf.exe links to out/wkhtmltopdf.exe).
using System.Diagnostics;

namespace wkhtmltopdf
{
    static class Program
    {
        static int Main(string[] args)
        {
            string line = "--enable-local-file-access";
            foreach (string a in args)
                line += " \"" + a.Replace('\\', '/') + "\"";
            using (Process p = Process.Start(new ProcessStartInfo("/usr/bin/wkhtmltopdf", line) { UseShellExecute = false }))
            {
                p.WaitForExit();
                return p.ExitCode;
            }
        }
    }
}
