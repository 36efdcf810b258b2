namespace ExcelWrite.My
{
	/// <summary>The VB "My" default form instances the converted Main uses.</summary>
	internal static class MyProject
	{
		internal static class Forms
		{
			private static ExcelWrite.dlgMain m_dlgMain;

			internal static ExcelWrite.dlgMain dlgMain {
				get {
					if (m_dlgMain == null || m_dlgMain.IsDisposed) {
						m_dlgMain = new ExcelWrite.dlgMain();
					}
					return m_dlgMain;
				}
			}
		}
	}
}
