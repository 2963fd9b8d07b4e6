using System;
using System.Windows.Forms;

using DraleTix;

namespace Ralralin
{
	/// <summary>
	/// Sets its gain mode on the camera when clicked.
	/// </summary>
	public class GainModeMenuItemDS : VideoCaptureGraphMenuItem
	{
		private DraleTix.GainAutoModes mode;

		public GainModeMenuItemDS(DraleTix.GainAutoModes mode, VideoCaptureGraph videoCaptureGraph)
			: base(videoCaptureGraph, mode.ToString())
		{
			this.mode = mode;
		}

		protected override void OnClick(EventArgs e)
		{
			if (VideoCaptureGraph != null)
				VideoCaptureGraph.GainAutoMode = mode;
			base.OnClick(e);
		}
	}

	/// <summary>
	/// Sets its white balance mode on the camera when clicked.
	/// </summary>
	public class WhiteBalanceMenuItemDS : VideoCaptureGraphMenuItem
	{
		private DraleTix.WhiteBalanceModes mode;

		public WhiteBalanceMenuItemDS(DraleTix.WhiteBalanceModes mode, VideoCaptureGraph videoCaptureGraph)
			: base(videoCaptureGraph, mode.ToString())
		{
			this.mode = mode;
		}

		protected override void OnClick(EventArgs e)
		{
			if (VideoCaptureGraph != null)
				VideoCaptureGraph.WhiteBalanceMode = mode;
			base.OnClick(e);
		}
	}
}
