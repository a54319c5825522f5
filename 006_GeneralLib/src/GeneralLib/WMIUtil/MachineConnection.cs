using System;

namespace GeneralLib.WMIUtil
{
    public class MachineConnection
    {
        private string userName;
        private string password;
        private string domain;
        private string machineName;

        public System.Management.ManagementScope connectionScope;

        private System.Management.ConnectionOptions serverConnection;

        /// <summary>
        /// Create a management connection using the current windows user name and password. 
        /// Provides access to WMI on the LocalMachine
        /// </summary>
        /// <param name="wmiNamespace">The management scope (namespace) </param>
        /// <param name="message">Contains excpetion messsage (if any) if error occurs</param>
        public MachineConnection(string wmiNamespace, out string message)
        {
            //connecting to local machine
            serverConnection = ProcessConnectionOptions();

            connectionScope = ConnectionScope(wmiNamespace, System.Environment.MachineName, serverConnection, out message);
        }



        /// <summary>
        /// Create a management conneciton using a user name and password that can be specified.
        ///Provides access to WMI on machine identified by machinename  
        /// </summary>    
        /// <param name="wmiNamespace">The management scope (namespace) </param>
        /// <param name="userName">The user name that will be used to make the connection</param>
        /// <param name="password">The password that will be use to make the connection</param>
        /// <param name="domain">The domain that the user name belongs to</param>
        /// <param name="machineName">The machine that you want to connect</param>
        /// <param name="message">Contains excpetion messsage (if any) if error occurs</param>
        public MachineConnection(string wmiNamespace, string userName, string password, string domain, string machineName, out string message)
        {
            message = string.Empty;
            this.userName = userName;
            this.password = password;
            this.domain = domain;
            this.machineName = machineName;

            serverConnection = ProcessConnectionOptions();

            if (domain != null || userName != null)
            {
                serverConnection.Username = this.domain + "\\" + userName;
                serverConnection.Password = password;
            }

            connectionScope = ConnectionScope(wmiNamespace, machineName, serverConnection, out message);
        }

        /// <summary>
        /// Create a management conneciton using a user name and password that can be specified.
        ///Provides access to WMI on machine identified by machinename  
        /// </summary>    
        /// <param name="wmiNamespace">The management scope (namespace) </param>        
        /// <param name="machineName">The machine that you want to connect</param>
        /// <param name="message">Contains excpetion messsage (if any) if error occurs</param>
        public MachineConnection(string wmiNamespace,  string machineName,  out string message)
        {
            serverConnection = ProcessConnectionOptions();
            connectionScope = ConnectionScope(wmiNamespace, machineName, serverConnection, out message);
        }

        /// <summary>
        /// Create connection options for connecting to WMi served and to local or remote machine
        /// </summary>
        /// <returns></returns>
        public static System.Management.ConnectionOptions ProcessConnectionOptions()
        {
            System.Management.ConnectionOptions options = new System.Management.ConnectionOptions();

            options.Impersonation = System.Management.ImpersonationLevel.Impersonate;
            options.Authentication = System.Management.AuthenticationLevel.Default;
            options.EnablePrivileges = true;

            return options;
        }

        /// <summary>
        /// Create a WMI connection scope on a server. We can provide WMI provider and class to connect to.
        /// </summary>
        /// <param name="wmiNamespace">The management scope (namespace) </param>        
        /// <param name="machineName">The machine that you want to connect</param>
        /// <param name="options">The connectionOptions object which contains and access to our current connection establishment</param>
        /// <param name="message">Contains excpetion messsage (if any) if error occurs</param>
        /// <returns></returns>
        public static System.Management.ManagementScope ConnectionScope(string wmiNamespace, string machineName, System.Management.ConnectionOptions options, out string message)
        {
            System.Management.ManagementScope connectScope;
            message = string.Empty;

            connectScope = new System.Management.ManagementScope();
            connectScope.Path = new System.Management.ManagementPath(@"\\" + machineName + wmiNamespace);

            connectScope.Options = options;
            try
            {
                connectScope.Connect();
            }
            catch (Exception ex)
            {
                message = ex.Message.ToString();  
            }
            return connectScope;
        }
    }
}
