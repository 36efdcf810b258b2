/*
 * Holds up to seven definition managers, each created only when its flag is set in the DMs mask
 * given to the constructor and each handed this object as its owner. Managers that were not
 * created stay null, and every combined member checks for null and skips them. IsDirty,
 * ResetDirty, Remove, Clear and CopyFrom pass one call on to each present manager in the same
 * order, system through fixed-point. SpecifiedDM rebuilds the mask from whichever managers exist,
 * which lets the copy constructor create the same set before copying into it.
 */
using System;



namespace NordaTec.Components.ModelDef
{
	#region ModelDefinition Class
	internal class ModelDefinition : IDisposable
	{
		#region Fields
		/// <summary>
		/// Each manager field is null when its flag was missing from the constructor mask, and
		/// again after Dispose; the properties return these fields as they are, so callers must
		/// check for null.
		/// </summary>
		private BlockDefManager _BlockDefManager;
		private FixedPointDefManager _FixedPointDefManager;
		private ParameterDefManager _ParameterDefManager;
		private SFunctionDefManager _SFunctionDefManager;
		private SignalDefManager _SignalDefManager;
		private SubsystemDefManager _SubsystemDefManager;
		private SystemDefManager _SystemDefManager;
		#endregion

		#region Initializtion and Copy Functions

		private ModelDefinition()
		{
		}

		/// <summary>
		/// A flag test uses (specifiedDM &amp; flag) == flag, so only the managers named in the
		/// mask are built. For example, DMs.SysDM | DMs.SigDM creates the system and signal
		/// managers and leaves the other five null.
		/// </summary>
		public ModelDefinition(DMs specifiedDM = DMs.All)
		{
			if ((specifiedDM & DMs.SysDM) == DMs.SysDM)
			{
				this._SystemDefManager = new SystemDefManager(this);
			}

			if ((specifiedDM & DMs.SubDM) == DMs.SubDM)
			{
				this._SubsystemDefManager = new SubsystemDefManager(this);
			}

			if ((specifiedDM & DMs.SigDM) == DMs.SigDM)
			{
				this._SignalDefManager = new SignalDefManager(this);
			}

			if ((specifiedDM & DMs.PrmDM) == DMs.PrmDM)
			{
				this._ParameterDefManager = new ParameterDefManager(this);
			}

			if ((specifiedDM & DMs.SfDM) == DMs.SfDM)
			{
				this._SFunctionDefManager = new SFunctionDefManager(this);
			}

			if ((specifiedDM & DMs.BlkDM) == DMs.BlkDM)
			{
				this._BlockDefManager = new BlockDefManager(this);
			}

			if ((specifiedDM & DMs.FpDM) == DMs.FpDM)
			{
				this._FixedPointDefManager = new FixedPointDefManager(this);
			}
		}

		/// <summary>
		/// The source's SpecifiedDM is read before CopyFrom runs, so a null source throws here
		/// rather than being ignored. The new object gets managers for exactly the flags the source
		/// has, and their contents are then copied.
		/// </summary>
		public ModelDefinition(ModelDefinition modelDefinition)
			: this(modelDefinition.SpecifiedDM)
		{
			this.CopyFrom(modelDefinition, modelDefinition.SpecifiedDM);
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Set after the first Dispose call so that later calls release nothing again.
		/// </summary>
		private bool disposedValue = false; // 偵測多餘的呼叫

		// IDisposable 需要這個虛擬方法
		protected virtual void Dispose(bool disposing)
		{
			// Managers are released in the reverse of the constructor's creation order,
			// fixed-point first and system last. Each field is set to null so the properties and
			// SpecifiedDM report it as absent afterwards.
			if (!this.disposedValue)
			{
				if (disposing)
				{
					if (this._FixedPointDefManager != null)
					{
						this._FixedPointDefManager.Dispose();
						this._FixedPointDefManager = null;
					}

					if (this._BlockDefManager != null)
					{
						this._BlockDefManager.Dispose();
						this._BlockDefManager = null;
					}

					if (this._SFunctionDefManager != null)
					{
						this._SFunctionDefManager.Dispose();
						this._SFunctionDefManager = null;
					}

					if (this._ParameterDefManager != null)
					{
						this._ParameterDefManager.Dispose();
						this._ParameterDefManager = null;
					}

					if (this._SignalDefManager != null)
					{
						this._SignalDefManager.Dispose();
						this._SignalDefManager = null;
					}

					if (this._SubsystemDefManager != null)
					{
						this._SubsystemDefManager.Dispose();
						this._SubsystemDefManager = null;
					}

					if (this._SystemDefManager != null)
					{
						this._SystemDefManager.Dispose();
						this._SystemDefManager = null;
					}
				}
			}

			// Set whether or not disposing is true, so any later call, including Dispose(true),
			// skips the release block.
			this.disposedValue = true;
		}

		// 加入這個程式碼的目的在正確地實作處置 Pattern。
		public void Dispose()
		{
			// 請勿變更這個程式碼。請將清除程式碼放入上面的 Dispose(bool disposing) 中。
			Dispose(true);
		}

		#endregion

		#region Properties

		#region DefintionManager
		/// <summary>
		/// Returns the field directly, which is null when the manager was not requested or has been
		/// disposed.
		/// </summary>
		public BlockDefManager BlkDM
		{
			get
			{
				return this._BlockDefManager;
			}
		}

		public FixedPointDefManager FpDM
		{
			get
			{
				return this._FixedPointDefManager;
			}
		}

		public ParameterDefManager PrmDM
		{
			get
			{
				return this._ParameterDefManager;
			}
		}

		public SFunctionDefManager SfDM
		{
			get
			{
				return this._SFunctionDefManager;
			}
		}

		public SignalDefManager SigDM
		{
			get
			{
				return this._SignalDefManager;
			}
		}

		public SubsystemDefManager SubDM
		{
			get
			{
				return this._SubsystemDefManager;
			}
		}

		public SystemDefManager SysDM
		{
			get
			{
				return this._SystemDefManager;
			}
		}
		#endregion

		#region Unit IsDirty
		/// <summary>
		/// Returns true at the first present manager that reports dirty, checking from system to
		/// fixed-point. Absent managers count as clean, so an object with no managers is never
		/// dirty.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				if (this.IsSysDMDirty) return true;
				if (this.IsSubDMDirty) return true;
				if (this.IsSigDMDirty) return true;
				if (this.IsPrmDMDirty) return true;
				if (this.IsSfDMDirty) return true;
				if (this.IsBlkDMDirty) return true;
				if (this.IsFpDMDirty) return true;
				return false;
			}
		}

