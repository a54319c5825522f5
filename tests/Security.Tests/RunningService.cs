using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using GeneralLib;
using ISSManager;
using SelfServiceComman;

namespace Security.Tests
{
    // Test helper: a temporary install folder with the programs of out/ (not their settings), the LDAP
    // stand-in's scope, records in file mode, the mail stand-in, and GardaLinPMService.exe under
    // mono-service on a free port (as the README runs it; its registry kept in the install folder).
    public sealed class RunningService : IDisposable
    {
        public readonly LdapServer Ldap = new LdapServer();
        public readonly string Install = Path.Combine(Path.GetTempPath(), "gardalin-service-" + Guid.NewGuid().ToString("N"));
        public readonly int Port = LdapServer.FreePort();
        public readonly int MailPort = LdapServer.FreePort();
        readonly Process mailSink;

        public RunningService()
        {
            Directory.CreateDirectory(Config);
            foreach (string file in Directory.GetFiles(Path.Combine(LdapServer.RepoRoot, "out")).Where(f => !f.EndsWith(".xml")))
                File.Copy(file, Path.Combine(Install, Path.GetFileName(file)));
            // the installer's default settings (src/Security.Core/ConfigFiles, shipped into out/ConfigFiles)
            string defaults = Path.Combine(LdapServer.RepoRoot, "src", "Security.Core", SSCommanVariables.ConfigDirName);
            foreach (string file in Directory.GetFiles(defaults, "*", SearchOption.AllDirectories))
                WriteConfig(file.Substring(defaults.Length + 1), File.ReadAllText(file));
            var domains = new DomainSettings();
            domains.Scopes.Add(Ldap.Scope());
            WriteConfig(SSCommanVariables.DomainSettingsFileName, domains.ConvertInstanceToString());
            WriteConfig(SSCommanVariables.DatabaseSettingsFileName, new DBManagement { Edition = "FILE", Status = true }.GetXmlStringFromInstance());
            mailSink = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(LdapServer.RepoRoot, "stubs", "smtp", "smtpsink.py") + "\" " + MailPort + " \"" + Mails + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            mailSink.StandardOutput.ReadLine();
        }

        public string Config { get { return Path.Combine(Install, SSCommanVariables.ConfigDirName); } }
        public string Mails { get { return Path.Combine(Install, "mails"); } }
        string Lock { get { return Path.Combine(Install, "service.lock"); } }

        /// <summary>Writes a settings file under the install's ConfigFiles (e.g. "DC=...\\AccountManagement.xml").</summary>
        public void WriteConfig(string relativePath, string content)
        {
            string path = Path.Combine(Config, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
        }

        public string Records(string file)
        {
            string path = Path.Combine(Config, file);
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        public Process MonoService(params string[] options)
        {
            var start = new ProcessStartInfo("mono-service", string.Join(" ", options) + " -l:" + Lock + " -d:" + Install + " " + Path.Combine(Install, "GardaLinPMService.exe"))
            { UseShellExecute = false };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Install, "registry");
            return Process.Start(start);
        }

        /// <summary>Saves the port to ServiceSettings.xml, starts the service and waits until it listens.</summary>
        public ServiceClient Start()
        {
            new ServiceSetting { TcpPort = Port, Host = "localhost" }.Save(Path.Combine(Install, SSCommanVariables.ServiceSettingsXmlFileName));
            MonoService().WaitForExit();
            for (int i = 0; i < 120 && !Listens; i++)
                System.Threading.Thread.Sleep(500);
            return new ServiceClient("localhost", Port.ToString());
        }

        public bool Listens
        {
            get
            {
                try { using (new TcpClient("127.0.0.1", Port)) return true; }
                catch (SocketException) { return false; }
            }
        }

        public bool LockExists { get { return File.Exists(Lock); } }

        public void Stop()
        {
            if (!File.Exists(Lock))
                return;
            Process.Start("kill", File.ReadAllText(Lock).Trim()).WaitForExit();
            for (int i = 0; i < 60 && Listens; i++)
                System.Threading.Thread.Sleep(500);
        }

        public void Dispose()
        {
            Stop();
            if (!mailSink.HasExited)
                mailSink.Kill();
            Ldap.Dispose();
            Directory.Delete(Install, true);
        }
    }
}
