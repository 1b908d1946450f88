// Stand-in for the vendors' installers (Chrome, .NET Framework, SQL Server Compact, WinRAR):
// the download server serves this program under each installer's file name. It installs nothing:
// it appends its own file name and its arguments to the log file named by INSTALLER_LOG and exits 0.
using System;
using System.IO;
using System.Reflection;

namespace Installer
{
    static class Program
    {
        static int Main(string[] args)
        {
            string name = Path.GetFileName(Assembly.GetEntryAssembly().Location);
            File.AppendAllText(Environment.GetEnvironmentVariable("INSTALLER_LOG"), name + " " + string.Join(" ", args) + Environment.NewLine);
            return 0;
        }
    }
}
