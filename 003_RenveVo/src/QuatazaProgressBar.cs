using System.Drawing;
using System.Windows.Forms;

namespace RenveVo
{
    /// <summary>
    /// Defines the <see cref="QuatazaProgressBar" />
    /// </summary>
    public class QuatazaProgressBar : ProgressBar
    {
        /// <summary>
        /// Defines the _brush
        /// </summary>
        private Brush _brush;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuatazaProgressBar"/> class.
        /// </summary>
        public QuatazaProgressBar()
            : base()
        {
            // UserPaint gives all drawing to OnPaint, and double buffering stops flicker on
            // updates.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            _brush = new SolidBrush(Color.Green);
        }

        /// <summary>
        /// The OnPaint
        /// </summary>
        /// <param name="e">The <see cref="PaintEventArgs"/></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rec = ClientRectangle;

            // The filled width scales with Value's place between Minimum and Maximum, less 4 pixels
            // for the border. An empty range fills nothing.
            rec.Width = Maximum > Minimum ? (int)(rec.Width * ((double)(Value - Minimum) / (Maximum - Minimum))) - 4 : 0;
            if (ProgressBarRenderer.IsSupported)
            {
                ProgressBarRenderer.DrawHorizontalBar(e.Graphics, ClientRectangle);
            }
            rec.Height = rec.Height - 4;
            // Fills at an inset of 2 pixels from the control's origin. The size comes from the
            // whole control, so a partial repaint draws the same bar.
            e.Graphics.FillRectangle(_brush, 2, 2, rec.Width, rec.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _brush.Dispose();
            base.Dispose(disposing);
        }
    }
}
