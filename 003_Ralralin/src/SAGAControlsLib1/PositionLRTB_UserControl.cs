using System;
using System.Drawing;
using System.Windows.Forms;

namespace SAGAControlsLib1
{
	/// <summary>where an overlay stands on the video</summary>
	public enum Position
	{
		topLeft,
		topRight,
		bottomLeft,
		bottomRight,
		NorthWest,
		RightOverVideo
	}

	/// <summary>
	/// Four radio buttons at the corners of a frame choosing a corner of the video.
	/// A position that is not a corner is kept and shows no button checked.
	/// </summary>
	public class PositionLRTB_UserControl : UserControl
	{
		Position position = Position.topLeft;
		readonly RadioButton[] corners = new RadioButton[4];

		public PositionLRTB_UserControl()
		{
			Size = new Size(60, 44);
			for (int i = 0; i < corners.Length; i++)
			{
				RadioButton corner = new RadioButton();
				corner.Tag = (Position)i;
				corner.AutoSize = true;
				corner.Anchor = (i % 2 == 0 ? AnchorStyles.Left : AnchorStyles.Right) | (i < 2 ? AnchorStyles.Top : AnchorStyles.Bottom);
				corner.Location = new Point(i % 2 == 0 ? 2 : Width - 18, i < 2 ? 2 : Height - 18);
				corner.Size = new Size(16, 16);
				corner.CheckedChanged += Corner_CheckedChanged;
				corners[i] = corner;
				Controls.Add(corner);
			}
			ShowPosition();
		}

		public Position Position
		{
			get { return position; }
			set
			{
				position = value;
				ShowPosition();
			}
		}

		void ShowPosition()
		{
			foreach (RadioButton corner in corners)
				corner.Checked = (Position)corner.Tag == position;
		}

		void Corner_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton corner = (RadioButton)sender;
			if (corner.Checked)
				position = (Position)corner.Tag;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, 9, 9, Width - 19, Height - 19);
		}
	}
}
