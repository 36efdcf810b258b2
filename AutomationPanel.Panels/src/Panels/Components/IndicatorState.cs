/*
 * An IndicatorState holds one value-keyed display state of an indicator tile: a number, a text,
 * two colors and an image path, all editable in a property grid. Each setter writes only a
 * differing value, then NotifyPropertyChanged marks the state dirty and raises PropertyChanged,
 * which the owning ObservableCollectionWithItemNotify turns into its Changed flag. Value also
 * refuses any number within 0.000001 of another state in Collection, and SetInitialValue picks a
 * number above the current largest. The constructor builds a popup menu whose remove item asks
 * ParentTile to drop this state.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Console.Shared;
using System.Drawing;
using DevExpress.XtraBars;

namespace Console.Panels.Components
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class IndicatorState : IComparable<IndicatorState>, INotifyPropertyChanged, IPropertyManagerSupport
    {

        
        private PopupMenu _menuPMState;
         private BarManager _barmanager;

        /// <summary>
        /// Each state gets its own BarManager to own the remove item and the popup menu that
        /// ContextMenuActions exposes.
        /// </summary>
        public IndicatorState() {
                _barmanager = new BarManager();
                
            var removeState = new BarButtonItem(_barmanager, PanelsResources.REMOVESTATE);
                _menuPMState = new PopupMenu(_barmanager);

            removeState.ItemClick += new ItemClickEventHandler(MenuItemRemoveState_Click);
            _menuPMState.AddItem(removeState);
            
        }

        private void MenuItemRemoveState_Click(object sender, EventArgs e)
        {
            // A state with no ParentTile ignores the menu click.
            ParentTile?.RemoveState(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal IndicatorPanelIndicator ParentTile;
        private bool _Dirty = false;
        /// <summary>
        /// Set by every property change and cleared only when other code assigns false.
        /// </summary>
        internal bool IsDirty { get { return _Dirty; } set { _Dirty = value; } }

        private void NotifyPropertyChanged(String info)
        {
            _Dirty = true;
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private double _Value;
        [DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_STATE_VALUE")]
        [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_STATE_VALUE_DESC")]
        [ConsoleBrowsable(true,false)]
        public double Value
        {
            get { return _Value; }
            set
            {
                // Both checks must pass. A number within 0.000001 of another state's value is
                // ignored without notice: if another state holds 2, setting 2.0000001 keeps the
                // current value.
                if (_Value != value && !DuplicateValue(value))
                {
                    _Value = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// Skips this state by reference, so re-checking its own value is not a duplicate. With no
        /// Collection, every value is accepted.
        /// </summary>
        private bool DuplicateValue(double value)
        {
            if (Collection != null)
            {
                foreach (IndicatorState item in Collection)
                {
                    if (!ReferenceEquals(item, this) && Math.Abs(item.Value - value) < 0.000001)
                    {
                        return true;

                    }
                }
            }
            return false;
        }

        private string _Text = "";
        [DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_STATE_TEXT")]
        [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_STATE_TEXT_DESC")]
        [ConsoleBrowsable(true,false)]
        public string Text
        {
            get { return _Text; }
            set {
                if (_Text != value)
                {
                    _Text = value;
                    NotifyPropertyChanged("Text");
                }
            }
        }
        internal string TextView
        {
            // Computed on each read from _Text through TranslateString, then ReplaceChannelValues,
            // so the stored Text stays unprocessed.
            get { return _Text.TranslateString().ReplaceChannelValues(); }
        }


        private Color _BackgroundColor = Color.DarkGray;
        [DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_STATE_BACKGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_STATE_BACKGROUND_COLOR_DESC")]
        [ConsoleBrowsable(true,false)]
        public Color BackgroundColor
        {
            get { return _BackgroundColor; }
            set
            {
                if (_BackgroundColor != value)
                {
                    _BackgroundColor = value;
                    NotifyPropertyChanged("BackgroundColor");
                }
            }
        }

        private Color _ForegroundColor = Color.Black;
        [DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_STATE_FOREGROUND_COLOR")]
        [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_STATE_FOREGROUND_COLOR_DESC")]
        [ConsoleBrowsable(true,false)]
        public Color ForegroundColor
        {
            get { return _ForegroundColor; }
            set
            {
                if (_ForegroundColor != value)
                {
                    _ForegroundColor = value;
                    NotifyPropertyChanged("ForegroundColor");
                }
            }
        }

        private string _ImagePath = "";
        [Editor(typeof(FilePathEditor), typeof(UITypeEditor))]
        [DisplayNameLocalized(typeof(PanelsResources), "INDICATOR_STATE_IMAGE_PATH")]
        [DescriptionLocalized(typeof(PanelsResources), "INDICATOR_STATE_IMAGE_PATH_DESC")]
        [ConsoleBrowsable(true,false)]
        public string ImagePath
        {
            get { return _ImagePath; }
            set
            {
                if (_ImagePath != value)
                {
                    _ImagePath = value;
                    NotifyPropertyChanged("ImagePath");
                }
            }
        }

        /// <summary>
        /// Assigned only inside the assembly. DuplicateValue and SetInitialValue read it, so both
        /// see no siblings until it is set.
        /// </summary>
        public ObservableCollectionWithItemNotify<IndicatorState> Collection { get; internal set; }

        public PopupMenu ContextMenuActions
        {
            get { return _menuPMState; }
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// Sorting states orders them by Value, ascending.
        /// </summary>
        public int CompareTo(IndicatorState other)
        {
            return (Value.CompareTo(other.Value));
        }

        /// <summary>
        /// Starting at -1 makes an absent or empty collection yield Math.Round(0) = 0, as do
        /// collections whose values are all below -1. With values 2 and 5.4, the result is
        /// Math.Round(6.4) = 6. The result is always more than half above the largest value, so it
        /// cannot hit the duplicate check. The assignment goes through the Value setter, so it
        /// notifies like any edit.
        /// </summary>
        internal void SetInitialValue()
        {
            double biggerValue = -1;

            if (Collection != null)
            {
                foreach (IndicatorState item in Collection)
                {
                    if (item.Value > biggerValue)
                    {
                        biggerValue = item.Value;
                    }
                }
            }
            double newValue = Math.Round(biggerValue + 1);
            this.Value = newValue;
        }
    }
}
