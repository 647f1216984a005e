using System;
using System.Runtime.InteropServices;

namespace PRIVIVAN.Win32.NativeAPI
{
	/// <summary>
	/// The user32 calls the program makes. Mono's Windows Forms answers SendMessage for its own
	/// windows, so it works off Windows too.
	/// </summary>
	public static class User32
	{
		public const int WM_SETREDRAW = 0x000B;

		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, bool wParam, int lParam);

		[DllImport("user32.dll")]
		public static extern bool DestroyIcon(IntPtr hIcon);
	}
}
