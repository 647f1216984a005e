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
            Rectangle rec = e.ClipRectangle;

            // The filled width scales with Value over Maximum, less 4 pixels for the border. When
            // Maximum is zero, the division gives a non-finite value, so the cast result is not
            // defined.
            rec.Width = (int)(rec.Width * ((double)Value / (double)Maximum)) - 4;
            if (ProgressBarRenderer.IsSupported)
            {
                ProgressBarRenderer.DrawHorizontalBar(e.Graphics, e.ClipRectangle);
            }
            rec.Height = rec.Height - 4;
            // Fills at an inset of 2 pixels from the control's origin. The width comes from the
            // clip rectangle, which can be smaller than the full control during a partial repaint.
            e.Graphics.FillRectangle(_brush, 2, 2, rec.Width, rec.Height);
        }
    }
}
