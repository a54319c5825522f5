#region Using directives

using System;
using System.Collections.Generic;
using System.Management;

#endregion

namespace GeneralLib.DBUtil
{
    public class SQLManager
    {
        #region constants

        public const string SQLCompactRegistryRoot64Bit = @"Software\Wow6432Node\Microsoft\Microsoft SQL Server Compact Edition";
        public const string SQLCompactRegistryRoot32Bit = @"Software\Microsoft\Microsoft SQL Server Compact Edition";

        public const string SQLExpressRegistryRoot64Bit = @"Software\Wow6432Node\Microsoft\Microsoft SQL Server";
        public const string SQLExpressRegistryRoot32Bit = @"Software\Microsoft\Microsoft SQL Server";

        public const string SQLCompactInstance = "SqlCompact";
        public const string SQLExpressInstance = "SqlExpress";

        #endregion

        #region public methods

        /// <summary>
        /// This methos retrieves the list of the SQL Server instances
        /// visible in the specified machine. The collection is empty
        /// if no instances can be found.
        /// </summary>
        public static List<string> GetSQLServerInstances(string machineName, out string message)
        {
            List<string> instances = new List<string>();
            message = string.Empty;

            string mName = LocalMachineName(machineName, out message);

            // create a new instance of the ManagementScope object
            // and set its path to the WMI namespace corresponding
            // to the SQL Server class
            ManagementScope scope = new ManagementScope();
            scope.Path = new ManagementPath(mName);

            // setup connection options for the specified machine
            scope.Options = ProcessConnectionOptions();

            // connect with the current identity and permissions
            try
            {
                scope.Connect();
            }
            catch (Exception exc)
            {
                message = exc.Message.ToString();
            }

            // create a new oObjectQuery for the query to retrieve
            // the instance names
            string oQueryString = string.Format(@"SELECT * FROM SQLServer");

            ObjectQuery objQ = new ObjectQuery(oQueryString);

            // create a new ManagementObjectSearcher object and
            // initialize it with the above ManagementScope object
            ManagementObjectSearcher objSrch = new ManagementObjectSearcher(
                scope, objQ);

            try
            {
                // iterate the resultant installed instances
                foreach (ManagementObject mgtObj in objSrch.Get())
                {
                    //get instance related properties from WMI store
                    string curInstanceName = mgtObj["InstanceName"].ToString();
                    string edition = GetSQLServerInstanceEdition(curInstanceName);
                    string sqlRegistryRoot = GetRootForInstance(curInstanceName, mName,
                        @"Software\Microsoft\Microsoft SQL Server");

                    if (GetSQLServerMajorVersion(sqlRegistryRoot) >= 9) //SQLServer TP or greater
                    {
                        string instanceName = string.Empty;

                        if (edition.Equals(SQLExpressInstance, StringComparison.InvariantCultureIgnoreCase))
                        {
                            instanceName = machineName + @"\" + edition;
                        }
                        else
                        {
                            instanceName = machineName + @"\" + edition;
                        }

                        instances.Add(instanceName);
                    }
                }
            }
            catch (Exception exc)
            {
                message = exc.Message;
            }

            return instances;
        }

