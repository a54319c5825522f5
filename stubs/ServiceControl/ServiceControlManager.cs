// Stands in for the Windows Service Control Manager (its services database and advapi32's
// CreateService / DeleteService). The table of installed services is a folder, named by the
// environment variable SCM_STUB_DIR (default ~/.scm-stub): one file NAME.service per service
// holding its name, display name and exe path, one a line. A started service runs under Debian's
// mono-service, whose lock file NAME.lock in the same folder holds its pid.
namespace System.ServiceProcess
{
    using System.Diagnostics;
    using System.IO;

    public static class ServiceControlManager
    {
        internal static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("SCM_STUB_DIR");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".scm-stub");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        // Service names are case-insensitive, as on Windows.
        static string EntryPath(string serviceName)
        {
            return Path.Combine(Folder, serviceName.ToLowerInvariant() + ".service");
        }

        internal static string LockPath(string serviceName)
        {
            return Path.Combine(Folder, serviceName.ToLowerInvariant() + ".lock");
        }

        public static void CreateService(string serviceName, string displayName, string binaryPath)
        {
            if (File.Exists(EntryPath(serviceName)))
                throw new InvalidOperationException(string.Format("The specified service {0} already exists.", serviceName));
            File.WriteAllLines(EntryPath(serviceName), new[] { serviceName, displayName, Path.GetFullPath(binaryPath) });
        }

        public static void DeleteService(string serviceName)
        {
            Find(serviceName);
            File.Delete(EntryPath(serviceName));
        }

        /// <summary>The service's entry: name, display name, exe path; the framework's exception when not installed.</summary>
        internal static string[] Find(string serviceName)
        {
            if (!File.Exists(EntryPath(serviceName)))
                throw new InvalidOperationException(string.Format("Service {0} was not found on computer '.'.", serviceName));
            return File.ReadAllLines(EntryPath(serviceName));
        }

        /// <summary>The pid in the service's lock file when that process lives, else 0.</summary>
        internal static int RunningPid(string serviceName)
        {
            int pid;
            string lockPath = LockPath(serviceName);
            if (!File.Exists(lockPath) || !int.TryParse(File.ReadAllText(lockPath).Trim(), out pid))
                return 0;
            try
            {
                Process.GetProcessById(pid).Dispose();
                return pid;
            }
            catch (ArgumentException)
            {
                return 0;
            }
        }
    }
}
