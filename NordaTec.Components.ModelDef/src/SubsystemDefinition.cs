/*
 * Represents one subsystem of a model, keyed by its in-model ID. Each subsystem keeps two
 * name/path pairs: a header pair, from a header text line or the replaced ModelDataSet names, and
 * an info pair holding the raw ModelDataSet names. NameOnModel and FullPathOnModel read the info
 * pair when it is not empty. A definition is filled by Load from a ModelDataSet row, from a file,
 * or by LoadHeaderTextLine. Save writes a SubsystemInfo line, followed by a SubsystemExtendedInfo
 * line for file versions above 1. Setters mark the definition dirty only when the value actually
 * changes, and the Name setter and InitName keep the Namer shared with the owner up to date.
 */
using System;
using System.Text;

namespace NordaTec.Components.ModelDef
{
	internal class SubsystemDefinition : Definition, IDisposable
	{
		/// <summary>
		/// Record identifier that starts each subsystem line in the file; SubsystemExtendedInfo
		/// tags the optional second line.
		/// </summary>
		private const string K_FILEID_SUBSYSTEMINFO = "SubsystemInfo";
		private const string K_FILEID_SUBSYSTEMEXTENDEDINFO = "SubsystemExtendedInfo";
		/// <summary>
		/// Joins names in full paths and marks the parent prefix in ValidateParent.
		/// </summary>
		private const string K_FULLPATH_DELIMITER = "/";
		/// <summary>
		/// Replacement for prohibited characters in GetName.
		/// </summary>
		private const string K_SUBSYSTEM_REPLACED = "_";

		private bool disposedValue = false;

		private SubsystemDefManager _SubsystemDefManager;

		/// <summary>
		/// Set to true by the row Load and to false by LoadHeaderTextLine; ValidateParent acts only
		/// while it is false.
		/// </summary>
		private bool _ParentEnabled = false;
		private string _IDInSource = string.Empty;
		private string _FullPathInInfo = string.Empty;
		private string _NameInInfo = string.Empty;
		private string _FullPathInHeader = string.Empty;
		private string _NameInHeader = string.Empty;
		private string _ParentIDInSource = string.Empty;
		private string _Label = string.Empty;

		private SubsystemDefinition()
		{
		}

		/// <summary>
		/// The owner must not be null, because its Namer is read here.
		/// </summary>
		public SubsystemDefinition(SubsystemDefManager owner)
		{
			_SubsystemDefManager = owner;
			Namer = _SubsystemDefManager.Namer;
		}

		#region * IDisposable Support

		/// <summary>
		/// Drops the owner reference only on an explicit dispose; the flag stops this from running
		/// twice.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (!disposedValue)
			{
				if (disposing)
				{
					_SubsystemDefManager = null;
				}
				disposedValue = true;
			}
		}
		#endregion

		/// <summary>
		/// このインスタンスが属している SubsystemDefManager のインスタンスを取得する
		/// </summary>
		/// <value>The owner.</value>
		public SubsystemDefManager Owner
		{
			get { return _SubsystemDefManager; }
		} //Owner

		/// <summary>
		/// この定義の一意キーとなる文字列を取得する
		/// </summary>
		/// <value>一意キー</value>
		public override string Key
		{
			get
			{
				// The key is the same string as IDInSource.
				return _IDInSource;
			}
		} //Key

