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
        private ServiceHost HostnoLoggingOn;
        private ServiceHost HostAnonymousLogon;
        private ServiceHost HostThisOrganization;
        private ServiceHost HostCrossOrganizationLogon;
        private System.ComponentModel.Container components = null;

        public TcpHostService()
        {
            this.InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            ServiceSetting setting = ServiceSetting.Load(Path.Combine(SSCommanVariables.GetExeDirectory, SSCommanVariables.ServiceSettingsXmlFileName));
            this.OpenTcpHost(setting.TcpPort.ToString());
        }

        protected override void OnStop()
        {
            this.CloseHosts();
        }

        private void CloseHosts()
        {
            if (this.HostnoLoggingOn != null)
            {
                this.HostnoLoggingOn.Close();
            }
            if (this.HostAnonymousLogon != null)
            {
                this.HostAnonymousLogon.Close();
            }
            if (this.HostThisOrganization != null)
            {
                this.HostThisOrganization.Close();
            }
            if (this.HostCrossOrganizationLogon != null)
            {
                this.HostCrossOrganizationLogon.Close();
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
                throttle.MaxConcurrentCalls = 0x7fffffff;
                throttle.MaxConcurrentSessions = 0x7fffffff;
                throttle.MaxConcurrentInstances = 0x7fffffff;
                myService.Description.Behaviors.Remove<ServiceThrottlingBehavior>();
                myService.Description.Behaviors.Add(throttle);
                binding.ReceiveTimeout = TimeSpan.FromMilliseconds(int.MaxValue);
                binding.SendTimeout = TimeSpan.FromMilliseconds(int.MaxValue);
                binding.MaxReceivedMessageSize = 0x7fffffffL;
                binding.MaxBufferPoolSize = 0x7fffffffL;
                binding.ReaderQuotas.MaxDepth = 100;
                binding.ReaderQuotas.MaxStringContentLength = 0x7fffffff;
                binding.ReaderQuotas.MaxArrayLength = 0x7fffffff;
                binding.ReaderQuotas.MaxBytesPerRead = 0x7fffffff;
                if (binding.ReliableSession != null) binding.ReliableSession.InactivityTimeout = TimeSpan.MaxValue;
                if (binding.ReliableSession != null) binding.ReliableSession.Enabled = true;
                binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;
                binding.Security.Mode = SecurityMode.Transport;
                switch (type)
                {
                    case AuthorizationType.Common:
                        myService.AddServiceEndpoint(typeof(ISSManager.ICommonClient), binding, uriArray[0]);
                        this.HostnoLoggingOn = myService;
                        break;

                    case AuthorizationType.User:
                        myService.AddServiceEndpoint(typeof(ISSManager.IUserClient), binding, uriArray[0]);
                        this.HostAnonymousLogon = myService;
                        break;

                    case AuthorizationType.HelpDesk:
                        myService.AddServiceEndpoint(typeof(ISSManager.IHDClient), binding, uriArray[0]);
                        this.HostThisOrganization = myService;
                        break;

                    case AuthorizationType.Admin:
                        myService.AddServiceEndpoint(typeof(ISSManager.IAdminClient), binding, uriArray[0]);
                        this.HostCrossOrganizationLogon = myService;
                        break;
                }
                myService.OpenTimeout = TimeSpan.FromMinutes(3.0);
                myService.CloseTimeout = TimeSpan.FromSeconds(3.0);
            }
            myService.Open();
            CalneVan.ServiceHelperUtil.ServiceStartupConfiguration();
        }

        protected override void Dispose(bool disposing)
        {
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
