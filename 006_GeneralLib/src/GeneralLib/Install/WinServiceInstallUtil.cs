using System;
using System.ServiceProcess;

namespace GeneralLib.Install
{
    /// <summary>
    /// Installs Windows services and reads or changes their state through the Service Control Manager.
    /// </summary>
    public class WinServiceInstallUtil
    {
        /// <summary>
        /// Installs the service; it is left stopped. Without a user name it runs under the account the
        /// Service Control Manager gives (LocalSystem on Windows, the starting user under mono-service).
        /// </summary>
        public static void Install(string serviceName, string displayName, string exePath, string userName, string password)
        {
            ServiceControlManager.CreateService(serviceName, displayName, exePath);
        }

        public static ServiceState GetServiceStatus(string serviceName)
        {
            try
            {
                return (ServiceState)new ServiceController(serviceName).Status;
            }
            catch (InvalidOperationException)
            {
                return ServiceState.NotInstalled;
            }
        }

        public static void StartService(string serviceName)
        {
            new ServiceController(serviceName).Start();
        }
    }
}
