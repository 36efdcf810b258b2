using Microsoft.VisualBasic;
using System;
using System.Windows.Forms;

namespace ExcelWrite
{
	public partial class dlgMain
	{
		/// <summary>
		/// Opens m_strFilePath in the Excel application, writes the comma separated values of
		/// m_strValues into the comma separated cells of m_strCoords on sheet m_strSheet (pairwise,
		/// in order), saves and quits. Errors go to m_intErrCode/m_strErrDesc and are shown only
		/// when the dialog is in use.
		/// </summary>
		private void WriteExcel()
		{
			dynamic book = null;
			try {
				m_ApExcel = new Excel.Application();
				dynamic excel = m_ApExcel;
				excel.DisplayAlerts = false;
				book = excel.Workbooks.Open(m_strFilePath);
				m_ApSheet = book.Worksheets(m_strSheet);

				string[] coords = Strings.Split(m_strCoords, ",");
				string[] values = Strings.Split(m_strValues, ",");
				if (coords.Length != values.Length) {
					throw new ArgumentException("Number of cells (" + coords.Length + ") and values (" + values.Length + ") differ.");
				}
				for (int i = 0; i < coords.Length; i++) {
					((dynamic)m_ApSheet).Range(Strings.Trim(coords[i])).Value = Strings.Trim(values[i]);
				}
				book.Save();
			} catch (Exception ex) {
				m_intErrCode = 1;
				m_strErrDesc = ex.Message;
				if (!m_blnFlgCmdLine) {
					MessageBox.Show(m_strErrDesc, "ExcelWrite", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			} finally {
				if (book != null) {
					book.Close();
				}
				if (m_ApExcel != null) {
					((dynamic)m_ApExcel).Quit();
				}
				m_ApSheet = null;
				m_ApExcel = null;
			}
		}
	}
}
