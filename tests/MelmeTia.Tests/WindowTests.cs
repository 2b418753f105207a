/*
 * Checks that UCProgressBar shows its Value as a percent text. It also checks that UCWindowLogo
 * raises CloseClick only for a left click inside the close area once a Close image is set, whether
 * that area comes from CloseLocation or from the control's default.
 */
using System.Drawing;
using System.Windows.Forms;
using MelmeTia.Update.Controls;
using Xunit;

namespace MelmeTia.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// Exposes the protected OnMouseDown so the test can send clicks at chosen points.
        /// </summary>
        private class Logo : UCWindowLogo
        {
            public void Press(MouseButtons button, int x, int y)
            {
                OnMouseDown(new MouseEventArgs(button, 1, x, y, 0));
            }
        }

        [Fact]
        public void ProgressShowsPercentAndCloseClickNeedsLeftClickInsideCloseImage()
        {
            var bar = new UCProgressBar();
            bar.Value = 30;
            Assert.Equal("30%", bar.Text);

            var logo = new Logo { CloseLocation = new Rectangle(467, 10, 22, 22) };
            int clicks = 0;
            logo.CloseClick += (sender, e) => clicks++;
            logo.Press(MouseButtons.Left, 470, 15);
            Assert.Equal(0, clicks); // no close image yet

            // Once Close is set, a right click and a left click outside the rectangle (x 400 lies
            // left of 467) are ignored.
            logo.Close = new Bitmap(22, 22);
            logo.Press(MouseButtons.Right, 470, 15);
            logo.Press(MouseButtons.Left, 400, 15);
            Assert.Equal(0, clicks);
            logo.Press(MouseButtons.Left, 470, 15);
            Assert.Equal(1, clicks);

            // Without CloseLocation, a 500-wide logo still counts a left click at 470,15, so its
            // default close area covers that point.
            var docked = new Logo { Close = logo.Close, Size = new Size(500, 40) }; // no CloseLocation given
            docked.CloseClick += (sender, e) => clicks++;
            docked.Press(MouseButtons.Left, 470, 15);
            Assert.Equal(2, clicks);
        }
    }
}
