/*
 * Creates and opens a typed WCF channel over net.tcp to a given address and records the outcome in
 * state shared with the rest of ServiceClient. GetInterface sets communicationState and, on
 * failure, the message field that ServiceErrorMessage exposes. IsServiceRunning reads
 * communicationState, so it reflects only the most recent GetInterface call.
 */
using System;
using System.ServiceModel;
using SelfServiceComman;
using System.ServiceModel.Channels;

namespace ISSManager
{
    public partial class ServiceClient
    {
        private CommunicationState communicationState;

        /// <summary>
        /// Gets whether the service is currently running on the host machine
        /// </summary>
        public bool IsServiceRunning
        {
            get { return this.communicationState == CommunicationState.Opened; }
        }


        /// <summary>
        /// Gets a service interface on the service host
        /// </summary>
        /// <typeparam name="T">The type of interface</typeparam>
        /// <param name="domainName"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns>Returns an instance of the service interface</returns>
        public T GetInterface<T>(string domainName, string userName, string password, Uri uri)
        {
            T serviceInterface;

            NetTcpBinding tcpBinding = new NetTcpBinding();
            // Message, buffer pool and reader quotas are raised to int.MaxValue so large replies
            // are not rejected, while nesting depth is held at 100.
            tcpBinding.MaxReceivedMessageSize =
                    int.MaxValue;
            tcpBinding.MaxBufferPoolSize =
                    int.MaxValue;
            if (tcpBinding.ReliableSession != null) tcpBinding.ReliableSession.Enabled = true;
            if (tcpBinding.ReliableSession != null) tcpBinding.ReliableSession.InactivityTimeout = TimeSpan.MaxValue;
            // FromMilliseconds(int.MaxValue) is 2,147,483,647 ms, about 24.8 days, so sends,
            // receives and operations effectively never time out.
            tcpBinding.ReceiveTimeout = TimeSpan.FromMilliseconds(int.MaxValue);
            tcpBinding.SendTimeout = TimeSpan.FromMilliseconds(int.MaxValue);

            tcpBinding.ReaderQuotas.MaxDepth = 100;
            tcpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            tcpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            tcpBinding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;


            // Transport security with Windows credentials is used. Because SupportInteractive is
            // false, the factory never prompts the user for credentials.
            tcpBinding.Security.Mode = SecurityMode.Transport;
            tcpBinding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;

            EndpointAddress endPointAddress = new EndpointAddress(uri);

            ChannelFactory<T> channelFactory = new ChannelFactory<T>(tcpBinding, endPointAddress);

            channelFactory.Credentials.SupportInteractive = false;


            serviceInterface = channelFactory.CreateChannel();
            
            // Opening is bounded to 10 seconds. A failure is caught, not rethrown: the unopened
            // channel is still returned, the state becomes Faulted and the reason is left in
            // message. Callers must therefore check IsServiceRunning or ServiceErrorMessage rather
            // than expect an exception.
            try
            {
                ((IClientChannel)serviceInterface).Open(new System.TimeSpan(0, 0, 0, 10));
                this.communicationState = CommunicationState.Opened;

            }
            catch(Exception ex)
            {
                this.communicationState = CommunicationState.Faulted;
                this.message = ex.Message;
            }
            ((IContextChannel)serviceInterface).OperationTimeout = TimeSpan.FromMilliseconds(int.MaxValue);
            return serviceInterface;

            
        }
    }

}
