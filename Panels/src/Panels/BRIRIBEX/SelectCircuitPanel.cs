/*
 * A console panel that lists circuit IDs read from a circuits XML file in a drop-down and, when
 * the user picks one, passes it to the enclosing form if that form implements ICircuitSelect. The
 * constructor fills the list with a "none" entry followed by the names from GetCircuitIDs.
 * CircuitIndex selects an entry from code. Label font and color are saved to and restored from XML
 * through ReadWrite. Setting them or APID marks the panel dirty until the next ReadWrite clears
 * the flag. The drop-down handlers reapply the label color to the combo's text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Drawing;

using Console.Shared;

using DevExpress.XtraBars;

namespace Panels.BRIRIBEX
{
    [ConsolePanelAttribute()]    
    [DisplayNameLocalizedAttribute(typeof(Resource1), "SELECT_CIRCUIT")]
    public partial class SelectCircuitPanel : ConsolePanelBase, IConsolePanel, IXmlNodeSerialize, IAutomationSupport
    {
        public SelectCircuitPanel()
        {
            InitializeComponent();
            string[] sDataArray = this.GetCircuitIDs();
            // The array is one longer than the names so that slot 0 holds the "none" entry; with
            // names A and B it becomes [none, A, B], and name i lands at i+1.
            string[] sControlDataArray = new String[sDataArray.Length+1];
            sControlDataArray[0] = Resource1.CUR_CIRCUIT_NONE;
            for ( int iInc = 0; iInc < sDataArray.Length; iInc++)
            {
                sControlDataArray[iInc+1] = sDataArray[iInc];
            }
            this.cboCirIDs.DataSource = sControlDataArray;
        }

        /// <summary>
        /// A circuit with no mode element reads as "", which has no "Slave of" at position 0, so
        /// that circuit is kept. A load or parse failure is swallowed, and the names collected
        /// before it are returned, possibly none.
        /// </summary>
        private string[] GetCircuitIDs()
        {
            List<string> _circuitNames = new List<string>();
            XmlDocument xmldoc = new XmlDocument();
            // With a null resolver, loading does not fetch external resources referenced by the
            // document.
            xmldoc.XmlResolver = null;
            string file = INI.Read("", "$SUPPORTDIR\\Circuits.xml", "");

            try
            {
                xmldoc.Load(file);
                XmlNodeList nodes = xmldoc.SelectNodes("circuits/circuit");
                foreach (XmlElement node in nodes)
                {
                    string name = Xml.ReadChildElement<string>(node, "name", "");
                    // A check for "does not begin with": a mode of "Slave of X" is dropped, while
                    // "Master, Slave of X" is kept because the phrase is not at index 0.
                    if (Xml.ReadChildElement<string>(node, "mode", "").IndexOf("Slave of") != 0)
                    {
                        _circuitNames.Add(name);
                    }
                }
            }
            catch (Exception)
            {
            }
            return _circuitNames.ToArray();
        }

        /// <summary>
        /// Returning null means this panel supplies no popup menu of actions.
        /// </summary>
        PopupMenu IConsolePanel.Actions
        {
            get { return null; }
        }

        int _CircuitIndex = -1;
        public int CircuitIndex
        {
            set
            {
                _CircuitIndex = value;
                string CircuitID;
                // -1 maps to the "none" entry, and any other index is turned into an ID by BcTS.
                // Items are matched case-insensitively by their text. If nothing matches, the
                // current selection stays as it is, though _CircuitIndex still takes the new
                // value.
                if (-1 == _CircuitIndex)
                {
                    CircuitID = Resource1.CUR_CIRCUIT_NONE;
                }
                else
                {
                    CircuitID = BcTS.GetCircuitIDFromIndex(_CircuitIndex);
                }
                foreach (object obj in this.cboCirIDs.Items)
                {
                    if (String.Compare(CircuitID, obj.ToString(), true) == 0)
                    {
                        this.cboCirIDs.SelectedItem = obj;
                        break;
                    }
                }
            }
        }

        bool _Dirty = false;
        public bool IsDirty
        {
            get
            {
                return _Dirty;
            }
            set
            {
                _Dirty = value;
            }
        }

        void IConsolePanel.OnMessage(string Message)
        {
        }

        void IConsolePanel.OnUpdateData()
        {
        }

        void IConsolePanel.OnUpdateUI()
        {
        }

        bool _ReadOnly = false;
        public bool ReadOnly
        {
            get
            {
                return _ReadOnly;
            }
            set
            {
                _ReadOnly = value;
            }
        }

        string _ID = "";
        [ConsoleBrowsable(true, false)]
        [DisplayNameLocalized(typeof(Resources), "APID")]
        [DescriptionLocalized(typeof(Resources), "APID_DESC")]
        public string APID
        {
            get
            {
                return _ID;
            }
            set
            {
                // The panel is removed from AutomatedProperties while it still has the old ID and
                // added back once the new ID is set.
                AutomatedProperties.Remove(this);
                _ID = value;
                AutomatedProperties.Add(this);
                IsDirty = true;
            }
        }
        public IAutomationSupport AutomationParent
        {
            get; set;
        }

        /// <summary>
        /// For IXmlNodeSerializable
        /// </summary>
        void IXmlNodeSerialize.ReadWrite(bool Read, XmlNode node)
        {
            // On read, missing LabelColor or LabelFont elements leave the current values
            // unchanged. On write, both are appended as new child elements of node. The color goes
            // through ColorConverter's culture-dependent strings, while the font uses invariant
            // strings.
            FontConverter fc = new FontConverter();
            ColorConverter cc = new ColorConverter();

            Xml.ReadWritePropertyElement<string>(Read, node, this, "APID", "");

            if (Read)
            {
                XmlNode labelColor = node.SelectSingleNode("LabelColor");
                if (labelColor != null)
                {
                    this.LabelColor = (Color)cc.ConvertFromString(labelColor.InnerText);
                }
                labelColor = node.SelectSingleNode("LabelFont");
                if (labelColor != null)
                {
                    this.LabelFont = fc.ConvertFromInvariantString(labelColor.InnerText) as Font;
                }
            }
            else
            {
                XmlNode labelColorElement = node.OwnerDocument.CreateElement("LabelColor");
                labelColorElement.InnerText = cc.ConvertToString(this.LabelColor);
                node.AppendChild(labelColorElement); 
                labelColorElement = node.OwnerDocument.CreateElement("LabelFont");
                labelColorElement.InnerText = fc.ConvertToInvariantString(this.LabelFont);
                node.AppendChild(labelColorElement); 
            }
            // The LabelColor and LabelFont setters set _Dirty while a read is applied, so the flag
            // is cleared only after both directions finish.
            this._Dirty = false;
        }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(Resource1), "SELECT_CIRCUIT_LABEL_FONT")]
        [DescriptionLocalized(typeof(Resource1), "SELECT_CIRCUIT_LABEL_FONT_DESC")]
        [ConsoleBrowsable(true, false)]
        public Font LabelFont
        {
            get
            {
                return this.lblSelectedCir.Font;
            }
            set
            {
                // The combo shares the label's font so both controls change together.
                this.lblSelectedCir.Font = value;
                this.cboCirIDs.Font = value;
                this._Dirty = true;
            }
        }

        [CategoryLocalized(typeof(Console.Shared.Resources), "CATEGORY_APPEARANCE")]
        [DisplayNameLocalized(typeof(Resource1), "SELECT_CIRCUIT_LABEL_COLOR")]
        [DescriptionLocalized(typeof(Resource1), "SELECT_CIRCUIT_LABEL_COLOR_DESC")]
        [ConsoleBrowsable(true, false)]
        public Color LabelColor
        {
            get
            {
                return this.lblSelectedCir.ForeColor;
            }
            set
            {
                this.lblSelectedCir.ForeColor = value;
                // The combo text takes the color only when its ARGB value differs from the combo
                // background and the color is not Transparent. Otherwise the combo keeps its
                // previous text color. Comparing ARGB values means a named color and an equal
                // numeric color count as the same.
                if (value.ToArgb() != this.cboCirIDs.BackColor.ToArgb() && value.Name != "Transparent")
                {
                    this.cboCirIDs.ForeColor = value;
                }
                this._Dirty = true;
            }
        }

        private void cboCirIDs_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                ICircuitSelect circuitSelect = null;
                // Two levels up: the form that contains this panel's own form. While the
                // constructor sets DataSource, the panel has no parent yet, so no circuit is sent
                // then.
                if (null != this.ParentForm && this.ParentForm.ParentForm is ICircuitSelect)
                {
                    circuitSelect = this.ParentForm.ParentForm as ICircuitSelect;
                }

                if (circuitSelect != null)
                {
                    string CircuitID = this.cboCirIDs.Text;
                    // The "none" entry is sent as an empty ID. Any exception from the lookup or
                    // from SetCircuit is swallowed.
                    if (CircuitID == Resource1.CUR_CIRCUIT_NONE)
                    {
                        CircuitID = "";
                    }
                    circuitSelect.SetCircuit(CircuitID);
                }
            }
            catch { }
        }

        private void cboCirIDs_DropDownClosed(object sender, EventArgs e)
        {
            // The same color tests as the LabelColor setter, repeated once the list closes.
            if (this.LabelColor.ToArgb() != this.cboCirIDs.BackColor.ToArgb())
            {
                if (this.LabelColor.Name != "Transparent")
                {
                    this.cboCirIDs.ForeColor = LabelColor;
                }
            }
        }

        private void cboCirIDs_DropDown(object sender, EventArgs e)
        {
            //openning the drop down list causes the text color to get reset
            if (this.LabelColor.ToArgb() != this.cboCirIDs.BackColor.ToArgb())
            {
                if (this.LabelColor.Name != "Transparent")
                {
                    this.cboCirIDs.ForeColor = LabelColor;
                }
            }
        }
    }
}
