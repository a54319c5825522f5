/*
 * Holds a template of AD property tabs for one object type and round-trips it through XML files.
 * GetXmlFromInstance and GetInstanceFromXml convert between the object and an ADPropertiesTemplate
 * element whose child elements are the tab configs. Save writes that XML under the domain's config
 * directory, and Load reads it back from either a domain-specific or a default location, in a
 * creation or a property folder. When the file is absent, Load returns an empty template of the
 * requested type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;

namespace GeneralLib.DesktopControls
{
    [Serializable()]
    public class ADPropertiesTemplate
    {
        public ObjectType AccType;
        public string Name = string.Empty;
        public List<ADPropertiesTabConfig> AdPropertyTabs = new List<ADPropertiesTabConfig>();

        public XElement GetXmlFromInstance()
        {
            XElement result = null;

            result = new XElement("ADPropertiesTemplate");
            // AccType is written as its enum name, which GetInstanceFromXml parses back
            // case-insensitively.
            result.Add( new XAttribute("AccType", AccType));
            result.Add(new XAttribute("Name", Name));

            foreach (ADPropertiesTabConfig cfg in AdPropertyTabs)
            {
                result.Add(cfg.GetXmlFromInstance());
            }

            return result;
        }

        public static ADPropertiesTemplate GetInstanceFromXml(XElement eltTemplate)
        {
           
            ADPropertiesTemplate result = new ADPropertiesTemplate();

           // A missing AccType attribute defaults to User. A name that matches no ObjectType makes
           // Enum.Parse throw.
           result.AccType = (ObjectType)Enum.Parse(typeof(ObjectType), (eltTemplate.Attribute("AccType") ?? new XAttribute("AccType", ObjectType.User)).Value,true);
           result.Name = (string)(eltTemplate.Attribute("Name") ?? new XAttribute("Name", string.Empty)).Value;
                
            // Every child element is read as a tab config, so the template element must hold
            // nothing but tabs.
            foreach (XElement item in eltTemplate.Elements())
            {
                result.AdPropertyTabs.Add((ADPropertiesTabConfig)ADPropertiesTabConfig.GetInstanceFromXml(item));
            }

            return result;
        }

        /// <summary>
        /// Returns true with "Saved OK" on success. Any exception returns false with the
        /// exception's message instead of throwing. The target directory is not created here, so it
        /// must already exist.
        /// </summary>
        public bool Save( bool isCreation, string domainName, out string message)
        {
            bool result = false;
            string targetDir;

            message = string.Empty;

            try
            {
                XElement cfgPropTemplate = GetXmlFromInstance();

                targetDir = Path.Combine(GeneralVariables.GetConfigDirectory, domainName);

                // For AccType User with isCreation false, the path is <config>/<domain>/<property
                // files dir>/Template.PropFile.User.Config.
                targetDir = Path.Combine(Path.Combine(targetDir, isCreation ? GeneralVariables.ADObjectsCreateTemplateDirName : GeneralVariables.PropertyFilesDirName),
                                              string.Format("Template.PropFile.{0}.Config",AccType));

                cfgPropTemplate.Save(targetDir);
                result = true;
              
                message = "Saved OK";
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }

            return result;
        }

        public static ADPropertiesTemplate Load(ObjectType type, bool isCreation, bool isDefault, string domainName)
        {
            ADPropertiesTemplate result = null;
            string filePath;

            // A domain-specific path is built only when isDefault is false. Default lookups ignore
            // domainName and use the shared default directories.
            if (!isDefault)
            {
                    filePath = Path.Combine(GeneralVariables.GetConfigDirectory, domainName);

                    if(isCreation)
                        filePath = Path.Combine(filePath, GeneralVariables.ADObjectsCreateTemplateDirName);
                    else
                        filePath = Path.Combine(filePath, GeneralVariables.PropertyFilesDirName);
                        
                       filePath = Path.Combine(filePath, string.Format(GeneralVariables.PropertyFileName, type));
            }
            else
            {
                if( isCreation)
                    filePath = GeneralVariables.GetDefaultADObjectsCreateTemplateDirectory;
                else
                    filePath = GeneralVariables.GetDefaultPropertyFilesDirectory ;

                filePath = Path.Combine(filePath, string.Format(GeneralVariables.PropertyFileName, type));
            }

            // A missing file yields a new template with only AccType set and no tabs. Errors from
            // loading or parsing an existing file are not caught and reach the caller.
            if (File.Exists(filePath))
            {
                result = GetInstanceFromXml(XElement.Load(filePath));
            }
            else
            {
                result = new ADPropertiesTemplate();

                result.AccType = type;
            }


            return result;
        }
    }
}
