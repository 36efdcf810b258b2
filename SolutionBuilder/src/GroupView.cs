/*
 * Adds removal, clipboard cut and copy, the export command, and a way for derived views to put
 * command buttons in the popup menu. Cut and copy serialize the context item into a memory stream
 * that is put on the clipboard under the collection's CopyPasteFormat, which Paste hands back to
 * the collection. Added buttons carry a command string in Tag and send their clicks through
 * HandleCommand.
 */
using System;
using DevExpress.XtraEditors;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SolutionData;
using DevExpress.Utils;
using DevExpress.XtraBars;
using System.IO;
using Console.Shared;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using SolutionEditors;
using System.ComponentModel;
using DevExpress.XtraNavBar;
using DevExpress.XtraNavBar.ViewInfo;
using System.Runtime.Serialization.Formatters.Binary;
using DevExpress.XtraTreeList.Nodes;

namespace SolutionBuilder
{
    public partial class GroupView
    {
        /// <summary>
        /// Shared highlight color, also used by the TreeList adapter for focused cells.
        /// </summary>
        public static Color ThemeSelectionColor = Color.FromArgb(0xCE, 0xDD, 0xF5);

        #region GroupViewEvents

        /// <summary>
        /// Derived views veto removal by returning false; it is also checked before a cut.
        /// </summary>
        public virtual bool CanRemove(SolutionItem si)
        {
            return true;
        }
        /// <summary>
        /// Unsubscribes first so the item's property changes no longer touch the tree, then removes
        /// it and records an undo entry; the node goes away through Collection_BeforeRemove when
        /// the list raises it, and _ContextItem is cleared.
        /// </summary>
        public virtual void RemoveItem(object Item)
        {
            if ( !CanRemove(Item as SolutionItem) )
                return;

            INotifyPropertyChanged ip = Item as INotifyPropertyChanged;
            if ( ip != null ) ip.PropertyChanged -= new PropertyChangedEventHandler(Item_PropertyChanged);

            _Collection.Remove(Item);
            _ContextItem = null;
            AddUndo(new UndoAddRemove(_Collection, false, Item, null, null));
        }
        /// <summary>
        /// Cut is a copy followed by RemoveItem; any failure shows one error message.
        /// </summary>
        private void CutCopy(bool Cut)
        {
            if ( Cut && !CanRemove(Item as SolutionItem) )
                return;
             
            try
            {
                SolutionData.SolutionItem si = ContextSolutionItem;

                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ms = new MemoryStream();

                bf.Serialize( ms, si );
                ms.Seek( 0, SeekOrigin.Begin );  // the paste reads the stream from its start

                DataObject o = new DataObject();
                o.SetData( _Collection.CopyPasteFormat, ms );

                Clipboard.SetDataObject(o, true);

                if (Cut)
                    RemoveItem(si);
            }
            catch (Exception)
            {
                MsgBox.Show(Resources.ERR_COPY_SOLUTIONITEM);
            }
        }
        private void btnExportToLabCentral_ItemClick(object sender, ItemClickEventArgs e)
        {
            MainForm.ExportToLabCentral(ContextSolutionItem as SolutionData.SolutionFile, false);
        }

        #endregion

        #region Menu
        /// <summary>
        /// Stores Command in Tag and places the link at the top, right after After, or at the end;
        /// if After is given but is not in the menu, no link is added.
        /// </summary>
        protected void AddButton(BarBaseButtonItem btn, string Command, bool AddToTop = false, BarItem After = null)
        {
            btn.Tag = Command;
            btn.ItemClick += new ItemClickEventHandler(btn_ItemClick);

            LinkPersistInfo p = new LinkPersistInfo(btn);

            if (AddToTop)
            {
                popupMenu1.LinksPersistInfo.Insert(0, p);
            }
            else if (After != null)
            {
                // iterate through collection un-til we find the BarItem we want to add after
                for (int i = 0; i < popupMenu1.LinksPersistInfo.Count; i++)
                {
                    if (popupMenu1.LinksPersistInfo[i].Item == After)
                    {
                        popupMenu1.LinksPersistInfo.Insert(i + 1, p);
                        break;
                    }
                }
            }
            else
                popupMenu1.LinksPersistInfo.Add(p);
        }
        protected BarButtonItem AddButton(string Caption, string Command, bool AddToTop = false, BarItem After = null)
        {
            BarButtonItem btn = new BarButtonItem(popupMenu1.Manager, Caption);
            AddButton(btn, Command, AddToTop, After);
            return btn;
        }
        protected BarCheckItem AddCheck(string Caption, string Command, bool AddToTop = false)
        {
            BarCheckItem btn = popupMenu1.Manager.Items.CreateCheckItem( Caption, false );
            AddButton(btn, Command, AddToTop);
            return btn;
        }
        /// <summary>
        /// Items without a string Tag are ignored, and the result of HandleCommand is not used
        /// here.
        /// </summary>
        private void btn_ItemClick(object sender, ItemClickEventArgs e)
        {
            string s = e.Item.Tag as string;
            if (string.IsNullOrEmpty(s))
                return;
            HandleCommand(s);
        }
        protected virtual bool HandleCommand(string Command)
        {
            // derived class can override this function
            // and return false to stop processing
            return false;
        }
        #endregion
    }
}
