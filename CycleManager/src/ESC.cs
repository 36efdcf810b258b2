/*
 * Shows a form whose settings are loaded from its resources and which opens maximized with no
 * minimize box. Its whole surface is painted with a white-to-silver diagonal gradient, and every
 * resize forces a repaint.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace CycleManager
{
	public class ESC : System.Windows.Forms.Form
	{

		private System.ComponentModel.Container components = null;
		
		public ESC()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not when the finalizer
			// runs.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ESC));
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "ESC";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Resize += new System.EventHandler(this.ESC_Resize);
			this.Load += new System.EventHandler(this.ESC_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.ESC_Paint);
		} 
		#endregion

		private void ESC_Load(object sender, EventArgs e)
		{

		}

		private void ESC_Paint(object sender, PaintEventArgs e)
		{
			// The rectangle uses the outer Width and Height, so the gradient is sized to the whole
			// window and clipped to the client area.
			Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
			System.Drawing.Drawing2D.LinearGradientBrush bBrush;
			bBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.White, Color.Silver, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
			e.Graphics.FillRectangle(bBrush, rect);
		}

		private void ESC_Resize(object sender, EventArgs e)
		{
			// Invalidating makes ESC_Paint redraw the whole surface, so the gradient is rebuilt
			// for the new size.
			this.Invalidate();
		}
	}
}
