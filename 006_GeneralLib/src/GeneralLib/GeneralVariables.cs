/*
 * Central static source for the application's file-system layout and its object-type display
 * names. Every path starts from the executing assembly's directory, which is found once and
 * cached. That directory is joined through Path.Combine with the name fields that the static
 * constructor fills. Because the getters build on one another, the config, property-file and
 * template paths all follow any change to the executable directory or ConfigDirName. The display
 * names come from a dictionary that is built on first read and shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GeneralLib
{
    using GeneralLib.DesktopControls;
    

    public class GeneralVariables
    {
        /// <summary>
        /// Cached assembly directory. The static constructor sets it to empty, so the first
        /// GetExeDirectory read fills it.
        /// </summary>
        private static string exeDirectory;
        public static readonly string ConfigDirName;
        public static readonly string MailServerConfigurationFileName;
        public static readonly string DomainSettingsFileName;
        public static readonly string GPODirName;
        public static readonly string PropertyFilesDirName;
        public static readonly string DefaultPropertyFilesDirName;
        public static readonly string ADObjectsCreateTemplateDirName;
        public static readonly string DefaultADObjectsCreateTemplateDirName;
        public static readonly string SearchSettingsFileName;
        public static readonly string PropertyFileName;

        private static Dictionary<ObjectType, string> objectTypesDisplayNames;

        public static string GetExeDirectory
        {
            get
            {
                // The directory is computed from Assembly.Location only while the cache is empty;
                // later reads return the stored value.
                if (string.IsNullOrEmpty(exeDirectory)) { exeDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
                return exeDirectory;
            }
        }

        public static string GetConfigDirectory
        {
            get
            {
                return Path.Combine(GetExeDirectory, ConfigDirName);
            }
        }

        public static string GetGPOReportsDirectoryDirectory
        {
            get 
            {
                string dirPath = Path.Combine(GetExeDirectory, GPODirName);

                // This getter creates the GPO reports folder if it is missing, so callers can
                // write to the returned path without checking first.
                if (!Directory.Exists(dirPath)) { Directory.CreateDirectory(dirPath); }

                return dirPath; 
            }
        }

        public static string GetDomainSettingsFilePath
        {
            get
            {
                return Path.Combine(GetConfigDirectory, DomainSettingsFileName);
            }
        }

        public static string GetDomainConfigFolder(string domainName)
        {
            // If domainName is rooted, Path.Combine drops the config directory and returns
            // domainName unchanged; a null domainName throws.
            return Path.Combine(GetConfigDirectory, domainName);
        }

        public static string GetPropertyFilesDirectory
        {
            get
            {
                return Path.Combine(GetConfigDirectory, PropertyFilesDirName);
            }
        }

        public static string GetDefaultPropertyFilesDirectory
        {
            get
            {
                // The default name climbs two levels. With the executable in C:\App this yields
                // C:\App\ConfigFiles\PropFiles\..\..\config\PropFiles, which resolves to
                // C:\App\config\PropFiles; the dots are not normalized here.
                return Path.Combine(GetPropertyFilesDirectory, DefaultPropertyFilesDirName);
            }
        }

        public static string GetADObjectsCreateTemplateDirectory
        {
            get
            {
                return Path.Combine(GetConfigDirectory, ADObjectsCreateTemplateDirName);
            }
        }

        public static string GetDefaultADObjectsCreateTemplateDirectory
        {
            get
            {
                // This uses the same two-level climb as the property-files default, so it resolves
                // to config\CreateTemplates beside ConfigFiles.
                return Path.Combine(GetADObjectsCreateTemplateDirectory, DefaultADObjectsCreateTemplateDirName);
            }
        }

        public GeneralVariables()
        {
        }

        /// <summary>
        /// This runs before the first static member access, so every readonly name is set before
        /// any path getter combines them.
        /// </summary>
        static GeneralVariables()
        {
            ConfigDirName = "ConfigFiles";
            MailServerConfigurationFileName = "MailConfiguration.xml";
            DomainSettingsFileName = "DomainSettings.xml";
            GPODirName = "GPOReports";
            PropertyFilesDirName = "PropFiles";
            DefaultPropertyFilesDirName = @"..\..\config\PropFiles";
            ADObjectsCreateTemplateDirName = "CreateTemplates";
            DefaultADObjectsCreateTemplateDirName = @"..\..\config\CreateTemplates";
            SearchSettingsFileName = @"searchSettings.config";
            // A composite format string whose {0} placeholder must be filled through string.Format
            // before it can name a file.
            PropertyFileName = "Template.PropFile.{0}.Config";
            objectTypesDisplayNames = null;

            exeDirectory = string.Empty;
        }

        /// <summary>
        /// The dictionary is built once and then returned as the same mutable instance, so an edit
        /// by one caller changes what every later caller sees. Looking up a type that is not among
        /// the twelve keys throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<ObjectType, string> ObjectTypesDisplayNames
        {
            get
            {
                if (objectTypesDisplayNames == null)
                {
                    objectTypesDisplayNames = new Dictionary<ObjectType, string>();

                    objectTypesDisplayNames[ObjectType.User] = "User";
                    objectTypesDisplayNames[ObjectType.Group] = "Group";
                    objectTypesDisplayNames[ObjectType.Computer] = "Computer";
                    objectTypesDisplayNames[ObjectType.Contact] = "Contact";
                    objectTypesDisplayNames[ObjectType.OrganizationalUnit] = "Organizational Unit";
                    objectTypesDisplayNames[ObjectType.GroupPolicyContainer] = "Group Policy Object";

                    objectTypesDisplayNames[ObjectType.msDS_PasswordSettings] = "Fine Grained Password Policy";
                    objectTypesDisplayNames[ObjectType.Exch_MailBox] = "Exchange Mailbox";
                    objectTypesDisplayNames[ObjectType.Exch_DistGroup] = "Exchange Distribution Group";
                    objectTypesDisplayNames[ObjectType.Exch_DistList] = "Exchange Distribution List";
                    objectTypesDisplayNames[ObjectType.Exch_Contact] = "Exchange Contact";
                    objectTypesDisplayNames[ObjectType.Exch_MailUser] = "Exchange Mail User";
                }

                return objectTypesDisplayNames;
            }
        }
    }
}
