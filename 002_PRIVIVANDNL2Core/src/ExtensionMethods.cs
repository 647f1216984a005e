/*
 * Small extension helpers: WinForms cross-thread invocation, hex formatting and byte-array tests,
 * bulk list filling, and conversion between SecureString and ordinary strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Windows.Forms;

using NLog;

namespace PRIVIVAN.DNL2.Core
{
	#region Class ExtensionMethods.

	public static class ExtensionMethods
	{
		#region Public static methods.

		/// <summary>
		/// Marshals the action to the control's UI thread and waits for it; any failure is logged
		/// and swallowed, so the caller cannot tell whether the action ran.
		/// </summary>
		public static void Invoke(this Control control, Action action)
		{
			try
			{
				control.Invoke(action);
			}
			catch (Exception ex)
			{
				Log.GetLibLog().ErrorException("Invoke failed.", ex);
			}
		}
		public static IAsyncResult BeginInvoke(this Control control, Action action)
		{
			return control.BeginInvoke(action);
		}

		/// <summary>
		/// Formats bytes as uppercase two-digit hex separated by single spaces, with the trailing
		/// space removed; {0x0A, 0xFF} gives "0A FF" and a length of 0 gives "". Indices are not
		/// checked against the array.
		/// </summary>
		public static string ToHexString(this byte[] array, int start, int length)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = start; i < start + length; ++i)
			{
				sb.Append(array[i].ToString("X2") + " ");
			}
			if (sb.Length > 0)
				sb.Remove(sb.Length - 1, 1);
			return sb.ToString();
		}
		public static string ToHexString(this byte[] array)
		{
			return ToHexString(array, 0, array.Length);
		}

		/// <summary>
		/// True when any byte of the array equals any of the values; {1, 2, 3} with (3, 9) gives
		/// true. An empty array or empty values gives false.
		/// </summary>
		public static bool ContainsOneOf(this byte[] array, params byte[] values)
		{
            return !array.All(by =>
                {
                    foreach (byte b in values)
                        if (by == b)
                            return false;
                    return true;
                });
		}

		/// <summary>
		/// An empty array gives true.
		/// </summary>
		public static bool IsAll(this byte[] array, byte value)
		{
			foreach (byte by in array)
				if (by != value) 
					return false;
			return true;
		}

		/// <summary>
		/// An empty array gives true.
		/// </summary>
		public static bool IsAllNonFF(this byte[] array)
		{
			foreach (byte by in array)
				if (by == 0xFF) 
					return false;
			return true;
		}

		/// <summary>
		/// Appends to the same list and returns it for chaining; a count of zero or less adds
		/// nothing.
		/// </summary>
		public static List<T> Repeat<T>(this List<T> list, T value, int count)
		{
			for (int i = 0; i < count; ++i)
				list.Add(value);

			return list;
		}

		/// <summary>
		/// Copies the secure content into unmanaged memory, builds a managed string from it, and
		/// zeroes and frees that memory in finally. The returned string is an ordinary managed
		/// string.
		/// </summary>
		public static string ToClrString(this SecureString s)
		{
			if (s == null)
				throw new ArgumentNullException("s");
			IntPtr bstr = IntPtr.Zero;
			try
			{
                bstr = Marshal.SecureStringToGlobalAllocUnicode(s);
                return Marshal.PtrToStringUni(bstr);
			}
			finally
			{
                Marshal.ZeroFreeGlobalAllocUnicode(bstr);
			}
		}

		/// <summary>
		/// The string is pinned so its characters can be copied into the SecureString, which is
		/// then made read-only.
		/// </summary>
		public static unsafe SecureString ToSecureString(this string s)
		{
			if (s == null)
				throw new ArgumentNullException("s");
			fixed (char* chars = s)
			{
				SecureString secure = new SecureString(chars, s.Length);
				secure.MakeReadOnly();
				return secure;
			}
		}

		#endregion
	}
	#endregion
}
