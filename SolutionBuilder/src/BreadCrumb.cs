using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace SolutionBuilder
{
	/// <summary>
	/// The path bar above the view host: shows the path of the open view and, from its drop-down
	/// button, the recently opened views. Picking one raises HistoryItemClick with the history item
	/// (its Tag is the object given to AddHistory).
	/// </summary>
	public class BreadCrumb : XtraUserControl
	{
		private TextEdit _Text;
		private SimpleButton _Button;
		private ContextMenuStrip _Menu = new ContextMenuStrip();

		public event ItemClickEventHandler HistoryItemClick;

		public BreadCrumb()
		{
			Height = 22;
			_Button = new SimpleButton();
			_Button.Text = "\u25BC";
			_Button.Dock = DockStyle.Right;
			_Button.Width = 22;
			_Button.Click += (s, e) => { if (_Menu.Items.Count > 0) _Menu.Show(_Button, new Point(0, _Button.Height)); };
			_Text = new TextEdit();
			_Text.Dock = DockStyle.Fill;
			_Text.Properties.ReadOnly = true;
			Controls.Add(_Text);
			Controls.Add(_Button);
		}

		public string Path
		{
			get { return _Text.Text; }
			set { _Text.Text = value; }
		}

		public void ClearHistory()
		{
			_Menu.Items.Clear();
		}

		public void AddHistory(string Text, object Tag)
		{
			BarButtonItem item = new BarButtonItem();
			item.Caption = Text;
			item.Tag = Tag;
			item.ItemClick += (s, e) => HistoryItemClick?.Invoke(this, e);
			_Menu.Items.Add(Text, null, (s, e) => item.PerformClick());
		}
	}
}
