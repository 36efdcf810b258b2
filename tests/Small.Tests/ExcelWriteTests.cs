/*
 * Drives the spreadsheet writing program through its command line and through its dialog. Each
 * test creates a fresh workbook with an empty "Data" sheet and afterwards reads cells back with
 * ClosedXML. Private dialog members are reached by reflection, and in the bad-input cases the
 * fields are set directly before WriteExcel is called.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

namespace Small.Tests
{
    public class ExcelWriteTests
    {
        private static string NewBook()
        {
            string path = Path.Combine(H.TempDir(), "book.xlsx");
            using (XLWorkbook wb = new XLWorkbook()) { wb.AddWorksheet("Data"); wb.SaveAs(path); }
            return path;
        }

        private static string Cell(string path, string cell)
        {
            // Returns the cell's value as a string; an empty cell gives "".
            using (XLWorkbook wb = new XLWorkbook(path)) return wb.Worksheet("Data").Cell(cell).Value.ToString();
        }

        [Fact]
        public void CommandLineWritesCells()
        {
            string book = NewBook();
            // Cells and values are comma lists paired by position: A1 gets 3.5 and B2 gets abc.
            H.Run("ExcelWrite.exe", "-f " + book + " -s Data -c A1,B2 3.5,abc");
            Assert.Equal("3.5", Cell(book, "A1"));
            Assert.Equal("abc", Cell(book, "B2"));
        }

        [Fact]
        public void CommandLineWithTheSwitchesInAnotherOrderDoesNotThrow()
        {
            string book = NewBook();
            // Only checks that no exception text is printed when -s comes before -f. The written
            // cell is not checked.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(H.Out, "ExcelWrite.exe") + "\" -s Data -f " + book + " -c A1 1");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi)) {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.DoesNotContain("Exception", output);
            }
        }

        [Fact]
        public void DialogApplyWritesCells()
        {
            string book = NewBook();
            using (ExcelWrite.dlgMain dlg = new ExcelWrite.dlgMain()) {
                ((TextBox)H.Get(dlg, "txtFilePath")).Text = book;
                ((TextBox)H.Get(dlg, "txtSheet")).Text = "Data";
                ((TextBox)H.Get(dlg, "txtCoord")).Text = "C3";
                ((TextBox)H.Get(dlg, "txtValue")).Text = "42";
                // Calls the private click handler directly, with the text boxes already filled in.
                H.Call(dlg, "btnApply_Click", null, System.EventArgs.Empty);
            }
            Assert.Equal("42", Cell(book, "C3"));
        }

        [Theory]
        [InlineData("NoSuchSheet", "A1", "1")]
        [InlineData("Data", "A1,A2", "1")]
        public void BadInputSetsErrorAndLeavesFile(string sheet, string cells, string values)
        {
            string book = NewBook();
            using (ExcelWrite.dlgMain dlg = new ExcelWrite.dlgMain()) {
                // Setting these fields directly takes the place of command-line parsing.
                H.Set(dlg, "m_blnFlgCmdLine", true);
                H.Set(dlg, "m_strFilePath", book);
                H.Set(dlg, "m_strSheet", sheet);
                H.Set(dlg, "m_strCoords", cells);
                H.Set(dlg, "m_strValues", values);
                H.Call(dlg, "WriteExcel");
                // The error code is stored as a decimal, and 1 is expected both for a missing
                // sheet and for two cells given with one value.
                Assert.Equal(1m, (decimal)H.Get(dlg, "m_intErrCode"));
            }
            // A1 stays empty, which shows the failed call changed nothing in the file.
            Assert.Equal("", Cell(book, "A1"));
        }
    }
}
