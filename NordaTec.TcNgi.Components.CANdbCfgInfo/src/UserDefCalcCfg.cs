/*
 * Holds the settings for user-defined calculations: a list of variables, two lists of calculation
 * entries (message and signal), and an edit flag. UserDefCalcCfg owns these lists. Its Clone
 * builds a new config and fills each list with clones of the source's elements, so the copy shares
 * no list or entry with the original. UserDefCalcInfo and VariableInfo compare by value over every
 * field. Each hashes the text of its fields joined together, so equal objects always hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordaTec.TcNgi.Components.CANdbCfgInfo
{
	#region UserDefCalcInfo
	public class UserDefCalcInfo : ICloneable
	{
		#region プロパティ
		private int id = 0;
		public int Index
		{
			get { return this.id; }
			set { this.id = value; }
		}

		private string name = "";
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		private string variableCode = "";
		public string VariableCode
		{
			get { return this.variableCode; }
			set { this.variableCode = value; }
		}

		private string functionCode = "";
		public string FunctionCode
		{
			get { return this.functionCode; }
			set { this.functionCode = value; }
		}

		#endregion
		#region 機能

		/// <summary>
		/// Equal only when the runtime types match exactly and all four fields match. String fields
		/// are compared ordinally and case-sensitively, and two nulls count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			//objがnullか、型が違うときは、等しくない
			if (obj == null || this.GetType() != obj.GetType())
				return false;
			UserDefCalcInfo p = (UserDefCalcInfo)obj;

			if (this.Index != p.Index)
				return false;
			if (this.Name != p.Name)
				return false;
			if (this.VariableCode != p.VariableCode)
				return false;
			if (this.FunctionCode != p.FunctionCode)
				return false;

			return true;
		}

		/// <summary>
		/// Fields are joined with no separator, so different entries can collide. For example,
		/// Index 1 with Name "2a" and Index 12 with Name "a" both yield "12a…". Equals still tells
		/// them apart.
		/// </summary>
		public override int GetHashCode()
		{
			string str = this.Index.ToString() + this.Name + this.VariableCode + this.FunctionCode;

			return str.GetHashCode();
		}

		/// <summary>
		/// A field-by-field copy is enough here because every field is an int or an immutable
		/// string.
		/// </summary>
		public Object Clone()
		{
			UserDefCalcInfo info = new UserDefCalcInfo();

			info.Index = this.Index;
			info.Name = this.Name;
			info.VariableCode = this.VariableCode;
			info.FunctionCode = this.FunctionCode;

			return (Object)info;
		}

		#endregion
	}
	#endregion
	#region UserDefCalcCfg
	#region class UserDefCalcCfg

	public class UserDefCalcCfg : ICloneable
	{
		#region フィールド変数
		private bool editCalc = false;
		#endregion
		#region プロパティ

		public bool EditCalc
		{
			get { return this.editCalc; }
			set { this.editCalc = value; }
		}



		/// <summary>
		/// The getter hands out the live list, so edits through it change this config. The setter
		/// swaps the reference, so anyone still holding the old list no longer sees this config's
		/// contents.
		/// </summary>
		private List<VariableInfo> variableList = new List<VariableInfo>();
		public List<VariableInfo> VariableList
		{
			get { return this.variableList; }
			set { this.variableList = value; }
		}

		private List<UserDefCalcInfo> msgCalcList = new List<UserDefCalcInfo>();
		public List<UserDefCalcInfo> MsgCalcList
		{
			get { return this.msgCalcList; }
			set { this.msgCalcList = value; }
		}
		private List<UserDefCalcInfo> sigCalcList = new List<UserDefCalcInfo>();
		public List<UserDefCalcInfo> SigCalcList
		{
			get { return this.sigCalcList; }
			set { this.sigCalcList = value; }
		}

		#endregion
		#region 機能

		/// <summary>
		/// The new config starts with empty lists from its field initializers, so the cloned
		/// elements appended below are its only entries, kept in source order. A null list assigned
		/// through a setter would make the loop throw.
		/// </summary>
		public Object Clone()
		{
			UserDefCalcCfg cfg = new UserDefCalcCfg();

			cfg.EditCalc = this.EditCalc;

			List<VariableInfo> srcVarList = this.VariableList;
			List<VariableInfo> dstVarList = cfg.VariableList;

			foreach (VariableInfo info in (List<VariableInfo>)srcVarList)
			{
				dstVarList.Add((VariableInfo)info.Clone());
			}

			List<UserDefCalcInfo> srcMsgCalcList = null;
			List<UserDefCalcInfo> dstMsgCalcList = null;
			srcMsgCalcList = this.MsgCalcList;
			dstMsgCalcList = cfg.MsgCalcList;

			foreach (UserDefCalcInfo info in (List<UserDefCalcInfo>)srcMsgCalcList)
			{
				dstMsgCalcList.Add((UserDefCalcInfo)info.Clone());
			}

			List<UserDefCalcInfo> srcSigCalcList = null;
			List<UserDefCalcInfo> dstSigCalcList = null;
			srcSigCalcList = this.SigCalcList;
			dstSigCalcList = cfg.SigCalcList;

			foreach (UserDefCalcInfo info in (List<UserDefCalcInfo>)srcSigCalcList)
			{
				dstSigCalcList.Add((UserDefCalcInfo)info.Clone());
			}

			return (Object)cfg;
		}

		#endregion
	}
	#endregion
	#endregion
	#region VariableInfo
	public class VariableInfo : ICloneable
	{
		#region フィールド変数
		string filePath = "";
		string fileName = "";
		string name = "";
		string val = "";

		 /// <summary>
		 /// Order matters in this list: Equals compares it position by position.
		 /// </summary>
		 private List<int> dimList = new List<int>();
		#endregion
		#region プロパティ
		public string FilePath
		{
			get { return this.filePath; }
			set { this.filePath = value; }
		}
		public string FileName
		{
			get { return this.fileName; }
			set { this.fileName = value; }
		}
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public List<int> DimList
		{
			get { return this.dimList; }
			set { this.dimList = value; }
		}

		/// <summary>変数の値</summary>
		public string Value
		{
			get { return this.val; }
			set { this.val = value; }
		}

		#endregion
		#region 機能

		public override bool Equals(object obj)
		{
			//objがnullか、型が違うときは、等しくない
			if (obj == null || this.GetType() != obj.GetType())
				return false;
			VariableInfo p = (VariableInfo)obj;

			if (this.FilePath != p.FilePath)
				return false;
			if (this.FileName != p.FileName)
				return false;
			if (this.Name != p.Name)
				return false;

			// Checking the count first keeps the index loop inside p's list. [2,3] and [3,2] are
			// unequal.
			if (this.DimList.Count != p.DimList.Count)
				return false;

			for (int i = 0; i < this.DimList.Count; i++)
			{
				if (this.DimList[i] != p.DimList[i])
					return false;
			}
			
			if (this.Value != p.Value)
				return false;

			return true;
		}

		/// <summary>
		/// Dimensions are joined with no separator, so [1,23] and [12,3] both give "123" and hash
		/// alike, although Equals treats them as different.
		/// </summary>
		public override int GetHashCode()
		{
			string dim = "";
			foreach(int d in this.DimList)
			{
				dim += d.ToString();
			}
			string str = this.FilePath + this.FileName + this.Name + dim + this.Value;

			return str.GetHashCode();
		}

		/// <summary>
		/// DimList gets a fresh list filled with the same ints, so changing the clone's dimensions
		/// leaves the source unchanged.
		/// </summary>
		public Object Clone()
		{
			VariableInfo info = new VariableInfo();

			info.FilePath = this.FilePath;
			info.FileName = this.FileName;
			info.Name = this.Name;
			info.Value = this.Value;

			List<int> srcDim = this.DimList;
			List<int> dstDim = info.DimList;

			foreach(int i in srcDim)
			{
				dstDim.Add(i);
			}


			return (Object)info;
		}

		#endregion
	}
	#endregion
}