		/// <summary>
		/// モデル内ID を取得または設定する
		/// 例：m1.root, m1.s1
		/// Section:"ID-InSource"
		/// </summary>
		/// <value>モデル内ID</value>
		/// <remarks>値設定時は IsDirty = True</remarks>
		public string IDInSource
		{
			get
			{
				return _IDInSource;
			}
			set
			{
				if (_IDInSource != value)
				{
					_IDInSource = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// モデル上のフルパスを取得または設定する
		/// </summary>
		/// <value>モデル上のフルパス</value>
		/// <remarks>ModelDataSet版を優先し、取得できなかった場合のみヘッダ解析版を使用する</remarks>
		public string FullPathOnModel
		{
			get
			{
				if (string.IsNullOrEmpty(_FullPathInInfo))
				{
					return _FullPathInHeader;
				}
				else
				{
					return _FullPathInInfo;
				}
			}
			set
			{
				// Writes to whichever value the getter would read: the header path while the info
				// path is empty, otherwise the info path.
				if (string.IsNullOrEmpty(_FullPathInInfo))
				{
					FullPathInHeader = value;
				}
				else
				{
					FullPathInInfo = value;
				}
			}
		}

		/// <summary>
		/// モデル上の名称を取得または設定する
		/// </summary>
		/// <value>モデル上の名称</value>
		/// <remarks>ModelDataSet版を優先し、取得できなかった場合のみヘッダ解析版を使用する</remarks>
		public string NameOnModel
		{
			get
			{
				if (string.IsNullOrEmpty(_NameInInfo))
				{
					return _NameInHeader;
				}
				else
				{
					return _NameInInfo;
				}
			}
			set
			{
				// Same rule as FullPathOnModel: the header name is written while the info name is
				// empty.
				if (string.IsNullOrEmpty(_NameInInfo))
				{
					NameInHeader = value;
				}
				else
				{
					NameInInfo = value;
				}
			}
		}

		/// <summary>
		/// 信号インフォ読み込みによりモデル上のフルパスを取得または設定する
		/// Section:"FullPath-InInfo"
		/// </summary>
		/// <value>モデル上のフルパス</value>
		/// <remarks>値設定時は IsDirty = True</remarks>
		public string FullPathInInfo
		{
			get
			{
				return _FullPathInInfo;
			}
			set
			{
				if (_FullPathInInfo != value)
				{
					//既存との相違を判定
					_FullPathInInfo = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// 信号インフォ読み込みによりモデル上の名称を取得または設定する
		/// Section:"NameOnModel-InInfo"
		/// </summary>
		/// <value>モデル上の名称</value>
		/// <remarks>値設定時は IsDirty = True</remarks>
		public string NameInInfo
		{
			get
			{
				return _NameInInfo;
			}
			set
			{
				if (_NameInInfo != value)
				{
					_NameInInfo = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// ヘッダファイル解析によりモデル上のフルパスを取得または設定する
		/// Section:"FullPath-InHeader"
		/// </summary>
		/// <value>モデル上のフルパス</value>
		/// <remarks>ファイルから読み込んだ値をそのまま反映する。値設定時は IsDirty = True</remarks>
		public string FullPathInHeader
		{
			get
			{
				return _FullPathInHeader;
			}
			set
			{
				if (_FullPathInHeader != value)
				{
					_FullPathInHeader = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// ヘッダファイル解析によりモデル上の名称を取得または設定する
		/// Section:"NameInOnModel-InHeader"
		/// </summary>
		/// <value>モデル上の名称</value>
		/// <remarks>ファイルから読み取ったものをスペース、コンマをアンダーバーに変換して格納</remarks>
		public string NameInHeader
		{
			get
			{
				return _NameInHeader;
			}
			set
			{
				if (_NameInHeader != value)
				{
					_NameInHeader = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// 定義側の名称を取得または設定する
		/// Section:"Name"
		/// </summary>
		/// <value>定義側の名称</value>
		/// <remarks>値設定時は IsDirty = True</remarks>
		public new string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				// With a Namer, a new name must be reported Unique, otherwise ArgumentException is
				// thrown and the name is unchanged. The entry is removed and re-added around the
				// change so the Namer holds the new name. Because Name hides the base member, code
				// that assigns Name through a Definition reference skips this check.
				if (Name != value)
				{
					if (Namer != null)
					{
						if (Namer.ValidateUniqueName(value) == UniqueType.Unique)
						{
							Namer.Remove(this);
							base.Name = value;
							Namer.Add(this);
						}
						else
						{
							throw new ArgumentException();
						}
					}
					else
					{
						base.Name = value;
					}
				}
			}
		}

		/// <summary>
		/// 親サブシステムのモデル内ID を取得または設定する
		/// Section:"ParentID-InSource"
		/// </summary>
		/// <value>親サブシステムのモデル内ID</value>
		/// <remarks>ファイルから読み込んだ値をそのまま反映する。値設定時は IsDirty = True</remarks>
		public string ParentIDInSource
		{
			get
			{
				return _ParentIDInSource;
			}
			set
			{
				if (_ParentIDInSource != value)
				{
					_ParentIDInSource = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// 表示ラベル名称を取得または設定する
		/// Section:"Label"
		/// </summary>
		/// <value>表示ラベル名称</value>
		/// <remarks>ファイルから読み取ったものをスペース、コンマをアンダーバーに変換して格納</remarks>
		public string Label
		{
			get
			{
				return _Label;
			}
			set
			{
				if (_Label != value)
				{
					_Label = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// 親サブシステムの更新が有効かどうかを取得または設定する
		/// Section:"ParentEnabled"
		/// </summary>
		/// <value>親サブシステムの更新有効フラグ</value>
		/// <remarks>値設定時は IsDirty = True</remarks>
		public bool ParentEnabled
		{
			get
			{
				return _ParentEnabled;
			}
			set
			{
				if (_ParentEnabled != value)
				{
					_ParentEnabled = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// サブシステム情報ファイルの読み込みを行う
		/// </summary>
		/// <param name="subSystemRow">モデルサブシステム情報</param>
		/// <param name="modelIndex">モデルインデックス</param>
		/// <returns>読み込みに成功した場合、 True</returns>
		public bool Load(ModelDataSet.SubSystemRow subSystemRow, int modelIndex)
		{
			// A null row returns false and changes nothing.
			if (subSystemRow == null)
			{
				return false;
			}

			ModelIndex = modelIndex;

			// サブシステムモデルID：モデル内ID
			IDInSource = CommonUtil.GetSubsystemIDInSource(modelIndex, subSystemRow.ID);
			// サブシステム名称
			NameInHeader = ModelDataSetUtil.GetSubsystemNameReplaced(subSystemRow);
			// サブシステムフルパス
			FullPathInHeader = ModelDataSetUtil.GetSubsystemFullPathReplaced(subSystemRow);
			// サブシステム名称
			NameInInfo = ModelDataSetUtil.GetSubsystemName(subSystemRow);
			// サブシステムフルパス
			FullPathInInfo = ModelDataSetUtil.GetSubsystemFullPath(subSystemRow);
			// サブシステムラベル
			Label = _NameInHeader;
			// A parent index of -1 marks a subsystem with no parent, which gets an empty parent
			// ID.
			if (subSystemRow.ParentIdx > -1)
			{
				string parentID = ModelDataSetUtil.GetSubSystemID(subSystemRow.Table as ModelDataSet.SubSystemDataTable, subSystemRow.ParentIdx);
				ParentIDInSource = CommonUtil.GetSubsystemIDInSource(modelIndex, parentID);
			}
			else
			{
				ParentIDInSource = string.Empty;
			}
			ParentEnabled = true;

			return true;
		}

		public override bool Load(BEBFile file)
		{
			// Columns 1 to 6 hold the fields in the order Save writes them. Name goes through the
			// Name setter, so a name already in the Namer throws.
			string[] columns = ReadLine(file, K_FILEID_SUBSYSTEMINFO, 6, false);
			IDInSource = columns[1];
			FullPathInHeader = columns[2];
			NameInHeader = columns[3];
			Name = columns[4];
			ParentIDInSource = columns[5];
			Label = columns[6];

			//Modelインデックス取得
			string[] tmpID = _IDInSource.Split('.');
			// The model index is the text before the first "." with its first character dropped;
			// for example, "m12.s3" gives 12.
			ModelIndex = Convert.ToInt32(tmpID[0].Substring(1));

			string tempText = string.Empty;
			if (!file.ReadLine(ref tempText))
			{
				throw new InvalidFileException
					(string.Format(Properties.Resources.Exception_InvalidFile, file.FilePath), file.FilePath);
			}

			//V2でExtendedInfoを追加
			if (tempText != "End")
			{
				columns = CommonUtil.SplitCommaLine(tempText);
				if (columns[0] != K_FILEID_SUBSYSTEMEXTENDEDINFO)
				{
					throw new InvalidFileException
						(string.Format(Properties.Resources.Exception_UnknownIdentifier, columns[0]), file.FilePath);
				}
				FullPathInInfo = columns[1];
				NameInInfo = columns[2];
				ReadEndLine(file);
			}

			return true;
		} //Load

		public override void Save(BEBFile file)
		{
			// A null file writes nothing.
			if (file == null)
			{
				return;
			}
			try
			{
				StringBuilder newBuilder = new StringBuilder();

				newBuilder.Append(K_FILEID_SUBSYSTEMINFO);
				AppendValue(newBuilder, this._IDInSource);
				AppendValue(newBuilder, this._FullPathInHeader);
				AppendValue(newBuilder, this._NameInHeader);
				AppendValue(newBuilder, this.Name);
				AppendValue(newBuilder, this._ParentIDInSource);
				AppendValue(newBuilder, this._Label);
				file.WriteLine(newBuilder.ToString());

				//V2で信号情報由来のデータを追加
				if (file.FileVersion > 1)
				{
					newBuilder.Clear();
					AppendValue(newBuilder, K_FILEID_SUBSYSTEMEXTENDEDINFO);
					// The info path and name are written inside double quotes on the second line,
					// which is written only for file versions above 1.
					AppendValue(newBuilder, "\"" + this._FullPathInInfo + "\"");
					AppendValue(newBuilder, "\"" + this._NameInInfo + "\"");
					file.WriteLine(newBuilder.ToString());
				}
			}
			catch (Exception)
			{
				throw;
			}
		} //Save

		/// <summary>
		/// 指定した SubsystemDefinition オブジェクトの情報をコピーする（プロパティでコピーするので、厳密にはCopyFrom ではない）
		/// </summary>
		/// <param name="definition">コピー元オブジェクト（SubsystemDefinition型）</param>
		public override void CopyFrom(Definition definition)
		{
			if (definition == null)
			{
				return;
			}
			SubsystemDefinition subsystemDefinition = definition as SubsystemDefinition;
			// A source that is not a SubsystemDefinition gives null here and is not copied.
			if (subsystemDefinition == null || subsystemDefinition == this)
			{
				return;
			}

			// Values are copied through the setters, so IsDirty is set only for fields that
			// differ; Name is not set here.
			base.CopyFrom(definition);
			IDInSource = subsystemDefinition.IDInSource;
			FullPathInHeader = subsystemDefinition.FullPathInHeader;
			NameInHeader = subsystemDefinition.NameInHeader;
			ParentIDInSource = subsystemDefinition.ParentIDInSource;
			Label = subsystemDefinition.Label;
			ParentEnabled = subsystemDefinition.ParentEnabled;
			FullPathInInfo = subsystemDefinition.FullPathInInfo;
			NameInInfo = subsystemDefinition.NameInInfo;
		} //CopyFrom

		/// <summary>
		/// 定義側の名称を初期化する
		/// コンマ、スペースをアンダーバー（＿）に置き換えて名称とする
		/// </summary>
		/// <param name="firstTry">置き換えた名称をそのまま使用する場合は True、一意な名称を生成する場合は False</param>
		/// <returns>処理に成功した場合、 True</returns>
		/// <remarks>値設定時は IsDirty = True</remarks>
		public override bool InitName(bool firstTry)
		{
			// Commas and spaces become underscores; for example, "Sub A,1" becomes "Sub_A_1".
			string baseName = _NameInHeader.Replace(',', '_');
			baseName = baseName.Replace(' ', '_');
			bool retval = false;
			// The first pass uses the base name only if the Namer does not already hold it. The
			// later pass names only definitions that are still unnamed, using a unique name
			// derived from the base. Both write base.Name directly and then register with the
			// Namer.
			if (firstTry)
			{
				if (!Namer.Contains(baseName))
				{
					base.Name = baseName;
					Namer.Add(this);
					retval = true;
				}
			}
			else
			{
				if (string.IsNullOrEmpty(Name))
				{
					base.Name = Namer.GetUniqueName(baseName);
					Namer.Add(this);
					retval = true;
				}
			}
			return retval;
		} //InitName

		/// <summary>
		/// フォルダツリーの行テキストの読み込みを行う
		/// V2以降で通常使用する
		/// </summary>
		/// <param name="lineText">行テキスト</param>
		/// <param name="modelIndex">モデルインデックス</param>
		/// <returns>読み込みに成功した場合、 True</returns>
		public bool LoadHeaderTextLine(string lineText, int modelIndex)
		{
			try
			{
				// The model index is set even when parsing fails later.
				ModelIndex = modelIndex;

				//ID解析
				int spos = 0;
				int epos = 0;

				// The ID is the text between the first "<" and the first ">", which must come
				// after it.
				spos = lineText.IndexOf("<");
				if (spos < 0)
				{
					return false;
				}
				epos = lineText.IndexOf(">");
				if (epos < 0)
				{
					return false;
				}
				if (spos >= epos)
				{
					return false;
				}

				// The length epos - spos - 1 excludes the closing '>'. For example, "<Root>" yields
				// "root" after lowercasing.
				string tempID = lineText.Substring(spos + 1, epos - spos - 1);
				IDInSource = CommonUtil.GetSubsystemIDInSource(modelIndex, tempID.ToLower());

				//フルパス解析
				spos = lineText.IndexOf(":");
				epos = lineText.Length - 1;

				// Lines shorter than two characters return false here, after the ID has already
				// been set.
				if (epos < 1)
				{
					//V1ではサブシステムが無い場合に"(None)"と表示される。
					return false;
				}

				// Takes the text after the first ":" through the last character, trimmed. For "*
				// '<Root>' : (None)" this gives "(None)". Without a ":", the whole line is used.
				string tempFullPath = lineText.Substring(spos + 1, epos - spos);
				FullPathInHeader = tempFullPath.Trim();
				NameInHeader = _FullPathInHeader;
				// Info values are cleared and ParentEnabled is set to false, so ValidateParent may
				// later split the header name by parent.
				FullPathInInfo = string.Empty;
				NameInInfo = string.Empty;

				//名前以外
				Label = _NameInHeader;
				ParentIDInSource = string.Empty;
				ParentEnabled = false;

				return true;
			}
			catch (Exception)
			{
			}
			return false;
		} //LoadHeaderTextLine

		/// <summary>
		/// 指定したサブシステム情報からフルパスを取得する
		/// </summary>
		/// <param name="subSystemRow">サブシステムデータ</param>
		/// <param name="prohibitCharSSNames">使用不可文字が入った文字列の配列（例：\または/で区切られたサブシステム名称など）</param>
		/// <returns>フルパス</returns>
		protected string GetFullPath(ModelDataSet.SubSystemRow subSystemRow, string[] prohibitCharSSNames)
		{
			// Walks up the parents recursively, joining names with "/". For example, root "A" with
			// child "B" gives "A/B", with each name passed through prohibited-character
			// replacement.
			ModelDataSet.SubSystemRow parentRow = ModelDataSetUtil.GetParent(subSystemRow);
			if (parentRow == null)
			{
				return GetName(subSystemRow, prohibitCharSSNames);
			}
			else
			{
				return GetFullPath(parentRow, prohibitCharSSNames) + K_FULLPATH_DELIMITER + GetName(subSystemRow, prohibitCharSSNames);
			}
		} //GetFullPath

		/// <summary>
		/// PT-Manager上で使用可能な名称に変換する（変換後の名称は Namer で管理される）
		/// </summary>
		/// <param name="subSystemRow">サブシステムデータ</param>
		/// <param name="prohibitCharSSNames">使用不可文字が入った文字列の配列（例：\または/で区切られたサブシステム名称など）</param>
		/// <returns>使用可能な名称</returns>
		/// <remarks>フルパスではなく名称を扱うので、prohibitCharSSNames にフルパスが入ってこないことが大前提</remarks>
		protected string GetName(ModelDataSet.SubSystemRow subSystemRow, string[] prohibitCharSSNames)
		{
			//サブシステムの区切り文字に利用されている文字だけを使用不可文字とし、置換する
			return CommonUtil.ReplaceProhibitedChar(GetNameInInfo(subSystemRow), prohibitCharSSNames, K_SUBSYSTEM_REPLACED);
		} //GetName

		/// <summary>
		/// 指定したサブシステム情報からフルパスを取得する
		/// </summary>
		/// <param name="subSystemRow">サブシステムデータ</param>
		/// <returns>フルパス</returns>
		protected string GetFullPathInInfo(ModelDataSet.SubSystemRow subSystemRow)
		{
			// Same walk as GetFullPath but with raw names and no replacement.
			ModelDataSet.SubSystemRow parentRow = ModelDataSetUtil.GetParent(subSystemRow);
			if (parentRow == null)
			{
				return GetNameInInfo(subSystemRow);
			}
			else
			{
				return GetFullPathInInfo(parentRow) + K_FULLPATH_DELIMITER + GetNameInInfo(subSystemRow);
			}
		} //GetFullPathInInfo

		/// <summary>
		/// サブシステム名称（置換無しの値）を取得する
		/// </summary>
		/// <param name="subSystemRow">サブシステムデータ</param>
		/// <returns>名称</returns>
		protected string GetNameInInfo(ModelDataSet.SubSystemRow subSystemRow)
		{
			return ModelDataSetUtil.GetSubsystemName(subSystemRow);
		} //GetNameInInfo

		/// <summary>
		/// 自身の親サブシステムを検証する
		/// </summary>
		/// <param name="subsystemDefinition">対象となるSubsystemDefinition型</param>
		/// <remarks>自身の親がfalseであり、かつ、フルパス表示で先頭が一致し、かつ親サブシステムIDが同じ場合に書き換えを行う</remarks>
		protected void ValidateParent(SubsystemDefinition subsystemDefinition)
		{
			// Acts only while this definition's parent is unresolved, the candidate is in the same
			// model, and both share the same current parent ID.
			if (_ParentEnabled)
			{
				return;
			}
			if (ModelIndex != subsystemDefinition.ModelIndex)
			{
				return;
			}
			if (_ParentIDInSource != subsystemDefinition.ParentIDInSource)
			{
				return;
			}

			// If the header name begins with the candidate's name plus "/", the candidate becomes
			// the parent and that prefix is removed. For example, "A/B/C" with candidate "A" gives
			// "B/C" and stays unresolved. A later candidate "B", whose parent is A, leaves "C" and
			// sets ParentEnabled.
			string parentNameWithRootCharacter = subsystemDefinition.NameOnModel + K_FULLPATH_DELIMITER;
			if (_NameInHeader.IndexOf(parentNameWithRootCharacter) == 0)
			{
				//名称
				ParentIDInSource = subsystemDefinition.IDInSource;
				NameInHeader = _NameInHeader.Substring(parentNameWithRootCharacter.Length);
				//名称以外
				Label = _NameInHeader;
				if (_NameInHeader.IndexOf(K_FULLPATH_DELIMITER) < 0)
				{
					ParentEnabled = true;
				}
			}
		} //ValidateParent

	}
} //NordaTec.Components.ModelDef
