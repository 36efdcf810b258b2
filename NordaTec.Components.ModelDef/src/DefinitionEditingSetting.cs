namespace NordaTec.Components.ModelDef
{
    /// <summary>
    /// Представляет хранимые и загружаемые данные для окна редактирования параметров и сигналов.
    /// </summary>
    public class DefinitionEditingSetting : FormSetting
    {
        #region fields
        /// <summary>
        /// Положение разделительной линии базового контейнера 
        /// </summary>
        private int _BaseSplitterDistance = -1; // -1: Не используется

        /// <summary>
        /// Положение разделительной линии контейнера левой панели
        /// </summary>
        private int _TreeViewSplitterDistance = -1; // -1: Не  используется

        /// <summary>
        /// Положение разделительной линии контейнера сигнальной панели
        /// </summary>
        private int _SigSplitterDistance = -1; // -1: Не используется

        /// <summary>
        /// Положение разделительной линии контейнера панели параметров
        /// </summary>
        private int _PrmSplitterDistance = -1; // -1: Не используется
        #endregion fields
        #region constructors
        /// <summary>
        /// Создает экземпляр класса DefinitionEditingSetting.
        /// </summary>
        public DefinitionEditingSetting()
        {
        }
        #endregion constructors

        #region properties
        /// <summary>
        /// Положение разделительной линии базового контейнера
        /// </summary>
        public int BaseSplitterDistance
        {
            get
            {
                return _BaseSplitterDistance;
            }
            set
            {
                _BaseSplitterDistance = value;
            }
        }

        /// <summary>
        /// Положение разделительной линии контейнера левой панели
        /// </summary>
        public int TreeViewSplitterDistance
        {
            get
            {
                return _TreeViewSplitterDistance;
            }
            set
            {
                _TreeViewSplitterDistance = value;
            }
        }

        /// <summary>
        /// Положение разделительной линии контейнера сигнальной панели
        /// </summary>
        public int SignalSplitterDistance
        {
            get
            {
                return _SigSplitterDistance;
            }
            set
            {
                _SigSplitterDistance = value;
            }
        }

        /// <summary>
        /// Положение разделительной линии контейнера панели параметров
        /// </summary>
        public int ParameterSplitterDistance
        {
            get
            {
                return _PrmSplitterDistance;
            }
            set
            {
                _PrmSplitterDistance = value;
            }
        }
        #endregion properties
        #region methods
        /// <summary>
        /// Копирует переданные данные в данный экземпляр.
        /// </summary>
        /// <param name="setting"></param>
        public void CopyFrom(DefinitionEditingSetting setting)
        {
            // Copies the base window settings first and then the four splitter positions; a -1
            // copied from the source stays "not used".
            base.CopyFrom(setting);
            BaseSplitterDistance = setting.BaseSplitterDistance;
            TreeViewSplitterDistance = setting.TreeViewSplitterDistance;
            SignalSplitterDistance = setting.SignalSplitterDistance;
            ParameterSplitterDistance = setting.ParameterSplitterDistance;
        }
        #endregion methods

        #region internal methods
        /// <summary>
        /// Получает данные переданной формы и сохраняет их.
        /// </summary>
        /// <param name="form"></param>
        internal void GetPropertyFrom(DefinitionEditing form)
        {
            base.GetPropertyFrom(form);
            // Reads the live positions of all four splitters so that SetPropertyTo can restore
            // them when the window next opens.
            BaseSplitterDistance = form.SplitContainerBase.SplitterDistance;
            TreeViewSplitterDistance = form.SplitContainerTreeView.SplitterDistance;
            SignalSplitterDistance = form.SplitContainerSig.SplitterDistance;
            ParameterSplitterDistance = form.SplitContainerPrm.SplitterDistance;
        }

        /// <summary>
        /// Устанавливает переданной форме хранимые данные.
        /// </summary>
        /// <param name="form"></param>
        internal void SetPropertyTo(DefinitionEditing form)
        {
            base.SetPropertyTo(form);
            // A negative value means no position was ever stored, so the designer's splitter
            // position is left alone; zero counts as a real position and is applied.
            if (_BaseSplitterDistance > -1)
            {
                // Each splitter is restored on its own, so a window can get back some positions
                // and keep its designer defaults for the rest.
                form.SplitContainerBase.SplitterDistance = _BaseSplitterDistance;
            }
            if (_TreeViewSplitterDistance > -1)
            {
                form.SplitContainerTreeView.SplitterDistance = _TreeViewSplitterDistance;
            }
            if (_SigSplitterDistance > -1)
            {
                form.SplitContainerSig.SplitterDistance = _SigSplitterDistance;
            }
            if (_PrmSplitterDistance > -1)
            {
                form.SplitContainerPrm.SplitterDistance = _PrmSplitterDistance;
            }
        }
        #endregion internal methods
    }
}
