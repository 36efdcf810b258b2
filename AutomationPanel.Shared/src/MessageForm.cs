/*
 * Edits a command string made of a destination and a message in two combo boxes. The constructor
 * reads CmdList.cfg into a map from each destination to its messages; the map holds an empty entry
 * plus one mailslot path per block. The destination box is bound to the map's keys, and selecting
 * a destination refills the message box. DestinationAndMessage joins the two texts either as a URL
 * query or as destination>>message, and its setter splits such a string back. Two context-menu
 * entries insert a channel or procedure name chosen through Displays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Collections.Specialized;
using Console.Shared;

namespace Console.Shared
{
    public class MessageForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Recomputed each time the menu opens, from whether that menu already holds the select
        /// entries.
        /// </summary>
        bool _bSelectMenuItemsAdded;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private System.Windows.Forms.ComboBox comboBoxDest;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxMessage;

        public String DestinationAndMessage
        {
            get
            {
                string strDestPart = Destination;
                string strMessagePart = Message;
                string result = strMessagePart;

                if( strDestPart.StartsWith( "http", StringComparison.OrdinalIgnoreCase ) )
                {
                    // URL
                    result = strDestPart;
                    if( !string.IsNullOrEmpty(strMessagePart) )
                    {
                        result += "?";
                        result += strMessagePart;
                    }
                }
                else if (!string.IsNullOrEmpty(strDestPart) ||
                         !strMessagePart.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    // Mailslot>>Message or regular text
                    result = string.Format("{0}>>{1}", strDestPart, strMessagePart);
                }

                return result;
            }
            set
            {
                // parse string here
                string strToParse = value as string;

                int nTokenIndex = -1;
                string strToken = "?";
                // Splits at the first separator: '?' for text starting with "http", otherwise
                // ">>". For example, ">>START" gives destination "" and message "START". A null
                // value throws here.
                if( strToParse.StartsWith( "http", StringComparison.OrdinalIgnoreCase ) )
                {
                    // URLs
                    nTokenIndex = strToParse.IndexOf( strToken );
                }
                else
                {
                    // Mailslots
                    strToken = ">>";
                    nTokenIndex = strToParse.IndexOf( ">>" );
                }

                if( nTokenIndex != -1 )
                {
                    // Destination is set first. If that changes comboBoxDest's selection, its
                    // handler resets the message box, so Message is applied after it.
                    Destination = strToParse.Substring( 0, nTokenIndex );
                    Message = strToParse.Substring( nTokenIndex + strToken.Length );
                }
                else
                {
                    // With no separator the whole text becomes the destination, so a message-only
                    // URL from the getter comes back here as a destination.
                    Destination = strToParse;
                    Message = "";
                }
            }
        }

        private string Destination
        {
            get
            {
                return comboBoxDest.Text;
            }

            set
            {
                // When clearing the selection changes the index, comboBoxDest_SelectedIndexChanged
                // runs and empties the message list.
                comboBoxDest.SelectedItem = null;
                comboBoxDest.Text = value;
            }
        }

        private string Message
        {
            get
            {
                return comboBoxMessage.Text;
            }
            set
            {
                comboBoxMessage.SelectedItem = null;
                comboBoxMessage.Text = value;
            }
        }

        /// <summary>
        /// The keys are "" with an empty list, plus each mailslot path from ReadCommandList; each
        /// mailslot list starts with an empty entry.
        /// </summary>
        Dictionary<string, StringCollection> _mapDestToMessages = new Dictionary<string, StringCollection>();

        public MessageForm()
        {
            InitializeComponent();

            ReadCommandList( ref _mapDestToMessages );

            StringCollection scKeys = new StringCollection();
            scKeys.AddRange( _mapDestToMessages.Keys.ToArray() );
            comboBoxDest.DataSource = scKeys;
            // The handler is attached after binding, so an index change raised by the binding
            // itself does not fill the message box.
            comboBoxDest.SelectedIndexChanged += comboBoxDest_SelectedIndexChanged;
            comboBoxMessage.Properties.BeforeShowMenu += Properties_BeforeShowMenu;
        }

        private void Properties_BeforeShowMenu( object sender, DevExpress.XtraEditors.Controls.BeforeShowMenuEventArgs e )
        {
            // BeforeShowMenu fires on every opening, so the two select items are added whenever
            // the menu shown does not already hold them.
            _bSelectMenuItemsAdded = e.Menu.Items.Cast<DevExpress.Utils.Menu.DXMenuItem>().Any( item => item.Caption == Resources.SELECT_CHANNEL );
            if( !_bSelectMenuItemsAdded )
            {
                // Adding to the context menu
                DevExpress.Utils.Menu.DXMenuItem mi = new DevExpress.Utils.Menu.DXMenuItem(Resources.SELECT_CHANNEL, this.menuSelectChannel_Click );
                // BeginGroup draws a separator above the two added entries.
                mi.BeginGroup = true;
                e.Menu.Items.Add( mi );
                mi = new DevExpress.Utils.Menu.DXMenuItem(Resources.SELECT_PROCEDURE, this.menuSelectProcedure_Click );
                e.Menu.Items.Add( mi );

                _bSelectMenuItemsAdded = true;
            }
        }

        private void menuSelectProcedure_Click( object sender, EventArgs e )
        {
            string strNewProc = "";
            // Only a true result inserts the name, which replaces the selected text or goes in at
            // the caret.
            bool bSelect = Displays.SelectProcedure( ref strNewProc );
            if( bSelect )
                comboBoxMessage.SelectedText = strNewProc;
        }

        private void menuSelectChannel_Click( object sender, EventArgs e )
        {
            StringBuilder sbChannelName = new StringBuilder( calneNixLimits.MAX_CHANNAME_CHARS );
            // The builder's capacity is passed as the maximum length, and only a return of 1
            // inserts the name.
            int n = Displays.SelectChannelNameEx( "", sbChannelName, sbChannelName.Capacity, 4u, INI.IsSolutionBcTS(), "" );
            if( 1 == n )
                comboBoxMessage.SelectedText = sbChannelName.ToString();
        }

        private void comboBoxDest_SelectedIndexChanged(object sender, EventArgs e)
        {
            StringCollection scMessages = new StringCollection();

            // No selection empties the list. A selected key was copied from the map, so the lookup
            // finds it.
            if( comboBoxDest.SelectedItem != null )
            {
                string strDest = ( string )comboBoxDest.SelectedItem;
              
                scMessages = _mapDestToMessages[strDest];
            }

            comboBoxMessage.Properties.Items.BeginUpdate();
            comboBoxMessage.Properties.Items.Clear();
            comboBoxMessage.Properties.Items.AddRange( scMessages );
            comboBoxMessage.Properties.Items.EndUpdate();

            comboBoxMessage.SelectedItem = null;
        }

        /// <summary>
        /// Lines between "$MAILSLOT &lt;name&gt;" and "$END-MAILSLOT" become that mailslot's
        /// messages, and other lines are skipped. For example, "$MAILSLOT Pump", "START",
        /// "$END-MAILSLOT" adds the key "\\.\mailslot\Pump" with ["", "START"]. A "$MAILSLOT" line
        /// with no space is ignored.
        /// </summary>
        public static void ReadCommandList( ref Dictionary<string, StringCollection> mapMailslotToMessages )
        {
            // Dictionary.Add throws on a repeated key, and the catch below handles only
            // FileNotFoundException.
            mapMailslotToMessages.Add( "", new StringCollection() );

            string strFile = INI.Read( "Dummy", "$SYSTEMDIR\\CmdList.cfg", "" );

            try
            {
                string strCurMailslot = "";
                StringCollection strcCurMessages = null;
                using (StreamReader sr = new StreamReader(strFile, Encoding.Default))
                {
                    while (!sr.EndOfStream)
                    {
                        // Reading the File//
                        string lineofCmds = sr.ReadLine();

                        if( lineofCmds.StartsWith( "$MAILSLOT" ) )
                        {
                            int nIndex = lineofCmds.IndexOf( ' ' );
                            if( -1 != nIndex )
                            {
                                strCurMailslot = "\\\\.\\mailslot\\" + lineofCmds.Substring( nIndex + 1 );
                                strcCurMessages = new StringCollection();
                                strcCurMessages.Add( "" );
                            }
                        }
                        else if( lineofCmds.StartsWith( "$END-MAILSLOT" ) )
                        {
                            mapMailslotToMessages.Add( strCurMailslot, strcCurMessages );
                            strCurMailslot = "";
                            strcCurMessages = null;
                        }
                        else if( !string.IsNullOrEmpty( strCurMailslot ) )
                        {
                            strcCurMessages.Add( lineofCmds );
                        }
                    }
                }
            }
            catch (FileNotFoundException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK and Cancel carry DialogResult values, so in a modal form a click closes it with that
        /// result.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxDest = new System.Windows.Forms.ComboBox();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxMessage = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMessage.Properties)).BeginInit();
            this.SuspendLayout();
            //
            // labelControl1
            //
            this.labelControl1.Location = new System.Drawing.Point(12, 15);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(58, 13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "Destination:";
            //
            // labelControl2
            //
            this.labelControl2.Location = new System.Drawing.Point(12, 45);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(46, 13);
            this.labelControl2.TabIndex = 2;
            this.labelControl2.Text = "Message:";
            //
            // comboBoxDest
            //
            this.comboBoxDest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDest.FormattingEnabled = true;
            this.comboBoxDest.Location = new System.Drawing.Point(120, 15);
            this.comboBoxDest.Name = "comboBoxDest";
            this.comboBoxDest.Size = new System.Drawing.Size(455, 21);
            this.comboBoxDest.TabIndex = 6;
            //
            // btnOK
            //
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(409, 84);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            //
            // btnCancel
            //
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(500, 84);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            //
            // comboBoxMessage
            //
            this.comboBoxMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxMessage.Location = new System.Drawing.Point(120, 45);
            this.comboBoxMessage.Name = "comboBoxMessage";
            this.comboBoxMessage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxMessage.Properties.Sorted = true;
            this.comboBoxMessage.Size = new System.Drawing.Size(455, 20);
            this.comboBoxMessage.TabIndex = 7;
            //
            // MessageForm
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(587, 119);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.comboBoxDest);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.comboBoxMessage);
            this.MinimumSize = new System.Drawing.Size(589, 146);
            this.Name = "MessageForm";
            this.Text = "MessagesEditor";
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMessage.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
