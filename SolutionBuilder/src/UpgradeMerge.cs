using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Console.Shared;
using SolutionData;

namespace SolutionBuilder
{
	/// <summary>
	/// Upgrade of the open solution: a three-way merge of the zip the solution was made from
	/// (Base.zip in the solution), the solution itself (mine) and the new solution zip (theirs).
	/// After the files, the modules listed in ModulesUpgrade are upgraded. When all went well,
	/// the new zip becomes the solution's base, so the same upgrade is not offered again.
	/// </summary>
	public class UpgradeMerge : ThreeWayMerge
	{
		/// <summary>
		/// Modules of mine to be replaced by their new version (filled by a subclass).
		/// </summary>
		protected List<string> ModulesUpgrade = new List<string>();

		public UpgradeMerge()
		{
			StringBuilder sb = new StringBuilder(1024);
			Solution.GetNewSolutionZip(sb, sb.Capacity);
			_Base.Source = Path.Combine(Solution.Dir, "Base.zip");
			_Mine.Source = Solution.Dir;
			_Theirs.Source = sb.ToString();
		}

		/// <summary>
		/// The modules to be upgraded, for the upgrade dialog.
		/// </summary>
		public IList<string> Modules
		{
			get { return ModulesUpgrade.AsReadOnly(); }
		}

		public virtual bool UpgradeModules()
		{
			return true;
		}

		public override bool Upgrade()
		{
			bool Success = base.Upgrade();
			if (!UpgradeModules())
				Success = false;
			if (Success)
				Success = SaveSolutionBase();
			return Success;
		}

		/// <summary>
		/// The new zip replaces Base.zip and its hash is recorded under SolutionBase (the part
		/// before the comma is kept).
		/// </summary>
		private bool SaveSolutionBase()
		{
			string BasePath = _Base.Source;
			try
			{
				string Hash = "";
				if (!FileHelper.GetHash<System.Security.Cryptography.MD5>(_Theirs.Source, ref Hash))
					throw new IOException();
				System.IO.File.Copy(_Theirs.Source, BasePath, true);
				string[] split = INI.Read("SolutionBase", "", "").Split(',');
				INI.Write(null, "SolutionBase", split[0].Trim() + "," + Hash, null);
			}
			catch (Exception)
			{
				Log(string.Format(Resources.ERR_UPGRADE_SAVE_SOLUTION_BASE, BasePath));
				return false;
			}
			return true;
		}
	}
}
