// Stand-in for the Excel application object model (the members ExcelWrite's late-bound calls use:
// Application.Workbooks.Open, Workbook.Worksheets(name), Worksheet.Range(cell).Value, Workbook.Save/Close,
// Application.Quit). The cells are really read and written in the .xlsx file through ClosedXML.
using System;
using ClosedXML.Excel;

namespace Excel
{
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks();
        }

        public Workbooks Workbooks { get; private set; }
        /// <summary>
        /// Only stored in this stub and read by nothing, while in Excel it turns off the prompts
        /// Excel shows.
        /// </summary>
        public bool DisplayAlerts { get; set; }

        public void Quit()
        {
            Workbooks.Close();
        }
    }

    public class Workbooks
    {
        private readonly System.Collections.Generic.List<Workbook> m_books = new System.Collections.Generic.List<Workbook>();

        public Workbook Open(string Filename)
        {
            Workbook book = new Workbook(Filename);
            m_books.Add(book);
            return book;
        }

        public void Close()
        {
            foreach (Workbook book in m_books)
                book.Close();
            m_books.Clear();
        }
    }

    public class Workbook
    {
        private XLWorkbook m_book;
        private readonly string m_path;

        internal Workbook(string path)
        {
            m_path = path;
            m_book = new XLWorkbook(path);
        }

        /// <summary>Worksheets(name): the sheet of that name; a missing sheet throws as in Excel.</summary>
        public Worksheet Worksheets(string name)
        {
            IXLWorksheet sheet;
            if (!m_book.TryGetWorksheet(name, out sheet))
                throw new System.Runtime.InteropServices.COMException("Subscript out of range: " + name);
            return new Worksheet(sheet);
        }

        public void Save()
        {
            m_book.SaveAs(m_path);
        }

        public void Close(bool SaveChanges = false)
        {
            if (m_book == null)
                return;
            if (SaveChanges)
                Save();
            m_book.Dispose();
            m_book = null;
        }
    }

    public class Worksheet
    {
        private readonly IXLWorksheet m_sheet;

        internal Worksheet(IXLWorksheet sheet)
        {
            m_sheet = sheet;
        }

        public Range Range(string cell)
        {
            return new Range(m_sheet.Range(cell));
        }
    }

    public class Range
    {
        private readonly IXLRange m_range;

        internal Range(IXLRange range)
        {
            m_range = range;
        }

        /// <summary>Numbers are stored as numbers, everything else as text, as Excel does on entry.</summary>
        public object Value
        {
            // Always a string and read from the range's first cell only, while Excel gives a
            // double for a number and a two-dimensional array for a range of several cells.
            get { return m_range.FirstCell().Value.ToString(); }
            set
            {
                double d;
                string s = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                if (double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                    m_range.Value = d;
                else
                    m_range.Value = s;
            }
        }
    }
}
