/*
 * Holds the subsystem definitions of all models, keyed by in-model IDs such as "m1.root". Update
 * rebuilds one model's definitions from ModelDataSet rows, and Load reads them from a file. Both
 * then recompute SubsystemType, a 1-based array that flags each model index with 1 when it has
 * more than one counted subsystem and 0 otherwise. Name lookups fall back to the model's root
 * subsystem when an ID is unknown. CopyFrom copies the type array during the preprocessing step.
 */
using System;

namespace NordaTec.Components.ModelDef
{
	/// <summary>
	/// The Namer created here is picked up by each SubsystemDefinition constructor, so every
	/// definition of this manager shares it.
	/// </summary>
	internal class SubsystemDefManager : DefinitionManager<SubsystemDefinition>, IDisposable
	{
		private const string K_FILEID_SUBSYSTEM = "Subsystem";
		/// <summary>
		/// Separates the model part of an ID from the subsystem part; GetSubsystemName and
		/// GetRootName build root IDs around it.
		/// </summary>
		private const string K_ID_DELIMITER = ".";
		private const string K_SUBSYSTEMID_ROOT = "root";
		/// <summary>
		/// Full paths starting with these three prefixes are not counted by
		/// GetSubsystemDefinitionCount.
		/// </summary>
		private const string K_STORAGECLASS_EXPORTEDGLOBAL = "ExportedGlobal";
		private const string K_STORAGECLASS_SIMULINKGLOBAL = "SimulinkGlobal";
		private const string K_SUBSYSTEMID_IO = "IO";

		/// <summary>
		/// Passes a null owner and sets no Namer.
		/// </summary>
		private SubsystemDefManager()
			: base(null)
		{
		}

		public SubsystemDefManager(ModelDefinition owner)
			: base(owner)
		{
			Namer = new UniqueNamer();
		}

		#region * IDisposable Support

		private bool disposedValue = false;

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (!disposedValue)
			{
				disposedValue = true;
			}
		}
		#endregion

		/// <summary>
		/// 定義情報が持つ最大のモデルインデックスを取得する
		/// </summary>
		/// <value>定義情報が持つ最大のモデルインデックス</value>
		public int MaxModelIndex
		{
			get
			{
				// Starts at 1, so an empty manager still yields 1 and SubsystemType always has at
				// least one slot.
				int retval = 1;
				foreach (SubsystemDefinition subsystemDefinition in Values)
				{
					if (subsystemDefinition.ModelIndex > retval)
					{
						retval = subsystemDefinition.ModelIndex;
					}
				}
				return retval;
			}
		} //MaxModelIndex

		/// <summary>
		/// 管理対象ファイルの識別文字列を取得する
		/// </summary>
		/// <value>The file ID.</value>
		protected override string FileID
		{
			get
			{
				return K_FILEID_SUBSYSTEM;
			}
		} //FileID

		/// <summary>
		/// Stays null until UpdateSubsystemType or CopyFrom assigns it.
		/// </summary>
		protected System.Array SubsystemType { get; set; } // Arrayは番号が0から始まるので、管理しやすいように1始まりになるよう初期化して使用する

		/// <summary>
		/// サブシステム定義情報を更新する
		/// </summary>
		/// <param name="systemDefinition">システム定義</param>
		/// <param name="modelDataSet">モデルデータ</param>
		public void Update(SystemDefinition systemDefinition, ModelDataSet modelDataSet)
		{
			int modelIndex = systemDefinition.ModelIndex;

			// This model's old definitions are removed first; rows that fail to load are disposed
			// rather than added.
			Remove(modelIndex);
			foreach (ModelDataSet.SubSystemRow subSystemRow in modelDataSet.SubSystem.Rows)
			{
				SubsystemDefinition subsystemDefinition = CreateDefinition();
				if (subsystemDefinition.Load(subSystemRow, modelIndex))
				{
					Add(subsystemDefinition);
				}
				else
				{
					subsystemDefinition.Dispose();
				}
			}
			// Names are assigned before the type array is rebuilt from the new definitions.
			InitName(modelIndex);
			UpdateSubsystemType();
		} //Update

		/// <summary>
		/// サブシステム情報からサブシステムタイプ情報を更新する
		/// </summary>
		/// <param name="file">読み込みファイル</param>
		/// <remarks>ファイルリプレースなどで空のサブシステム名称もここから判定し、SubsystemCountを更新する</remarks>
		public override void Load(BEBFile file)
		{
			// Recomputes the type array after the base load has filled the definitions.
			base.Load(file);
			UpdateSubsystemType();
		} //Load

		/// <summary>
		/// ID から名称を取得する
		/// </summary>
		/// <param name="iDInSource">ID</param>
		/// <returns>名称</returns>
		public string GetSubsystemName(string iDInSource)
		{
			try
			{
				// When the indexer throws for an unknown ID, the catch builds the root ID of the
				// same model from the text up to and including the first ".", for example "m2.s5"
				// becomes "m2.root". An ID with no "." gives an empty string.
				return this[iDInSource].Name;
			}
			catch (Exception)
			{
				// サーチ対象のルートのIDが自身のModelインデックスでないものだと思われる。
				// 現在のIDからルートサブシステムのIDを作り、それに対応するサブシステム名を返す。
				int length = iDInSource.IndexOf(K_ID_DELIMITER);
				if (length > -1)
				{
					string rootIDInSource = iDInSource.Substring(0, length + 1) + K_SUBSYSTEMID_ROOT;
					SubsystemDefinition subsystemDefinition = ItemOf(rootIDInSource);
					if (subsystemDefinition != null)
					{
						return subsystemDefinition.Name;
					}
				}
			}
			return string.Empty;
		} //GetSubsystemName

