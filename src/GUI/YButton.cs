/*
 * A bitmap button with two states. Setting YButtonState repaints it; OnPaint draws the bitmap at
 * its own size from the top-left corner, greyed when DISABLED, and ButtonClick is raised from
 * OnClick only outside that state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaviNor.GUI
{
	public enum YEnumButtonState { UP, DISABLED }

	/// <summary>
	/// A skin button: draws its image, greyed while DISABLED, and raises ButtonClick on a click
	/// unless it is DISABLED.
	/// </summary>
	public class YButton : Control
	{
		private Bitmap image;
		private YEnumButtonState state = YEnumButtonState.UP;

		public event EventHandler ButtonClick;

		public YButton(string text, Bitmap image)
		{
			this.Text = text;
			this.image = image;
			// A Transparent BackColor is only accepted once SupportsTransparentBackColor is set,
			// so the style is set before it.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
		}

		public YEnumButtonState YButtonState
		{
			get { return state; }
			set
			{
				state = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (state == YEnumButtonState.DISABLED)
				ControlPaint.DrawImageDisabled(e.Graphics, image, 0, 0, Color.Transparent);
			else
				e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
		}

		protected override void OnClick(EventArgs e)
		{
			// Click still fires in the DISABLED state; only ButtonClick is held back.
			base.OnClick(e);
			if (state != YEnumButtonState.DISABLED && ButtonClick != null)
				ButtonClick(this, e);
		}
	}
}
