/*
 * Lists the device definitions the selector picks from the solution, shows the selected one's
 * description and lets the user set an instance number limited by that device's MaxInstances.
 * Every selection change runs ShowDevice, which resets the description, the spin range and the
 * value. Closing with OK is refused while nothing is selected, so a caller that gets OK always
 * finds a non-null SelectedDevice.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolutionData;

namespace SolutionBuilder
{
	/// <summary>
	/// Picks the device to add from the installable devices the selector matches, and its
	/// instance number (0: the first free one).
	/// </summary>
	public class DlgAddDevice : XtraForm
	{
		private ListBoxControl _List = new ListBoxControl();
		private SpinEdit _Instance = new SpinEdit();
		private LabelControl _Description = new LabelControl();

		public DeviceDef SelectedDevice { get { return _List.SelectedItem as DeviceDef; } }
		public int Instance { get { return (int)_Instance.Value; } }

		public DlgAddDevice(DeviceSelector Selector)
		{
			Text = "Add Device";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(400, 300);

			_List.Bounds = new Rectangle(12, 12, 376, 170);
			_List.DisplayMember = "DisplayName";
			// DisplayMember makes the list show each definition's DisplayName, and SelectedItem is
			// cast back to DeviceDef.
			_List.DataSource = Solution.Devices.SelectDeviceDefs(Selector);
			_List.SelectedIndexChanged += (s, e) => ShowDevice();
			Controls.Add(_List);
			_Description.AutoSizeMode = LabelAutoSizeMode.None;
			_Description.Bounds = new Rectangle(12, 188, 376, 40);
			Controls.Add(_Description);
			Controls.Add(new LabelControl() { Text = "Instance:", Location = new Point(12, 238) });
			_Instance.Properties.IsFloatValue = false;
			_Instance.Bounds = new Rectangle(90, 235, 80, 20);
			Controls.Add(_Instance);

			SimpleButton ok = new SimpleButton() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(232, 266) };
			SimpleButton cancel = new SimpleButton() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(313, 266) };
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			// Pressing OK or Enter with nothing selected cancels the close and leaves the dialog
			// open.
			FormClosing += (s, e) => { if (DialogResult == DialogResult.OK && SelectedDevice == null) e.Cancel = true; };
			// Called once here so the description and spin range match the initial selection
			// before any change event fires.
			ShowDevice();
		}

		private void ShowDevice()
		{
			DeviceDef dd = SelectedDevice;
			_Description.Text = dd != null ? dd.Description : "";
			_Instance.Properties.MinValue = 0;
			// Example: a device with MaxInstances 4 allows whole numbers from 0 to 4. With no
			// selection the range becomes 0 to 0.
			_Instance.Properties.MaxValue = dd != null ? dd.MaxInstances : 0;
			_Instance.Value = 0;
		}
	}
}