        /// <summary>
        /// This method builds the path of the SQL Server WMI namespace
        /// for the specified machine. The result is empty if no
        /// matching namespace can be found.
        /// </summary>
        private static string LocalMachineName(object machineName, out string message)
        {
            string result;
            List<string> instances;

            // variable declaration
            ManagementObject mObj;

            // build the result string
            result = (string)String.Concat(@"\\", machineName, @"\root\Microsoft\SqlServer");

            instances = new List<string>();

            message = string.Empty;

            // connect
            try
            {
                ManagementScope scope = new ManagementScope(result);

                // establish how to connect to the namespace
                scope.Options = ProcessConnectionOptions();
                ManagementClass objClass = new ManagementClass(scope,
                    new ManagementPath(@"__NAMESPACE"), null);

                // collect the names of the child namespaces
                foreach (ManagementObject tempLoopVar_mObj in objClass.GetInstances())
                {
                    mObj = tempLoopVar_mObj;
                    instances.Add(mObj["Name"].ToString());
                }
            }
            catch (Exception exc)
            {
                message = (string)exc.Message;
            }

            // final check (to see if there are any namespaces)
            if (instances.Count <= 0)
            {
                return string.Empty;
            }

            // look for the version by chance
            if (instances.Contains(@"ComputerManagement11"))
            {
                result = (string)String.Concat(result, @"\ComputerManagement11");
            }
            else if (instances.Contains(@"ComputerManagement10"))
            {
                result = (string)String.Concat(result, @"\ComputerManagement10");
            }
            else
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// This method retrieves the edition of a specified SQL Server instance
        /// </summary>
        private static string GetSQLServerInstanceEdition(object instance)
        {
            if (!string.IsNullOrEmpty((string)instance))
            {
                if (String.Equals((string)instance, @"MSSQLSERVER", StringComparison.OrdinalIgnoreCase))
                {
                    return (string)instance;
                }
                else
                {
                    return ((string)instance).Substring(((string)instance).IndexOf('$') + 1, ((string)instance).Length - ((string)instance).IndexOf('$') - 1);
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// This methos retrieves the registry root for a specified
        /// SQL Server instance, specifing the WMI namspace where
        /// this information can be found
        /// </summary>
        private static string GetRootForInstance(object instance, object wmiNamespace, object className)
        {
            string result = string.Empty;

            // local variables
            ManagementObject mObj;
            string qString;

            qString = string.Format((string)(@"SELECT * FROM {0}
                    WHERE InstanceName = '{1}'"), className,
                instance);

            var objSrch = new ManagementObjectSearcher((string)wmiNamespace, qString);

            foreach (ManagementObject tempLoopVar_mObj in objSrch.Get())
            {
                mObj = tempLoopVar_mObj;
                result = (string)(mObj["SqlRootPath"]).ToString();
            }

            return result;
        }

        /// <summary>
        ///  Gets the sql server major version given a SqlServer version string. 
        ///  For example, for a version of "9.0.100.3", this fucntion returns 9
        /// </summary>
        public static int GetSQLServerMajorVersion(string version)
        {
            int majorVersion = 0;
            try
            {
                majorVersion = int.Parse(version.Remove(version.IndexOf('.')));
            }
            catch (Exception)
            {
            }
            return majorVersion;
        }

        /// <summary>
        /// This method prepare the connectin properties needed
        /// to connect to the Wmi tool.
        /// </summary>
        public static ConnectionOptions ProcessConnectionOptions()
        {
            ConnectionOptions options;

            options = new ConnectionOptions();

            options.Impersonation = ImpersonationLevel.Impersonate;
            options.Authentication = AuthenticationLevel.Default;
            options.EnablePrivileges = true;

            return options;
        }

        /// <summary>
        ///  This method attempt to connectwith a specified WMI namespace
        /// </summary>
        public static ManagementScope ConnectionScope(string wmiNamespace, string machineName,
            ConnectionOptions options, out string message)
        {
            ManagementScope scope = default;

            // establish how to connect to the computer
            scope = new ManagementScope();

            scope.Options = options;

            message = string.Empty;

            // set the root namespace for the specified computer (could
            // be local or remote and connect using the specified
            // connection options
            scope.Path = new ManagementPath(String.Concat(@"\\",
                machineName, wmiNamespace));
            try
            {
                scope.Connect();
            }
            catch (Exception)
            {
            }

            return scope;
        }

        /// <summary>
        ///  Checks whether SQL Server Compact is registered on the local machine
        /// </summary>
        private static bool HasLocalSqlInstance64Bit()
        {
            Microsoft.Win32.RegistryKey registryKey = null;

            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    registryKey =
                        Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                        Microsoft.Win32.RegistryView.Registry64)
                        .OpenSubKey(SQLManager.SQLCompactRegistryRoot64Bit);
                }
                else
                {
                    registryKey =
                        Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                        Microsoft.Win32.RegistryView.Registry32)
                        .OpenSubKey(SQLManager.SQLCompactRegistryRoot32Bit);
                }
            }
            catch
            {
            }

            return registryKey != null;
        }

        /// <summary>
        ///  Checks whether SQL Server is registered on the local machine
        /// </summary>
        private static bool HasLocalSqlExpress64Bit()
        {
            Microsoft.Win32.RegistryKey registryKey = null;

            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    registryKey =
                        Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                        Microsoft.Win32.RegistryView.Registry64)
                        .OpenSubKey(SQLManager.SQLExpressRegistryRoot64Bit);
                }
                else
                {
                    registryKey =
                        Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                        Microsoft.Win32.RegistryView.Registry32)
                        .OpenSubKey(SQLManager.SQLExpressRegistryRoot32Bit);
                }
            }
            catch
            {
            }

            return registryKey != null;
        }

        /// <summary>
        ///  Gets a list of the local sql instances
        /// </summary>
        public static List<string> GetLocalSqlInstance()
        {
            List<string> localSqlInstances = new List<string>();

            if (HasLocalSqlInstance64Bit())
            {
                localSqlInstances.Add(
                    string.Format(@"{0}\{1}", Environment.MachineName, SQLManager.SQLCompactInstance));
            }

            if (HasLocalSqlExpress64Bit())
            {
                localSqlInstances.Add(
                    string.Format(@"{0}\{1}", Environment.MachineName, SQLManager.SQLExpressInstance));
            }

            return localSqlInstances;
        }

        #endregion
    }
}
