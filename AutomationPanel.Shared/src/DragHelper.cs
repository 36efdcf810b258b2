/*
 * Watches a control's mouse events to detect the start of a drag. A press records the start point,
 * and once the left button moves the pointer more than 5 pixels from it on either axis, BeginDrag
 * is raised. CanDrag subscribers can stop the start point being recorded on any mouse down, and
 * BeginDrag subscribers can cancel, which clears the start point. Mouse up always clears it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Console.Shared
{
	public class DragHelper
	{
		#region Private Fields
		private Control _Control;
		/// <summary>
		/// Point.Empty (0,0) means no drag is armed, so a press at exactly (0,0) never arms a drag,
		/// because DragStarted treats that point as empty.
		/// </summary>
		private Point _BeginPoint = Point.Empty;
		#endregion
		#region Events
		public event CancelEventHandler CanDrag;
		public event CancelEventHandler BeginDrag;
		#endregion
		#region Constructors
		public DragHelper(Control Control)
		{
			_Control = Control;
			_Control.MouseUp += new System.Windows.Forms.MouseEventHandler(Control_MouseUp);
			_Control.MouseDown += new System.Windows.Forms.MouseEventHandler(Control_MouseDown);
			_Control.MouseMove += new System.Windows.Forms.MouseEventHandler(Control_MouseMove);
		}
		#endregion
		#region Properties
		public Control Control 
		{ 
			get { return _Control; }
		} // Control

		public Point BeginPoint 
		{
			get { return _BeginPoint; }
		} // BeginPoint
		#endregion
		#region Private Methods
		// Set begin point on mouse down
		private void Control_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			bool Cancel = false;

			// Check for drag & drop
			if (this.CanDrag != null)
			{
				CancelEventArgs Args = new CancelEventArgs(Cancel);
				this.CanDrag(this, Args);
				Cancel = Args.Cancel;
			} // if
      if (!Cancel)
      {
        this._BeginPoint.X = e.X;
        this._BeginPoint.Y = e.Y;
      }
		} // Control_MouseDown
        
		// Clear begin point on mouse up
		private void Control_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			_BeginPoint = Point.Empty;
		} // Control_MouseUp

		// Begin drag on mouse move
		private void Control_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Check to see if dragging should begin
			if (this.DragStarted(e))
			{
				bool Cancel = false;

                if (this.BeginDrag != null)
				{
					CancelEventArgs Args = new CancelEventArgs(Cancel);
					this.BeginDrag(this, Args);
					Cancel = Args.Cancel;
				} // if

                // A cancelled drag stays disarmed until the next mouse down. One that is not
                // cancelled keeps the start point, so BeginDrag fires again on every further move
                // past the threshold until mouse up.
                if (Cancel)
			        _BeginPoint = Point.Empty;
            } // if
		} // Control_MouseMove

		// Check to see if drag has started
		private bool DragStarted(System.Windows.Forms.MouseEventArgs mouseEventArgs)                    
		{
			// Make sure left mouse button is down and begin point is not empty
			if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left && _BeginPoint != Point.Empty)
			{
				// Check if user moved at least 5 pixels in any direction
				if ((Math.Abs(mouseEventArgs.X - _BeginPoint.X) > 5) || 
					(Math.Abs(mouseEventArgs.Y - _BeginPoint.Y) > 5))
					return true;
			} // if
  			
			// If here, dragging had not started yet
			return false;
		} // DragStarted
		#endregion
	}
}
