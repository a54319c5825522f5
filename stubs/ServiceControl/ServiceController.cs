// Stands in for System.ServiceProcess.ServiceController (System.ServiceProcess.dll), whose every
// member throws NotImplementedException under Mono: the members the product calls, over the
// table of ServiceControlManager. Start runs the service's exe under mono-service
// (mono-service -l:LOCKFILE -d:EXEDIR EXE), Stop ends the pid in the lock file, and the status
// is Running while that pid lives, else Stopped.
namespace System.ServiceProcess
{
    using System.Diagnostics;
    using System.IO;
    using System.Threading;

    public class ServiceController
    {
        readonly string name;

        public ServiceController(string name)
        {
            this.name = name;
        }

        public string ServiceName
        {
            get { return ServiceControlManager.Find(name)[0]; }
        }

        public string DisplayName
        {
            get { return ServiceControlManager.Find(name)[1]; }
        }

        public ServiceControllerStatus Status
        {
            get
            {
                ServiceControlManager.Find(name);
                return ServiceControlManager.RunningPid(name) != 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
            }
        }

        /// <summary>Each read of Status asks the table and the lock file afresh: nothing is cached.</summary>
        public void Refresh()
        {
        }

        public void Start()
        {
            string exe = ServiceControlManager.Find(name)[2];
            if (ServiceControlManager.RunningPid(name) != 0)
                throw new InvalidOperationException("An instance of the service is already running.");
            // A lock file left by a service that ended without its OnStop keeps mono-service from starting.
            File.Delete(ServiceControlManager.LockPath(name));
            string args = string.Format("\"-l:{0}\" \"-d:{1}\" \"{2}\"", ServiceControlManager.LockPath(name), Path.GetDirectoryName(exe), exe);
            using (Process p = Process.Start(new ProcessStartInfo("mono-service", args) { UseShellExecute = false }))
                p.WaitForExit();
            // mono-service forks the service off and the child writes its pid into the lock file.
            if (!WaitFor(true))
                throw new InvalidOperationException(string.Format("Cannot start service {0} on computer '.'.", name));
        }

        public void Stop()
        {
            ServiceControlManager.Find(name);
            int pid = ServiceControlManager.RunningPid(name);
            if (pid == 0)
                throw new InvalidOperationException(string.Format("Cannot stop {0} service on computer '.'.", name));
            // SIGTERM: mono-service then calls the service's OnStop and removes its lock file.
            using (Process p = Process.Start(new ProcessStartInfo("kill", "-TERM " + pid) { UseShellExecute = false }))
                p.WaitForExit();
            WaitFor(false);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            for (DateTime end = DateTime.Now + timeout; Status != desiredStatus; Thread.Sleep(100))
                if (DateTime.Now > end)
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
        }

        bool WaitFor(bool running)
        {
            for (int i = 0; i < 300; i++)
            {
                if ((ServiceControlManager.RunningPid(name) != 0) == running)
                    return true;
                Thread.Sleep(100);
            }
            return false;
        }
    }
}
