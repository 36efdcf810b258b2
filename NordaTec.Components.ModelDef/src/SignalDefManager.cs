/*
 * Builds and maintains the signal definitions of every model. Update rebuilds one model's signals
 * from ModelDataSet signal rows, giving each row a running index and recording the index range of
 * each source in the SystemDefinition. AddSignalDefinition adds signals taken from IOSigInfo rows,
 * each attached to a base signal that is already loaded. ApplySignalDefinition carries values over
 * from a reference set and can list the definitions that were not matched on either side. Array
 * signals are expanded into one definition per element, chained after the base signal by
 * AddArrayElement. Update, AddSignalDefinition and ApplySignalDefinition each end by calling
 * InitName for the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NordaTec.TcNgi.Components.IOSigInfoFileAccessor;
using NordaTec.Components;
using NordaTec.VSATesting.Components.CommonDef;

namespace NordaTec.Components.ModelDef
{
	/// <summary>
	/// Holds SignalDefinition objects and builds, expands and updates them for the model given by
	/// each call's model index.
	/// </summary>
	internal class SignalDefManager : CommonDefManager<SignalDefinition>, IDisposable
	{
		private const string K_FILEID_SIGNAL = "Signal";
		/// <summary>
		/// Source of the first index range in Update; rows before the first source change are
		/// counted under this name.
		/// </summary>
		private const string K_SOURCE_INFO = "info";
		/// <summary>
		/// Signals with this source are always enabled and have 2D turned off. Their arrays are
		/// expanded, and they are left out of both mismatch lists in ApplySignalDefinition.
		/// </summary>
		private const string K_SOURCE_RELAYINFO = "relayinfo";
		private const string K_NAME_DELIMITER = "_";
		/// <summary>
		/// Appended to a block ID to look up element 0 of an array signal when the exact element is
		/// not found.
		/// </summary>
		private const string K_DIMENSIONARRAY_SUFFIX = "[0]";

		/// <summary>
		/// Passes a null owner and sets no Namer.
		/// </summary>
		private SignalDefManager() : base(null)
		{
		}

		/// <summary>
		/// Creates the UniqueNamer that ApplySignalDefinition and the naming passes use for this
		/// manager's definitions.
		/// </summary>
		public SignalDefManager(ModelDefinition owner) : base(owner)
		{
			Namer = new UniqueNamer();
		}

		#region * IDisposable Support

		private bool disposedValue = false;

		/// <summary>
		/// The base class does the disposal work; the flag only records that this override has run.
		/// </summary>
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
		/// 管理対象ファイルの識別文字列を取得する
		/// </summary>
		/// <value>The file ID.</value>
		protected override string FileID
		{
			get
			{
				return K_FILEID_SIGNAL;
			}
		} //FileID

		/// <summary>
		/// 信号定義情報を更新する
		/// </summary>
		/// <param name="systemDefinition">システム定義</param>
		/// <param name="modelDataSet">モデルデータ</param>
		public void Update(SystemDefinition systemDefinition, ModelDataSet modelDataSet)
		{
			int modelIndex = systemDefinition.ModelIndex;

			//モデルID情報をいったん削除する
			Remove(modelIndex);
			// Cleared so that a source missing from the new rows keeps no range from an earlier
			// update.
			systemDefinition.SignalIndexBounds.Clear();

			//新規追加時の設定値
			bool enableSignal = DefaultSetting.SignalEnabled;
			bool enableSignal2D = DefaultSetting.SignalEnabled2D;

			//index管理用（管理番号はsourceごとにクリア）
			string source = K_SOURCE_INFO;
			// index runs across all rows and is never reset; minSignalIndex marks where the
			// current source's range starts.
			int minSignalIndex = 0;
			int index = 0;
			// One case-insensitive map is shared by every Load call in the loop, so each row can
			// see entries that earlier rows added.
			Dictionary<string, string> blockIDAttach = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

			foreach (ModelDataSet.SignalRow row in modelDataSet.Signal.Rows)
			{
				// Rows are expected to be grouped by source. For example, two 1x1 "info" rows
				// followed by a "relayinfo" row store info = (0,1), and relayinfo starts at 2. If
				// a source appears again later, its new range overwrites the earlier entry.
				if (source != row.Source)
				{
					systemDefinition.SignalIndexBounds[source] = new IndexBounds(minSignalIndex, index - 1);
					source = row.Source;
					minSignalIndex = index;
				}
				SignalDefinition signalDefinition = CreateDefinition();
				if (signalDefinition.Load(row, modelDataSet.Block, modelDataSet.SubSystem, modelDataSet.BusObject, blockIDAttach, index, modelIndex))
				{
					// When two rows produce the same Key, the first one is kept and the later one
					// is disposed.
					if (!ContainsKey(signalDefinition.Key))
					{
						//Enabled値の更新
						bool addArrayInfo = false;
						if (signalDefinition.Source == K_SOURCE_RELAYINFO)
						{
							signalDefinition.Enabled = true;
							signalDefinition.Enabled2D = false;
							addArrayInfo = signalDefinition.IsArray;
						}
						else
						{
							signalDefinition.Enabled = enableSignal;
							signalDefinition.Enabled2D = enableSignal2D;
							addArrayInfo = false;
						}
						Add(signalDefinition);
						if (addArrayInfo)
						{
							// IsArray is cleared on the base signal before its elements
							// 2..ArraySize are added after it.
							signalDefinition.IsArray = false;
							AddArrayElement(signalDefinition);
						}
					}
					else
					{
						signalDefinition.Dispose();
					}
				}
				else
				{
					signalDefinition.Dispose();
				}
				//信号index更新
				int defaultAssignment = row.ColSize * row.RowSize;
				if (row.IsComplex > 0)
					defaultAssignment *= 2;
				index += defaultAssignment;
			}
			// Closes the last range. With no rows at all, "info" is stored as (0,-1).
			systemDefinition.SignalIndexBounds[source] = new IndexBounds(minSignalIndex, index - 1);
			//自動名前付け
			InitName(modelIndex);
		} //Update

		/// <summary>
		/// Adds signals without removing existing ones. Only the first logical I/O row of each
		/// SignalInfo entry is used, and entries whose base signal cannot be found are skipped.
		/// </summary>
		public void AddSignalDefinition(SystemDefinition systemDefinition, IOSigInfo iOSigInfo, string nodeName = "")
		{
			int modelIndex = systemDefinition.ModelIndex;

			//新規追加時の設定値
			bool enableSignal = DefaultSetting.SignalEnabled;
			bool enableSignal2D = DefaultSetting.SignalEnabled2D;

			foreach (IOSigInfo.SignalInfoRow signalInfo in iOSigInfo.SignalInfo)
			{
				// Logical I/O情報の参照(no.1参照)
				IOSigInfo.LogicalIOInfoRow logicalInfoRow = IOSigInfoFileAccessorUtil.GetLogicalIOInfoRow(signalInfo, 0);

				string idInSource = string.Empty;
				SignalDefinition baseSigD = null;
				if (logicalInfoRow != null && !string.IsNullOrEmpty(logicalInfoRow.BlockPath))
				{
					string blockId = GetBlockIDInSource(modelIndex, logicalInfoRow);
					if (!string.IsNullOrEmpty(blockId))
					{
						string baseIdInSource = blockId;
						// A width of 1 means a scalar, whose ID is the block ID itself.
						if (logicalInfoRow.DataWidth == 1)
						{
							idInSource = baseIdInSource;
							baseSigD = ItemOf(idInSource);
						}
						else
						{
							// For wider data the element ID is "block[n]", with n forced to 0 when
							// it is not positive. The lookup tries the exact element (only for n >
							// 0), then "block[0]", then "block". For example, block b1 with
							// element 3 tries b1[3], then b1[0], then b1.
							int eIdx = logicalInfoRow.ElementIndex > 0 ? logicalInfoRow.ElementIndex : 0;
							idInSource = string.Format("{0}[{1}]", baseIdInSource, eIdx);
							if (eIdx > 0)
								baseSigD = ItemOf(idInSource);
							if (baseSigD == null)
								baseSigD = ItemOf(baseIdInSource + K_DIMENSIONARRAY_SUFFIX);
							if (baseSigD == null)
								baseSigD = ItemOf(baseIdInSource);
						}
					}
				}

				if (baseSigD != null)
				{
					SignalDefinition signalDefinition = CreateDefinition();
					// The computed element ID and the base signal are handed to Load; a result
					// whose key already exists is disposed.
					if (signalDefinition.Load(signalInfo, logicalInfoRow, idInSource, baseSigD, modelIndex, nodeName))
					{
						if (!ContainsKey(signalDefinition.Key))
						{
							//Enabled値の更新
							signalDefinition.Enabled = enableSignal;
							signalDefinition.Enabled2D = enableSignal2D;
							Add(signalDefinition);
						}
						else
						{
							signalDefinition.Dispose();
						}
					}
					else
					{
						signalDefinition.Dispose();
					}
				}
			}
			//自動名前付け
			InitName(modelIndex);
		} //AddSignalDefinition

		/// <summary>
		/// 信号定義情報を反映する
		/// </summary>
		/// <param name="referenceSigDs">変換元の信号定義情報</param>
		/// <param name="referenceSysDM">変換元のシステム定義情報管理クラスのインスタンス</param>
		/// <param name="adoptSpecifiedValue">変換先の指定値を採用するかどうか</param>
		/// <param name="modelIndex">適用するモデルインデックス</param>
		/// <param name="notCopiedSigDs">変換先にコピーされなかった信号定義情報リスト（オプション）</param>
		/// <param name="notUsedRefSigDs">変換元にコピーされなかった信号定義情報リスト（オプション）</param>
		public void ApplySignalDefinition(Dictionary<string, SignalDefinition> referenceSigDs, SystemDefManager referenceSysDM, bool adoptSpecifiedValue, int modelIndex, List<SignalDefinition> notCopiedSigDs, List<SignalDefinition> notUsedRefSigDs)
		{
			//削除する配列変数の情報を削除しておく
			foreach (SignalDefinition signalDefinition in Values)
			{
				// This model's definitions are taken out of the Namer before they are expanded and
				// updated, and InitName at the end names them again.
				if (signalDefinition.ModelIndex == modelIndex)
				{
					Namer.Remove(signalDefinition);
				}
			}

			//変換先の元となったSourceTypeを取得する
			SourceType referenceSourceType = referenceSysDM.GetSystemDefinition(modelIndex).ModelSourceType;
			//配列info変換元にはあるが、変換先にはない場合に追加する
			InsertArrayElement(referenceSigDs, referenceSourceType, modelIndex);

			//変換先を更新する
			foreach (SignalDefinition signalDefinition in Values)
			{
				if (signalDefinition.ModelIndex == modelIndex)
				{
					signalDefinition.Apply(referenceSigDs, referenceSourceType, adoptSpecifiedValue);
					UpdateDataType(signalDefinition);
					// Lists target definitions of this model that Apply did not mark as copied,
					// except relay signals.
					if (notCopiedSigDs != null && !signalDefinition.IsAlreadyCopied && signalDefinition.Source != K_SOURCE_RELAYINFO)
					{
						notCopiedSigDs.Add(signalDefinition);
					}
				}
			}

			//変換元にあって変換先にない情報があるか調べる
			if (notUsedRefSigDs != null)
			{
				foreach (SignalDefinition referenceSigD in referenceSigDs.Values)
				{
					if (!referenceSigD.IsAlreadyCopied && referenceSigD.Enabled)
					{
						// Array signals are reported only through elements with ArrayIndex of 1 or
						// less, so each array appears once rather than once per element.
						if (!referenceSigD.IsArray || referenceSigD.ArrayIndex <= 1)
						{
							//from:IMAへの呼び出しで設定した信号は対象外
							if (referenceSigD.Source != K_SOURCE_RELAYINFO)
							{
								notUsedRefSigDs.Add(referenceSigD);
							}
						}
					}
				}
			}

			//自動名前付け
			InitName(modelIndex);
		} //ApplySignalDefinition

		/// <summary>
		/// 空の SignalDefinition を生成する
		/// </summary>
		/// <returns>空の SignalDefinition</returns>
		protected override SignalDefinition CreateDefinition()
		{
			// The new definition is bound to this manager but is not added to it.
			return new SignalDefinition(this);
		} //CreateDefinition

		/// <summary>
		/// 定義情報に配列要素を追加する
		/// </summary>
		/// <param name="signalDefinition">配列要素追加の対象となる signalDefinition</param>
		protected override void AddArrayElement(SignalDefinition signalDefinition)
		{
			// Arrays with fewer than two elements need no extra definitions.
			if (signalDefinition.ArraySize < 2)
			{
				return;
			}

			int prevIndex = signalDefinition.Index;
			SignalDefinition prevSigD = signalDefinition;
			// Without a system definition for the model, no elements are added.
			if (SysDM.GetSystemDefinition(signalDefinition.ModelIndex) == null) return;

			// Elements 2..ArraySize get consecutive indexes after the base signal. For example,
			// base Index 10 with ArraySize 3 gives elements 2 and 3 indexes 11 and 12. An existing
			// definition with the same key is replaced, and AddNext keeps each element right after
			// the previous one.
			for (int i = 2; i <= signalDefinition.ArraySize; i++)
			{
				prevIndex++;
				SignalDefinition element = CreateDefinition();
				element.LoadArrayInfo(signalDefinition, i, prevIndex);

				SignalDefinition sig_inList = ItemOf(element.Key);
				if (sig_inList != null)
				{
					Remove(sig_inList);
				}
				AddNext(element, prevSigD);
				prevSigD = element;
			}
		} //AddArrayElement

		/// <summary>
		/// 同じ名前で配列要素のない信号が無いかチェックする
		/// </summary>
		/// <param name="dictionary">signalDefiinitionのリストが格納されたの辞書</param>
		/// <param name="sourceType">変換元SourceType</param>
		/// <param name="modelIndex">モデルインデックス</param>
		protected void InsertArrayElement(Dictionary<string, SignalDefinition> dictionary, SourceType sourceType, int modelIndex)
		{
			try
			{
				// Iterates over a snapshot because AddArrayElement adds and removes definitions
				// during the loop.
				foreach (SignalDefinition signalDefinition in Values.ToList())
				{
					// 異なるモデルインデックスまたは配列要素でないまたは配列情報読み取り専用ならスルー
					if (signalDefinition.ModelIndex != modelIndex || signalDefinition.IsArrayInfoReadOnly || !signalDefinition.IDInSource.Contains("["))
					{
						continue;
					}

					bool isArray = false;
					int arraySize = 0;

					//配列信号の取得
					if (!signalDefinition.GetArrayInfo(dictionary, sourceType, ref isArray, ref arraySize))
					{
						continue;
					}

					//配列信号か、配列数が1でない場合には対象外
					if (isArray || arraySize != 1)
					{
						continue;
					}

					//配列外の信号が配列になるケース
					signalDefinition.IsArray = false;
					AddArrayElement(signalDefinition);
				}
			}
			catch (Exception)
			{
			}
		} //InsertArrayElement

		/// <summary>
		/// 信号の型を変換先に合わせる
		/// </summary>
		/// <param name="signalDefinition">SignalDefinition</param>
		protected void UpdateDataType(SignalDefinition signalDefinition)
		{
			try
			{
				// Types are adjusted only when the target system supports all model data types.
				if (!SysDM.GetSystemDefinition(signalDefinition.ModelIndex).SupportAllModelDataType) return;

				DataType type = signalDefinition.DataType;

				// When validation fails, the type that ValidateDataType wrote back through the ref
				// argument replaces the signal's type.
				if (CommonUtil.ValidateDataType(signalDefinition.ModelDataType, ref type) == false)
				{
					//無い型は変換先の型に修正
					signalDefinition.DataType = type;
				}
			}
			catch (Exception)
			{
			}
		} //UpdateDataType

	}
}
