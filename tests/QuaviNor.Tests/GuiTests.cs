/*
 * Drives two controls directly in xUnit tests. A button subclass reaches the protected click path
 * so the test can check that a DISABLED button raises no ButtonClick and an UP button does. The
 * control panel is built from a profile, and a simulated mouse press on the bass slider is checked
 * to write the profile value and update the shown label.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using QuaviNor.GUI;
using Xunit;

namespace QuaviNor.Tests
{
	public class GuiTests
	{
		class ClickableButton : YButton
		{
			public ClickableButton() : base("Play", new System.Drawing.Bitmap(37, 37)) { }
			/// <summary>
			/// Calls the protected OnClick, which the test expects to raise ButtonClick unless the
			/// state is DISABLED.
			/// </summary>
			public void Click() { OnClick(EventArgs.Empty); }
		}

		[Fact]
		public void DisabledButtonRaisesNoClick()
		{
			ClickableButton button = new ClickableButton();
			int clicks = 0;
			button.ButtonClick += delegate { clicks++; };
			button.YButtonState = YEnumButtonState.DISABLED;
			button.Click();
			Assert.Equal(0, clicks);
			button.YButtonState = YEnumButtonState.UP;
			button.Click();
			Assert.Equal(1, clicks);
		}

		[Fact]
		public void MovingBassBoostWritesTheSettingAndShowsIt()
		{
			YProfile profile = new YProfile(TestAudio.Folder());
			profile.WriteInt("Integer.XBS.Value", 30);
			using (FormControlPanel panel = new FormControlPanel(profile))
			{
				YSlider slider = (YSlider)panel.Controls["ySliderBass"];
				Assert.Equal(30, (int)slider.Position);
				MethodInfo mouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
				// OnMouseDown is protected on Control, so it is invoked through reflection; a left
				// press at x = Width - 1, the right edge, is expected to move the slider to 100
				// from its starting 30.
				mouseDown.Invoke(slider, new object[] { new MouseEventArgs(MouseButtons.Left, 1, slider.Width - 1, 5, 0) });
				Assert.Equal(100, profile.GetInt("Integer.XBS.Value"));
				Assert.Equal("100", panel.Controls["BassBoostValue"].Text);
			}
		}
	}
}