		/// <summary>
		/// The getter reports false when the manager is absent. The setter ignores the value when
		/// the manager is absent, and writes only when the value differs, so the manager's IsDirty
		/// setter is not called for an unchanged value.
		/// </summary>
		public bool IsSysDMDirty
		{
			get
			{
				if (this.SysDM == null) return false;
				return this.SysDM.IsDirty;
			}
			set
			{
				if (this.SysDM != null && this.SysDM.IsDirty != value)
				{
					this.SysDM.IsDirty = value;
				}
			}
		}

		public bool IsSubDMDirty
		{
			get
			{
				if (this.SubDM == null) return false;
				return this.SubDM.IsDirty;
			}
			set
			{
				if (this.SubDM != null && this.SubDM.IsDirty != value)
				{
					this.SubDM.IsDirty = value;
				}
			}
		}

		public bool IsSigDMDirty
		{
			get
			{
				if (this.SigDM == null) return false;
				return this.SigDM.IsDirty;
			}
			set
			{
				if (this.SigDM != null && this.SigDM.IsDirty != value)
				{
					this.SigDM.IsDirty = value;
				}
			}
		}

		public bool IsPrmDMDirty
		{
			get
			{
				if (this.PrmDM == null) return false;
				return this.PrmDM.IsDirty;
			}
			set
			{
				if (this.PrmDM != null && this.PrmDM.IsDirty != value)
				{
					this.PrmDM.IsDirty = value;
				}
			}
		}

		public bool IsSfDMDirty
		{
			get
			{
				if (this.SfDM == null) return false;
				return this.SfDM.IsDirty;
			}
			set
			{
				if (this.SfDM != null && this.SfDM.IsDirty != value)
				{
					this.SfDM.IsDirty = value;
				}
			}
		}

		public bool IsBlkDMDirty
		{
			get
			{
				if (this.BlkDM == null) return false;
				return this.BlkDM.IsDirty;
			}
			set
			{
				if (this.BlkDM != null && this.BlkDM.IsDirty != value)
				{
					this.BlkDM.IsDirty = value;
				}
			}
		}

		public bool IsFpDMDirty
		{
			get
			{
				if (this.FpDM == null) return false;
				return this.FpDM.IsDirty;
			}
			set
			{
				if (this.FpDM != null && this.FpDM.IsDirty != value)
				{
					this.FpDM.IsDirty = value;
				}
			}
		}

		#endregion

		#region SpecifiedDM
		/// <summary>
		/// Builds the mask by OR-ing one flag for each non-null manager. For example, with only the
		/// system and fixed-point managers present it returns DMs.SysDM | DMs.FpDM, and after
		/// Dispose it returns DMs.None.
		/// </summary>
		public DMs SpecifiedDM
		{
			get
			{
				DMs specifiedDM = DMs.None;
				if (this.SysDM != null)
				{
					specifiedDM |= DMs.SysDM;
				}
				if (this.SubDM != null)
				{
					specifiedDM |= DMs.SubDM;
				}
				if (this.SigDM != null)
				{
					specifiedDM |= DMs.SigDM;
				}
				if (this.PrmDM != null)
				{
					specifiedDM |= DMs.PrmDM;
				}
				if (this.SfDM != null)
				{
					specifiedDM |= DMs.SfDM;
				}
				if (this.BlkDM != null)
				{
					specifiedDM |= DMs.BlkDM;
				}
				if (this.FpDM != null)
				{
					specifiedDM |= DMs.FpDM;
				}
				return specifiedDM;
			}
		}
		#endregion

