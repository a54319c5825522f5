using System;
using System.ServiceModel;
using SelfServiceComman;
using System.ServiceModel.Channels;

namespace ISSManager
{

    public partial class ServiceClient : IDisposable
    {

        /// <summary>
        /// Holds the last open failure recorded by GetInterface. Only the initializer and the
        /// constructor reset it to empty.
        /// </summary>
        private string message = string.Empty;
        private string hostname;
        private string port = string.Empty;
        /// <summary>
        /// Cached Common channel, reused by every Get method and closed by CleanUp.
        /// </summary>
        private ICommonClient commonClient = null;

        /// <summary>
        /// Returns the WcfServiceError Message
        /// </summary>
        public string ServiceErrorMessage
        {
            get { return message; }
        }


        #region Ctor

        /// <summary>
        /// Initializes an instance of the ServiceClient
        /// </summary>
        /// <param name="hostname">The hostname of the WCF Service host machine</param>
        /// <param name="port">The port number on which the host machine is 
        /// listening for the requests</param>
        public ServiceClient(string hostname, string port)
        {
            this.port = port;

            this.message = string.Empty;

            this.hostname = hostname;

            // Starts as Closed so IsServiceRunning stays false until a channel opens.
            this.communicationState = CommunicationState.Closed;
        }
        #endregion



        #region GetCommonClient

        /// <summary>
        /// Gets the common client service interface
        /// </summary>
        /// <param name="message">Error message with error reason if any</param>
        /// <returns>Returns the ICommonClient instance</returns>
        public ICommonClient GetCommonClient(out string message)
        {
            message = string.Empty;

            try
            {
                if (commonClient == null || ((IClientChannel)commonClient).State != CommunicationState.Opened)
                {
                    commonClient = GetInterface<ICommonClient>(
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        new Uri(string.Format("net.tcp://{0}:{1}/{2}",
                        this.hostname,
                        this.port, AuthorizationType.Common.ToString())));
                }
            }
            catch (Exception exc)
            {
                message = exc.Message;
            }
            return commonClient;
        }
        #endregion


        #region GetUserClient

        /// <summary>
        /// Gets the user client service interface
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="message"></param>
        /// <returns>Returns the IUserClient instance</returns>
        public IUserClient GetUserClient(string userName, string password,
            string scopeDn, out string message)
        {
            IUserClient userClient = null;
            try
            {
                message = string.Empty;

                // The out message is overwritten at each step, first by GetCommonClient and then
                // by CheckUserStatus, so after a rejected check it carries the service's reason.
                if (GetCommonClient(out message) == null)
                {
                    return userClient;
                }
                else
                    if (!commonClient.CheckUserStatus(
                        userName, password, scopeDn,out message))
                      return userClient;

                // This follows the Common channel pattern but at the User path. The channel is not
                // cached, so each call opens a new one and the caller owns closing it.
                userClient = GetInterface<IUserClient>(
                    string.Empty,
                       string.Empty,
                       string.Empty,
                    new Uri(string.Format("net.tcp://{0}:{1}/{2}",
                    this.hostname, this.port,
                    AuthorizationType.User.ToString())));
            }
            catch (Exception exc)
            {
                message = exc.Message;
            }
            return userClient;
        }
        #endregion


        #region GetHDClient

        /// <summary>
        /// Gets the helpdesk client service interface
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public IHDClient GetHDClient(string userName,
            string password, string scopeDn, out string message)
        {
            IHDClient hdClient = null;
            try
            {
                message = string.Empty;

                // Same sequence as GetUserClient: obtain the Common channel, check the credentials
                // against it, then open a new channel at the HelpDesk path.
                if (GetCommonClient(out message) == null)
                {
                    return hdClient;
                }
                else
                    if (!commonClient.CheckUserStatus(
                    userName, password, scopeDn, out message))
                return hdClient;

                hdClient = GetInterface<IHDClient>(
                    string.Empty,
                       string.Empty,
                       string.Empty,
                     new Uri(string.Format("net.tcp://{0}:{1}/{2}",
                    this.hostname, this.port,
                    AuthorizationType.HelpDesk.ToString())));
            }
            catch (Exception exc)
            {
                message = exc.Message;
            }
            return hdClient;
        }
        #endregion


        #region GetAdminClient
        /// <summary>
        /// Gets the admin client service interface
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public IAdminClient GetAdminClient(string userName,
            string password, string scopeDn, out string message)
        {
            IAdminClient adminClient = null;
            try
            {
                message = string.Empty;
                // Same sequence again, ending at the Admin path. A null result means the Common
                // channel was missing, the credential check failed or an exception was caught.
                if (GetCommonClient(out message) == null)
                {
                    return adminClient;
                }
                else
                    if (!commonClient.CheckUserStatus(
                       userName, password, scopeDn, out message))
                        return adminClient;

                adminClient = GetInterface<IAdminClient>(
                    string.Empty,
                       string.Empty,
                       string.Empty,
                     new Uri(string.Format("net.tcp://{0}:{1}/{2}",
                    this.hostname, this.port,
                    AuthorizationType.Admin.ToString())));
            }
            catch (Exception exc)
            {
                message = exc.Message;
            }
            return adminClient;
        }
        #endregion


        #region Dispose

        /// <summary>
        /// Closes the connections
        /// </summary>
        public void Dispose()
        {
            // Only the cached Common channel is closed here. Channels returned for User, HelpDesk
            // or Admin are not tracked and must be closed by their callers.
            this.CleanUp();
            GC.SuppressFinalize(this);
        }

        #endregion


        #region CleanUp Method

        private void CleanUp()
        {
            // Close can throw, for example on a faulted channel. The exception is swallowed and
            // the field keeps its reference, so a later GetCommonClient sees a channel that is not
            // Opened and replaces it.
            try
            {
                if (this.commonClient != null)
                {
                    ((IClientChannel)this.commonClient).Close();
                    commonClient = null;
                }
            }
            catch{ }
        }
        #endregion
    }
}
