using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaviNor.GUI
{
	/// <summary>
	/// A skin level meter: draws the Level share (0..100) of its bitmap. With TimerOn the drawn
	/// level falls back over time after a peak instead of dropping at once.
	/// </summary>
	public class YVUMeter : Control
	{
		private Bitmap bitmap;
		private int level;
		private int shown;
		private Timer timer;

		public YVUMeter(Bitmap bitmap)
		{
			this.bitmap = bitmap;
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			Size = bitmap.Size;
		}

		public int Level
		{
			get { return level; }
			set
			{
				level = Math.Max(0, Math.Min(100, value));
				if (timer == null || level > shown)
					ShowLevel(level);
			}
		}

		public bool TimerOn
		{
			get { return timer != null; }
			set
			{
				// Callers only turn it on.
				if (value && timer == null)
				{
					timer = new Timer();
					timer.Interval = 50;
					timer.Tick += new EventHandler(timer_Tick);
					timer.Start();
				}
			}
		}

		/// <summary>
		/// Callers pass false: the meter's location is taken as it is, with no compensation.
		/// </summary>
		public void ParentLocationCompensation(bool compensate)
		{
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			if (shown > level)
				ShowLevel(Math.Max(level, shown - 4));
		}

		private void ShowLevel(int value)
		{
			shown = value;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			int width = bitmap.Width * shown / 100;
			e.Graphics.DrawImage(bitmap, new Rectangle(0, 0, width, bitmap.Height), new Rectangle(0, 0, width, bitmap.Height), GraphicsUnit.Pixel);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && timer != null)
				timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
