using System.Drawing;
using System.Windows.Forms;

namespace RenveVo
{
    /// <summary>
    /// A TabControl that, in simple mode, lets the selected page cover the whole control, so a
    /// single page shows without its tab strip.
    /// </summary>
    public class QuatazaTabControl : TabControl
    {
        /// <summary>
        /// Defines the _simpleMode
        /// </summary>
        private bool _simpleMode;

        /// <summary>
        /// Gets or sets the overlap of neighbouring tabs in pixels
        /// </summary>
        public int Overlap { get; set; }

        /// <summary>
        /// Gets or sets the corner radius of the tabs in pixels
        /// </summary>
        public int Radius { get; set; }

        /// <summary>
        /// Gets or sets where a tab's image sits on the tab
        /// </summary>
        public ContentAlignment ImageAlign { get; set; }

        /// <summary>
        /// Gets or sets whether the tab strip is hidden; the pages are laid out again on a change.
        /// </summary>
        public bool SimpleMode
        {
            get { return _simpleMode; }
            set
            {
                _simpleMode = value;
                foreach (TabPage page in TabPages)
                {
                    page.Bounds = DisplayRectangle;
                }
            }
        }

        /// <summary>
        /// The whole client area in simple mode, else the TabControl's own
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get { return _simpleMode ? ClientRectangle : base.DisplayRectangle; }
        }
    }
}
