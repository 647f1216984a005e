namespace RenveVo
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using PRIVIVAN.Win32.NativeAPI;

    /// <summary>
    /// Defines the <see cref="UI" />
    /// </summary>
    public static class UI
    {
        /// <summary>
        /// Defines the CenterAxis
        /// </summary>
        [Flags]
        public enum CenterAxis
        {
            /// <summary>
            /// Defines the CenterX
            /// </summary>
            CenterX = 1,

            /// <summary>
            /// Defines the CenterY
            /// </summary>
            CenterY = 2
        }

        /// <summary>
        /// The Center
        /// </summary>
        /// <param name="controlToCenter">The <see cref="Control"/></param>
        /// <param name="other">The <see cref="Control"/></param>
        /// <param name="axis">The <see cref="CenterAxis"/></param>
        /// <param name="relativeToOther">The <see cref="bool"/></param>
        public static void Center(Control controlToCenter, Control other, CenterAxis axis, bool relativeToOther = false)
        {
            int x = controlToCenter.Location.X;
            int y = controlToCenter.Location.Y;

            if ((axis & CenterAxis.CenterX) == CenterAxis.CenterX)
            {
                // The result is relative to the other control's client area. relativeToOther adds
                // the other control's location for siblings in the same parent.
                x = (other.Width / 2) - (controlToCenter.Width / 2);
            }

            if ((axis & CenterAxis.CenterY) == CenterAxis.CenterY)
            {
                y = (other.Height / 2) - (controlToCenter.Height / 2);
            }

            if (relativeToOther)
            {
                if ((axis & CenterAxis.CenterX) == CenterAxis.CenterX)
                {
                    x = x + other.Location.X;
                }
                if ((axis & CenterAxis.CenterY) == CenterAxis.CenterY)
                {
                    y = y + other.Location.Y;
                }
            }

            controlToCenter.Location = new Point(x, y);
        }

        /// <summary>
        /// The SuspendDrawing
        /// </summary>
        /// <param name="ctrl">The <see cref="Control"/></param>
        public static void SuspendDrawing(Control ctrl)
        {
            // WM_SETREDRAW false stops repainting until ResumeDrawing is called on the same
            // control.
            User32.SendMessage(ctrl.Handle, User32.WM_SETREDRAW, false, 0);
        }

        /// <summary>
        /// The ResumeDrawing
        /// </summary>
        /// <param name="ctrl">The <see cref="Control"/></param>
        public static void ResumeDrawing(Control ctrl)
        {
            User32.SendMessage(ctrl.Handle, User32.WM_SETREDRAW, true, 0);
            // Refresh forces a full repaint of everything that changed while drawing was
            // suspended.
            ctrl.Refresh();
        }
    }
}
