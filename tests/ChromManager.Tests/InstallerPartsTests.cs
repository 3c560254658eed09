/*
 * Checks the installer's custom action and Windows service from outside. The custom action runs as
 * a separate Mono process given a source and a target folder, and the test checks that the release
 * key and several content folders end up in the target. Run without arguments, the process should
 * stay open. The service is driven through a subclass that calls its protected handlers, checking
 * that a suspend query is refused while its counter is above zero.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ChromManager.Tests
{
    public class CustomActionTests
    {
        // The custom action runs as the installer runs it: a process of its own (it ends with Application.Exit).
        static Process Start(string arguments)
        {
            // The assembly path is quoted so spaces in it survive, and the caller's arguments
            // follow unchanged.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + typeof(ChromCEO_CustomAction1.Form1).Assembly.Location + "\" " + arguments);
            info.UseShellExecute = false;
            // MONO_IOMAP=all makes Mono map path case and separators, so Windows-style paths
            // inside the action still resolve.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        static string NewFolder()
        {
            // A GUID name gives each test its own empty folder.
            string folder = Path.Combine(Path.GetTempPath(), "cm_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        static void Write(string root, string relative)
        {
            string path = Path.Combine(root, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Each file holds its own relative path, so a later read shows which source file
            // reached which target.
            File.WriteAllText(path, relative);
        }

        [Fact]
        public void CopiesKeyFilesAndFoldersToTheTarget()
        {
            string source = NewFolder(), target = NewFolder();
            string[] files = { "Examples/e.txt", "Examples/sub/f.txt", "Manuals/m.txt", "ValidationSourceData/v.txt", "Chrom58_ForCDMakings/c.txt" };
            Write(source, "ChromManager_ReleaseKey_File/key.bin");
            foreach (string file in files)
                Write(source, file);
            Directory.CreateDirectory(Path.Combine(target, "SystemSettings"));
            // A read-only old key checks that the copy overwrites it rather than failing.
            File.WriteAllText(Path.Combine(target, "SystemSettings/key.bin"), "old");
            File.SetAttributes(Path.Combine(target, "SystemSettings/key.bin"), FileAttributes.ReadOnly);

            // Both folders go as one quoted argument, each ending in a slash, separated by a
            // comma.
            using (Process process = Start("\"" + source + "/," + target + "/\""))
                Assert.True(process.WaitForExit(60000));

            // The key lands in SystemSettings, not in a folder named after its source.
            Assert.Equal("ChromManager_ReleaseKey_File/key.bin", File.ReadAllText(Path.Combine(target, "SystemSettings/key.bin")));
            foreach (string file in files)
                Assert.Equal(file, File.ReadAllText(Path.Combine(target, file)));
        }

        [Fact]
        public void WithoutArgumentWaitsOnItsMessage()
        {
            using (Process process = Start(""))
            {
                // It stays on its message box until the user answers it.
                Assert.False(process.WaitForExit(3000));
                // The process never exits on its own, and disposing it alone would leave it
                // running.
                process.Kill();
            }
        }
    }

    public class ServiceTests
    {
        /// <summary>
        /// Exposes the protected handlers so the test can call them directly.
        /// </summary>
        class Service : CEO_Installer_1.CEO_Generic_Service_1
        {
            public void Command(int command) { OnCustomCommand(command); }
            public bool QuerySuspend() { return OnPowerEvent(PowerBroadcastStatus.QuerySuspend); }
        }

        [Fact]
        public void RefusesSuspendWhileAProgramCopyIsCounted()
        {
            Service service = new Service();
            service.Command((int)CEO_Installer_1.CEO_Generic_Service_1.enum_CustomCommand_CEO_Generic_Service_1.Default);
            Assert.Equal(0, service.runningCEO_Count);
            // True lets the system suspend and false refuses it.
            Assert.True(service.QuerySuspend());
            service.Command((int)CEO_Installer_1.CEO_Generic_Service_1.enum_CustomCommand_CEO_Generic_Service_1.Increase_runningCEO_Count);
            Assert.Equal(1, service.runningCEO_Count);
            Assert.False(service.QuerySuspend());
            service.Command((int)CEO_Installer_1.CEO_Generic_Service_1.enum_CustomCommand_CEO_Generic_Service_1.Decrease_runningCEO_Count);
            Assert.Equal(0, service.runningCEO_Count);
            Assert.True(service.QuerySuspend());
        }
    }
}