		/// <summary>
		/// サブシステム識別タイプを取得する
		/// </summary>
		/// <param name="systemIndex">システムインデックス</param>
		/// <returns>サブシステム識別タイプ</returns>
		public int GetSubsystemType(int systemIndex)
		{
			// Valid indexes run from 1 to MaxModelIndex as it was at the last rebuild; for
			// example, a maximum of 3 allows 1..3.
			if (systemIndex < 1 || systemIndex > SubsystemType.GetUpperBound(0))
			{
				throw new ArgumentOutOfRangeException("systemIndex");
			}
			return Convert.ToInt32(SubsystemType.GetValue(systemIndex));
		} //GetSubsystemType

		/// <summary>
		/// rootである旨の識別子を取得する
		/// </summary>
		/// <param name="modelIndex">モデルインデックス</param>
		/// <returns>rootである旨の識別子</returns>
		public string GetRootName(int modelIndex)
		{
			// Returns the root subsystem's name, or an empty string when the model has no root
			// definition.
			string id = CommonUtil.GetModelID(modelIndex) + K_ID_DELIMITER + K_SUBSYSTEMID_ROOT;
			SubsystemDefinition subsystemDefinition = ItemOf(id);
			if (subsystemDefinition != null)
			{
				return subsystemDefinition.Name;
			}
			else
			{
				return string.Empty;
			}
		} //GetRootName

		/// <summary>
		/// 空のサブシステムデータを追加する
		/// </summary>
		/// <param name="systemIndex">システムインデックス</param>
		public void AddEmptySubsystem(int systemIndex)
		{
			try
			{
				SubsystemDefinition subsystemDefinition = CreateDefinition();
				// The fixed line parses to ID "root" and header path "(None)". The name is then
				// set to the ID through the Name setter, and any exception, including a name
				// clash, is swallowed.
				if (subsystemDefinition.LoadHeaderTextLine("* '<Root>' : (None)", systemIndex))
				{
					Add(subsystemDefinition);
					subsystemDefinition.Name = subsystemDefinition.IDInSource;
				}
				else
				{
					subsystemDefinition.Dispose();
				}
			}
			catch (Exception)
			{
			}
		} //AddEmptySubsystem

		/// <summary>
		/// 空の SubsystemDefinition を生成する
		/// </summary>
		/// <returns>空の SubsystemDefinition</returns>
		protected override SubsystemDefinition CreateDefinition()
		{
			return new SubsystemDefinition(this);
		} //CreateDefinition

		/// <summary>
		/// Ｓｙｓｔｅｍインデックスの配列をコピーする
		/// </summary>
		/// <param name="manager">コピー元 SubsystemDefManager</param>
		/// <param name="preprocess">前処理の場合は true</param>
		protected override void CopyFrom(DefinitionManager<SubsystemDefinition> manager, bool preprocess)
		{
			if (preprocess)
			{
				// Only the preprocessing call copies; the array is cloned, so the two managers
				// never share one instance.
				SubsystemDefManager sdm = manager as SubsystemDefManager;
				if (sdm.SubsystemType != null)
					SubsystemType = sdm.SubsystemType.Clone() as System.Array;
			}
		} //CopyFrom

		/// <summary>
		/// 指定したモデルインデックスのサブシステム定義数を取得する
		/// </summary>
		/// <param name="modelIndex">指定のモデルインデックス</param>
		/// <returns>指定したモデルインデックスのサブシステム定義数</returns>
		protected int GetSubsystemDefinitionCount(int modelIndex)
		{
			int subsystemDefinitionCount = 0;

			//Ｍ[modelIndex]に対応するＳｙｓｔｅｍファイルが複数あるか調べる
			foreach (SubsystemDefinition subsystemDefinition in Values)
			{
				if (subsystemDefinition.ModelIndex == modelIndex)
				{
					// Uses the info path when there is one and otherwise the header path.
					string fullPath = subsystemDefinition.FullPathOnModel;
					//ExportedGlobal、SimulinkGlobal、IOで始まるものはカウントしない
					if (fullPath.StartsWith(K_STORAGECLASS_EXPORTEDGLOBAL) ||
						fullPath.StartsWith(K_STORAGECLASS_SIMULINKGLOBAL) ||
						fullPath.StartsWith(K_SUBSYSTEMID_IO))
					{
						continue;
					}
					subsystemDefinitionCount++;
				}
			}
			return subsystemDefinitionCount;
		} //GetSubsystemDefinitionCount

		/// <summary>
		/// SUbsystemTypeを更新する
		/// </summary>
		protected void UpdateSubsystemType()
		{
			//モデルインデックスが1から始まるため、管理番号を配列添え字と同じようにするために、1始まりの配列で作成する
			SubsystemType = Array.CreateInstance(typeof(int), new int[] { MaxModelIndex }, new int[] { 1 });

			//２つ以上ある場合は1、それ以外は0を設定する
			for (int modelIndex = 1; modelIndex <= SubsystemType.Length; modelIndex++)
			{
				if (GetSubsystemDefinitionCount(modelIndex) > 1)
				{
					SubsystemType.SetValue(1, modelIndex);
				}
				else
				{
					SubsystemType.SetValue(0, modelIndex);
				}
			}
		} //UpdateSubsystemType
	}
} //NordaTec.Components.ModelDef
