/*
 * Runs as a Windows service that, on start, reads a TCP port from a settings XML file next to the
 * executable and exposes one WCF host over net.tcp, with an endpoint and client contract per
 * authorization type. All endpoints share one ServiceHost instance and one NetTcpBinding with
 * Windows transport security. The four host fields end up referencing that same host object, and
 * stopping the service closes it through whichever fields were set. Configuration must be finished
 * before Open is called, and the helper startup step runs only after the host opens.
 */
namespace SelfServiceHost
{
    using SelfServiceComman;
    using System;
    using System.IO;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceProcess;

    internal class TcpHostService : ServiceBase
    {
        /// <summary>
        /// OpenTcpHost sets this to the shared host when it adds the Common endpoint. The other
        /// three host fields follow the same pattern for their types.
        /// </summary>
        private ServiceHost HostCommon;
        private ServiceHost HostUser;
        private ServiceHost HostHelpDesk;
        private ServiceHost HostAdmin;
        private System.ComponentModel.Container components = null;

        public TcpHostService()
        {
            this.InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            // The settings path combines the executable's directory with the settings file name,
            // so the lookup does not depend on the current directory.
            ServiceSetting setting = ServiceSetting.Load(Path.Combine(SSCommanVariables.GetExeDirectory, SSCommanVariables.ServiceSettingsXmlFileName));
            this.OpenTcpHost(setting.TcpPort.ToString());
        }

        protected override void OnStop()
        {
            this.CloseHosts();
        }

        /// <summary>
        /// The null checks skip fields that were never assigned, for example when OnStart threw
        /// before any endpoint was added.
        /// </summary>
        private void CloseHosts()
        {
            if (this.HostCommon != null)
            {
                this.HostCommon.Close();
            }
            if (this.HostUser != null)
            {
                this.HostUser.Close();
            }
            if (this.HostHelpDesk != null)
            {
                this.HostHelpDesk.Close();
            }
            if (this.HostAdmin != null)
            {
                this.HostAdmin.Close();
            }
        }

        public void OpenTcpHost(string port)
        {
            // Mono listens once per port and binding: one host and one binding serve the four endpoints (README)
            ServiceHost myService = new ServiceHost(typeof(CalneVan.ASNSSManager));
            NetTcpBinding binding = new NetTcpBinding();
            foreach (AuthorizationType type in Enum.GetValues(typeof(AuthorizationType)))
            {
                Uri[] uriArray = new Uri[] { new Uri(string.Format("net.tcp://localhost:{0}/{1}", port, type)) };
                ServiceThrottlingBehavior throttle = new ServiceThrottlingBehavior();
                throttle.MaxConcurrentCalls = int.MaxValue;
                throttle.MaxConcurrentSessions = int.MaxValue;
                throttle.MaxConcurrentInstances = int.MaxValue;
                // Removing before adding keeps a single throttling behavior in the description,
                // because adding a second behavior of the same type on a later pass would throw.
                myService.Description.Behaviors.Remove<ServiceThrottlingBehavior>();
                myService.Description.Behaviors.Add(throttle);
                // int.MaxValue milliseconds is about 24.8 days, the largest timeout this
                // expression can produce.
                binding.ReceiveTimeout = TimeSpan.FromMilliseconds(int.MaxValue);
                binding.SendTimeout = TimeSpan.FromMilliseconds(int.MaxValue);
                binding.MaxReceivedMessageSize = int.MaxValue;
                binding.MaxBufferPoolSize = int.MaxValue;
                binding.ReaderQuotas.MaxDepth = 100;
                binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                if (binding.ReliableSession != null) binding.ReliableSession.InactivityTimeout = TimeSpan.MaxValue;
                if (binding.ReliableSession != null) binding.ReliableSession.Enabled = true;
                binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;
                binding.Security.Mode = SecurityMode.Transport;
                // The same host object is stored in each field, so the fields differ only in which
                // endpoint was added when they were set.
                switch (type)
                {
                    case AuthorizationType.Common:
                        myService.AddServiceEndpoint(typeof(ISSManager.ICommonClient), binding, uriArray[0]);
                        this.HostCommon = myService;
                        break;

                    case AuthorizationType.User:
                        myService.AddServiceEndpoint(typeof(ISSManager.IUserClient), binding, uriArray[0]);
                        this.HostUser = myService;
                        break;

                    case AuthorizationType.HelpDesk:
                        myService.AddServiceEndpoint(typeof(ISSManager.IHDClient), binding, uriArray[0]);
                        this.HostHelpDesk = myService;
                        break;

                    case AuthorizationType.Admin:
                        myService.AddServiceEndpoint(typeof(ISSManager.IAdminClient), binding, uriArray[0]);
                        this.HostAdmin = myService;
                        break;
                }
                myService.OpenTimeout = TimeSpan.FromMinutes(3.0);
                myService.CloseTimeout = TimeSpan.FromSeconds(3.0);
            }
            // Open runs once, after every endpoint is added, because the host description cannot
            // be changed once the host has opened.
            myService.Open();
            // This is reached only after Open returns, so a failed open throws before this step
            // runs.
            CalneVan.ServiceHelperUtil.ServiceStartupConfiguration();
        }

        protected override void Dispose(bool disposing)
        {
            // components is created in InitializeComponent and is disposed here before the base
            // class cleanup.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = SSCommanVariables.WindowsServiceName;
        }
    }
}
