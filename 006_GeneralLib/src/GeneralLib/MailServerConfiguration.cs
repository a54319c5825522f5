using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Runtime.CompilerServices;

namespace GeneralLib
{
    public class MailServerConfiguration
    {

        /// <summary>
        /// Attribute for Host Name.
        /// </summary>
        public static readonly string attrHost;
        /// <summary>
        /// Attribute for Port number.
        /// </summary>
        public static readonly string attrPort;
        /// <summary>
        /// Attribute for Connection's timeout
        /// </summary>
        public static readonly string attrTimeout;
        /// <summary>
        /// Attribute for Sender
        /// </summary>
        public static readonly string attrSender;
        /// <summary>
        /// Attribute for Login UserId.
        /// </summary>
        public static readonly string attrUser;
        /// <summary>
        /// Attribute for Login Password.
        /// </summary>
        public static readonly string attrPwd;
        /// <summary>
        /// Attribute for Is SSL enabled.
        /// </summary>
        public static readonly string attrSsl;

        /// <summary>
        /// Host Name
        /// </summary>
        public string HostName = string.Empty;
        /// <summary>
        /// Port number.
        /// </summary>
        public int Port;
        /// <summary>
        /// Connection's timeout.
        /// </summary>
        public int TimeOut = 100;
        /// <summary>
        /// Sender.
        /// </summary>
        public string SenderId;
        /// <summary>
        /// Login mail id.
        /// </summary>
        public string LoginMailId;
        /// <summary>
        /// Login password.
        /// </summary>
        public string LoginPassword;
        /// <summary>
        /// Is SSL enabled?
        /// </summary>
        public bool EnableSSL;

        static MailServerConfiguration()
        {
            attrHost = "HostName";
            attrPort = "Port";
            attrTimeout = "TimeOut";
            attrSender = "SenderId";
            attrUser = "LoginMailId";
            attrPwd = "LoginPassword";
            attrSsl = "EnableSSL";
        }

        /// <summary>
        /// Saves the configuration as xml.
        /// </summary>
        /// <param name="domainName">Domain name to look for SMTP Server details.</param>
        /// <param name="message">Message describing operation success/failure.</param>
        /// <returns>Returns true if save procedure is successful; otherwise returns false.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Save(string domainName, out string message)
        {
            bool returned = false;
            string xmlFilePath = null;
            message = string.Empty;
            try
            {
                XElement xEleConfig = XElement.Parse(ConvertInstanceToXml());
                xmlFilePath = Path.Combine(Path.Combine(GeneralVariables.GetConfigDirectory, domainName), GeneralVariables.MailServerConfigurationFileName);
                xEleConfig.Save(xmlFilePath);
                message = CustomResources.SuccessMessage;
                returned = true;
            }
            catch (Exception e)
            {
                message = e.Message;
            }

            return returned;
        }

        /// <summary>
        /// Converts the instance to xml representation.
        /// </summary>
        /// <returns>Xml representation of the schema</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ConvertInstanceToXml()
        {
            XElement xEleConfig = new XElement(XName.Get("MailServerConfiguration"));
            xEleConfig.Add(new XElement(XName.Get(attrHost), HostName));
            xEleConfig.Add(new XElement(XName.Get(attrPort), Port));
            xEleConfig.Add(new XElement(XName.Get(attrTimeout), TimeOut));
            xEleConfig.Add(new XElement(XName.Get(attrSender), SenderId));
            xEleConfig.Add(new XElement(XName.Get(attrUser), LoginMailId));
            xEleConfig.Add(new XElement(XName.Get(attrPwd), PasswordUtil.PasswordUtils.GetEncryptPasswordString(LoginPassword)));
            xEleConfig.Add(new XElement(XName.Get(attrSsl), EnableSSL));
            return xEleConfig.ToString();
        }

        /// <summary>
        /// Converts the xml to instance.
        /// </summary>
        /// <param name="xmlStr">Xml respresentation of the schema.</param>
        /// <returns>Instance of the object</returns>.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MailServerConfiguration ConvertXmlToInstance(string xmlStr)
        {
            MailServerConfiguration mailServerConfiguration = new MailServerConfiguration();
            try
            {
                XElement xEleConfig = XElement.Parse(xmlStr);
                mailServerConfiguration.HostName = (xEleConfig.Element(XName.Get(attrHost)) ?? new XElement(XName.Get(attrHost), string.Empty)).Value;
                mailServerConfiguration.Port = int.Parse((xEleConfig.Element(XName.Get(attrPort)) ?? new XElement(XName.Get(attrPort), 25)).Value);
                mailServerConfiguration.TimeOut = int.Parse((xEleConfig.Element(XName.Get(attrTimeout)) ?? new XElement(XName.Get(attrTimeout), 100)).Value);
                mailServerConfiguration.SenderId = (xEleConfig.Element(XName.Get(attrSender)) ?? new XElement(XName.Get(attrSender), string.Empty)).Value;
                mailServerConfiguration.LoginMailId = (xEleConfig.Element(XName.Get(attrUser)) ?? new XElement(XName.Get(attrUser), string.Empty)).Value;
                mailServerConfiguration.LoginPassword = PasswordUtil.PasswordUtils.GetDecryptedPasswordString((xEleConfig.Element(XName.Get(attrPwd)) ?? new XElement(XName.Get(attrPwd), string.Empty)).Value);
                mailServerConfiguration.EnableSSL = bool.Parse((xEleConfig.Element(XName.Get(attrSsl)) ?? new XElement(XName.Get(attrSsl), "true")).Value);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return mailServerConfiguration;
        }

        /// <summary>
        /// Loads the configuration from the configuration file.
        /// </summary>
        /// <param name="domainName">Domain name to load SMTP Server configuration.</param>
        /// <returns>Instance of the configuration, or null if no configuration file exists.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MailServerConfiguration Load(string domainName)
        {
            MailServerConfiguration mailServerConfiguration = null;
            string configurationFilePath = null;
            configurationFilePath = Path.Combine(Path.Combine(GeneralVariables.GetConfigDirectory, domainName), GeneralVariables.MailServerConfigurationFileName);
            if (!File.Exists(configurationFilePath))
            {
                return mailServerConfiguration;
            }

            mailServerConfiguration = new MailServerConfiguration();
            try
            {
                XElement xEleConfig = XElement.Load(configurationFilePath);
                mailServerConfiguration = ConvertXmlToInstance(xEleConfig.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return mailServerConfiguration;
        }

    }
}
