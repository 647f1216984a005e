// Stand-in for the updater program that AppUpdater.ApplyUpdates starts from the downloaded update
// (the manifest's file with tag="updater"): it waits for the program to end, copies the update's
// files into the program's folder and starts the program again.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Updater
{
    /// <summary>
    /// The arguments are name=value: ul the folder of the downloaded update, wt the program, cl the
    /// program's arguments and cmd the operation, which is "copy".
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            foreach (string arg in args)
            {
                int i = arg.IndexOf('=');
                if (i > 0)
                    options[arg.Substring(0, i)] = arg.Substring(i + 1);
            }
            if (options["cmd"] != "copy")
                return 1;

            string program = options["wt"];
            while (IsRunning(program))
                Thread.Sleep(200);

            // Everything downloaded but the updater itself and the manifest belongs to the program.
            string self = Path.GetFileName(Assembly.GetExecutingAssembly().Location);
            foreach (string file in Directory.GetFiles(options["ul"]))
            {
                string name = Path.GetFileName(file);
                if (name != self && name != "manifest.xml")
                {
                    Console.WriteLine("Updating " + name);
                    File.Copy(file, Path.Combine(Path.GetDirectoryName(program), name), true);
                }
            }
            Process.Start(program, options["cl"]);
            return 0;
        }

        /// <summary>
        /// True while a process runs the program. Mono names every program's process after itself,
        /// so the files each process has mapped (Linux's /proc) are searched for the program.
        /// </summary>
        static bool IsRunning(string program)
        {
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    if (File.ReadAllText("/proc/" + process.Id + "/maps").Contains(program))
                        return true;
                }
                catch (SystemException)
                {
                    // The process has ended, or it is another user's.
                }
            }
            return false;
        }
    }
}
