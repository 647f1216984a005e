// Stands in for Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager (Windows API Code Pack): the
// members MainForm uses. The Windows taskbar is not here, so the platform is never supported.
using System;
using System.Drawing;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    /// <summary>
    /// The Windows taskbar button of the program.
    /// </summary>
    public class TaskbarManager
    {
        private static readonly TaskbarManager _instance = new TaskbarManager();

        private TaskbarManager() { }

        public static TaskbarManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Always false: there is no Windows taskbar here.
        /// </summary>
        public static bool IsPlatformSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Throws PlatformNotSupportedException, as the platform is never supported here.
        /// </summary>
        public void SetOverlayIcon(Icon icon, string accessibilityText)
        {
            throw new PlatformNotSupportedException("The Windows taskbar is not available here.");
        }
    }
}
