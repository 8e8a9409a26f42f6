/*
 * Scans the command-line arguments for /u=code and, for each match, starts the system msiexec.exe
 * with /x to remove that product, without waiting for it to finish.
 */
using System;
using System.Diagnostics;

namespace Uninstall
{
    internal class Program
    {
        private static void Main(string[] args)
        {

            string[] commands = Environment.GetCommandLineArgs();
            foreach (string command in commands)
            {
                string[] comArgs = command.Split(new char[] { '=' });
                // Case is ignored, so /U=code also matches.
                if (comArgs[0].ToLower() == "/u")
                {
                    string productGuid = comArgs[1];
                    string sysPath = Environment.GetFolderPath(Environment.SpecialFolder.System);

                    Process pro = new Process();
                    pro.StartInfo.FileName = sysPath + @"\msiexec.exe";
                    // Any quotes in the code are stripped and one pair is put around it, so
                    // /u="{ABC}" becomes /x "{ABC}".
                    pro.StartInfo.Arguments = " /x \"" + productGuid.Replace("\"", string.Empty) + "\"";
                    pro.Start();
                }
            }

        }
    }
}
