using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Security.Tests
{
    // Test helper: the directory stand-in (stubs/ldap/slapd.sh) started on a free loopback port
    // with a fresh copy of the seed, stopped when the test class ends.
    public sealed class LdapServer : IDisposable
    {
        public const string Domain = "DC=gardalin,DC=test";
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "gardalin-ldap-" + Guid.NewGuid().ToString("N"));
        public readonly int Port = FreePort();
        public string Address { get { return "127.0.0.1:" + Port; } }

        public LdapServer()
        {
            Run("start", Dir, Port.ToString());
            Environment.SetEnvironmentVariable("GARDALIN_AD_SERVER", Address);
            Environment.SetEnvironmentVariable("GARDALIN_AD_DOMAIN", "gardalin.test");
            ADLibrary.ADCommonMethods.ScopesWithConnectedDC.Clear();
        }

        public GeneralLib.ScopeManagement Scope(string user = "administrator", string password = "Admin#123")
        {
            return new GeneralLib.ScopeManagement
            {
                DomainName = "gardalin.test", Scope = Domain, ScopeName = "gardalin", Username = user, Password = password,
                DomainControllers = new System.Collections.Generic.List<string> { Address }
            };
        }

        public static string RepoRoot
        {
            get
            {
                string dir = Path.GetDirectoryName(typeof(LdapServer).Assembly.Location);
                while (!File.Exists(Path.Combine(dir, "Security.sln")))
                    dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        void Run(params string[] args)
        {
            var psi = new ProcessStartInfo("bash", "\"" + Path.Combine(RepoRoot, "stubs", "ldap", "slapd.sh") + "\" " + string.Join(" ", args))
            { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                string err = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException("slapd.sh " + args[0] + ": " + err);
            }
        }

        public void Dispose()
        {
            Run("stop", Dir);
            Directory.Delete(Dir, true);
        }
    }
}
