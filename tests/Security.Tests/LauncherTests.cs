using System;
using System.Diagnostics;
using System.IO;
using SelfServiceComman;
using Xunit;

namespace Security.Tests
{
    // WebClientLauncher.exe opens the portal page of the installed Web Components' IIS site.
    public class LauncherTests : IDisposable
    {
        readonly string temp = Path.Combine(Path.GetTempPath(), "launcher-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(temp, true); // the Mono registry entry, the site file and the browser log
            File.Delete(Path.Combine(SSCommanVariables.GetExeDirectory, "WebserviceSettings.xml"));
        }

        // Runs a program as the user would, with the stand-ins' settings pointing into temp; returns its output
        // once it and the browser it started are done (the browser shares its output).
        string Run(string file, string arguments)
        {
            string root = Path.GetFullPath(Path.Combine(SSCommanVariables.GetExeDirectory, "../../../../.."));
            var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = root };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(temp, "registry");
            start.EnvironmentVariables["IIS_APPHOST_CONFIG"] = Path.Combine(temp, "applicationHost.config");
            start.EnvironmentVariables["XDG_OPEN_LOG"] = Path.Combine(temp, "xdg-open.log");
            start.EnvironmentVariables["PATH"] = Path.Combine(root, "stubs", "xdg-open") + ":" + Environment.GetEnvironmentVariable("PATH");
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void OpensTheHelpdeskPageAndWithoutArgumentTheAdminPageOfTheSitesBinding()
        {
            Run("bash", string.Format("stubs/webcomponents/setup.sh \"Default Web Site\" 1 8880 \"{0}\" \"{1}\"", Path.Combine(temp, "web"), SSCommanVariables.GetExeDirectory));
            string launcher = Path.Combine(SSCommanVariables.GetExeDirectory, "WebClientLauncher.exe");

            Run("mono", "\"" + launcher + "\" h");
            Run("mono", "\"" + launcher + "\"");
            // a site bound to one address: the link is that address and the port
            string config = Path.Combine(temp, "applicationHost.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace("*:8880:", "127.0.0.1:8880:"));
            Run("mono", "\"" + launcher + "\" u");

            Assert.Equal(new[] { "http://localhost:8880/helpdesk.aspx", "http://localhost:8880/admin.aspx", "http://127.0.0.1:8880/user.aspx" }, File.ReadAllLines(Path.Combine(temp, "xdg-open.log")));
        }
    }
}