		#endregion

		#region Public Functions

		/// <summary>
		/// Clears every present manager's dirty flag through the setters above. An exception from
		/// one manager is swallowed without any report, and the managers after it keep their flags.
		/// </summary>
		public void ResetDirty()
		{
			try
			{
				this.IsSysDMDirty = false;
				this.IsSubDMDirty = false;
				this.IsSigDMDirty = false;
				this.IsPrmDMDirty = false;
				this.IsSfDMDirty = false;
				this.IsBlkDMDirty = false;
				this.IsFpDMDirty = false;
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Passes the same modelIndex to each present manager in turn. If one throws, the later
		/// managers are skipped while the earlier removals stay done, the exception goes to
		/// Error.Detect, and the method returns false.
		/// </summary>
		public bool Remove(int modelIndex)
		{
			try
			{
				if (this.SysDM != null)
				{
					this.SysDM.Remove(modelIndex);
				}

				if (this.SubDM != null)
				{
					this.SubDM.Remove(modelIndex);
				}

				if (this.SigDM != null)
				{
					this.SigDM.Remove(modelIndex);
				}

				if (this.PrmDM != null)
				{
					this.PrmDM.Remove(modelIndex);
				}

				if (this.SfDM != null)
				{
					this.SfDM.Remove(modelIndex);
				}

				if (this.BlkDM != null)
				{
					this.BlkDM.Remove(modelIndex);
				}

				if (this.FpDM != null)
				{
					this.FpDM.Remove(modelIndex);
				}

				return true;
			}
			catch (Exception e)
			{
				Error.Detect(e);
				return false;
			}
		}

		/// <summary>
		/// Follows the same pattern as Remove: it stops at the first manager that throws, keeps any
		/// clears already made, reports through Error.Detect and returns false.
		/// </summary>
		public bool Clear()
		{
			try
			{
				if (this.SysDM != null)
				{
					this.SysDM.Clear();
				}

				if (this.SubDM != null)
				{
					this.SubDM.Clear();
				}

				if (this.SigDM != null)
				{
					this.SigDM.Clear();
				}

				if (this.PrmDM != null)
				{
					this.PrmDM.Clear();
				}

				if (this.SfDM != null)
				{
					this.SfDM.Clear();
				}

				if (this.BlkDM != null)
				{
					this.BlkDM.Clear();
				}

				if (this.FpDM != null)
				{
					this.FpDM.Clear();
				}

				return true;
			}
			catch (Exception e)
			{
				Error.Detect(e);
				return false;
			}
		}

		/// <summary>
		/// Does nothing when the source is null, is this object, or the mask is DMs.None. A manager
		/// is copied only when its flag is in the mask and both objects have that manager, so gaps
		/// on either side are skipped silently. For example, with the mask SysDM | SigDM and no
		/// signal manager here, only the system manager is copied.
		/// </summary>
		public void CopyFrom(ModelDefinition modelDefinition, DMs specifiedDM = DMs.All)
		{
			if (modelDefinition == null) return;
			if (modelDefinition == this) return;
			if (specifiedDM == DMs.None) return;
			try
			{
				if ((specifiedDM & DMs.SysDM) == DMs.SysDM && this.SysDM != null && modelDefinition.SysDM != null)
				{
					this.SysDM.CopyFrom(modelDefinition.SysDM);
				}

				if ((specifiedDM & DMs.SubDM) == DMs.SubDM && this.SubDM != null && modelDefinition.SubDM != null)
				{
					this.SubDM.CopyFrom(modelDefinition.SubDM);
				}

				if ((specifiedDM & DMs.SigDM) == DMs.SigDM && this.SigDM != null && modelDefinition.SigDM != null)
				{
					this.SigDM.CopyFrom(modelDefinition.SigDM);
				}

				if ((specifiedDM & DMs.PrmDM) == DMs.PrmDM && this.PrmDM != null && modelDefinition.PrmDM != null)
				{
					this.PrmDM.CopyFrom(modelDefinition.PrmDM);
				}

				if ((specifiedDM & DMs.SfDM) == DMs.SfDM && this.SfDM != null && modelDefinition.SfDM != null)
				{
					this.SfDM.CopyFrom(modelDefinition.SfDM);
				}

				if ((specifiedDM & DMs.BlkDM) == DMs.BlkDM && this.BlkDM != null && modelDefinition.BlkDM != null)
				{
					this.BlkDM.CopyFrom(modelDefinition.BlkDM);
				}

				if ((specifiedDM & DMs.FpDM) == DMs.FpDM && this.FpDM != null && modelDefinition.FpDM != null)
				{
					this.FpDM.CopyFrom(modelDefinition.FpDM);
				}
			}
			catch (Exception e)
			{
				Error.Detect(e);
			}
		}
		#endregion
	}
	#endregion
}
