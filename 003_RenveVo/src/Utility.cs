namespace RenveVo
{
    using PRIVIVAN.DNL2.Core;
    using System;
    using System.Linq;
    using System.Management;
    using System.Security;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Defines the <see cref="Utility" />
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// The SpaceDelimStringToBytes
        /// </summary>
        /// <param name="value">The <see cref="string"/></param>
        /// <returns>The <see cref="byte[]"/></returns>
        public static byte[] SpaceDelimStringToBytes(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return new byte[0];
            }
            string[] list = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] numbers = new byte[list.Length];
            for (int i = 0; i < list.Length; ++i)
            {
                int numberBase = 10;
                // Tokens containing x are parsed as base 16. Convert.ToByte accepts a 0x prefix in
                // that base, and a value above 255 throws.
                if (list[i].Contains('x') || list[i].Contains('X'))
                {
                    numberBase = 16;
                }
                numbers[i] = Convert.ToByte(list[i], numberBase);
            }
            return numbers;
        }

        /// <summary>
        /// The GetSourceFromConnectionString
        /// </summary>
        /// <param name="connectionString">The <see cref="SecureString"/></param>
        /// <exception cref="ArgumentException">Thrown when the source doesn't exist</exception>
        /// <returns>The <see cref="SecureString"/></returns>
        public static SecureString GetSourceFromConnectionString(SecureString connectionString)
        {
            string cs = connectionString.ToClrString();
            int dataSourceIndex = -1;
            string[] entries = cs.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < entries.Length; ++i)
            {
                if (entries[i].Contains("Data Source="))
                {
                    dataSourceIndex = i;
                    break;
                }
            }

            if (dataSourceIndex != -1)
            {
                // If the value itself contains '=', only the part before that second '=' is
                // returned.
                entries = entries[dataSourceIndex].Split(new[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                return entries[1].ToSecureString();
            }
            throw new ArgumentException(@"The connection string does not contain a valid data source: " + connectionString);
        }

        /// <summary>
        /// The DelayCall
        /// </summary>
        /// <param name="delay">The <see cref="int"/></param>
        /// <param name="action">The <see cref="Action"/></param>
        /// <param name="args">Not passed on: an <see cref="Action"/> takes no arguments.</param>
        public static void DelayCall(int delay, Action action, params object[] args)
        {
            ThreadPool.QueueUserWorkItem(state =>
                {
                    Thread.Sleep(delay);
                    // The action runs on a thread-pool thread, so any user-interface work has to
                    // be marshalled back to the UI thread.
                    action();
                });
        }
    }
}
