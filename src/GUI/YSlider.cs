using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuaviNor.GUI
{
	/// <summary>
	/// A skin slider: draws its channel, and its thumb at Position; without a thumb it draws the
	/// channel up to Position, as a progress bar. Dragging sets Position.
	/// </summary>
	public class YSlider : Control
	{
		private Bitmap channel;
		private Bitmap thumb;
		private double position;

		public int Minimum;
		public int Maximum = 100;
		public bool PlusMinus;

		/// <summary>
		/// Raised whenever Position changes, also when code sets it.
		/// </summary>
		public event EventHandler PositionChanged;

		public YSlider(Bitmap channel) : this(channel, null)
		{
		}

		public YSlider(Bitmap channel, Bitmap thumb)
		{
			this.channel = channel;
			this.thumb = thumb;
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			Size = new Size(channel.Width, Math.Max(channel.Height, thumb == null ? 0 : thumb.Height));
		}

		public double Position
		{
			get { return position; }
			set
			{
				if (value == position)
					return;
				position = value;
				Invalidate();
				if (PositionChanged != null)
					PositionChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Callers pass false: the slider's location is taken as it is, with no compensation.
		/// </summary>
		public void ParentLocationCompensation(bool compensate)
		{
		}

		private int ThumbWidth
		{
			get { return thumb == null ? 0 : thumb.Width; }
		}

		private double Share
		{
			get { return Math.Max(0, Math.Min(1, (position - Minimum) / (Maximum - Minimum))); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			int top = (Height - channel.Height) / 2;
			if (thumb == null)
			{
				int width = (int)(channel.Width * Share);
				e.Graphics.DrawImage(channel, new Rectangle(0, top, width, channel.Height), new Rectangle(0, 0, width, channel.Height), GraphicsUnit.Pixel);
				return;
			}
			e.Graphics.DrawImage(channel, 0, top, channel.Width, channel.Height);
			int x = (int)((Width - ThumbWidth) * Share);
			e.Graphics.DrawImage(thumb, x, (Height - thumb.Height) / 2, thumb.Width, thumb.Height);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
				Drag(e.X);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button == MouseButtons.Left)
				Drag(e.X);
		}

		private void Drag(int x)
		{
			int track = Math.Max(1, Width - ThumbWidth);
			double share = Math.Max(0, Math.Min(1, (double)(x - ThumbWidth / 2) / track));
			Position = Math.Round(Minimum + share * (Maximum - Minimum));
		}
	}
}
