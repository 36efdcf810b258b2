/*
 * Declares the collection of lookup tables, built on the "Maps" folder and the "*.2dt" pattern.
 * CreateNew sizes each new table from the column and row counts carried by the nested
 * AddRemoveItemModule passed as the Clone argument.
 */
namespace SolutionData
{
	#region [ AddRemoveItemModule ]

	public class LookupTableCollection : SolutionFileCollection<LookupTable>
	{
		public class AddRemoveItemModule : SolutionData.AddRemoveItemModule
		{
			public int NumCols;
			public int NumRows;
		}

		#region [ LookupTableCollection ]

		public LookupTableCollection()
			: base("Maps", "*.2dt", "NewMap", false, true, false, false, false, -1, false, int.MaxValue)
		{
		}

		#endregion

		#region [ CreateNew ]

		public override object CreateNew(string SubDir, object Clone)
		{
			var ret = base.CreateNew(SubDir, Clone) as LookupTable;
			if (ret != null)
			{
				var param = Clone as AddRemoveItemModule;
				if (param != null)
				{
					// While InCreateNew is true, Load skips reading files and starts with empty
					// rows. Columns are set before rows so that rows added by NumRows are padded
					// to the full width.
					ret.InCreateNew = true;
					ret.NumCols = param.NumCols;
					ret.NumRows = param.NumRows;
					ret.InCreateNew = false;
				}
			}
			return ret;
		}

		#endregion

	}

	#endregion

}
