/*
 * Static helpers for reading and writing XML configuration files, seeding per-domain configuration
 * folders, sending mail, converting between DataTables and typed lists, and looking up SQL format
 * strings. LoadSettings is the shared reader: GetScopeMgmt, Sendmail and GetPageSize all get their
 * XML text through it. It checks the config directory first and then a registry-registered add-on
 * folder. SaveSettings and SaveToFile write only under the config directory, and the SQL formats
 * live in one static read-only dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Data;
using System.ComponentModel;
using System.Reflection;

using GeneralLib;
using GeneralLib.RegUtil;
using GeneralLib.MailUtil;

namespace SelfServiceComman
{
    public static class SSCommonMethods
    {
        public delegate void Progress(string text);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string LoadSettings(string fileName)
        {
            // Stays empty when neither location has the file, so callers get an empty string
            // rather than an exception.
            string result = string.Empty;
            string path = Path.Combine(SSCommanVariables.GetConfigDirectory, fileName);
            string addonPath = string.Empty;

            if (File.Exists(path))
            {
                // The element is loaded and re-serialized, so the text returned is XElement's
                // formatting of the file, without any XML declaration.
                result = XElement.Load(path).ToString();
            }
            else
            {
                // Fallback location: the "Addons" registry details of the application. If the set
                // is not empty, it must hold a "Path" entry or the indexer throws.
                Dictionary<String, String> dict = RegUtils.GetRegisteredDetails(SSCommanVariables.ApplicationName, "Addons");
                if (dict.Count > 0)
                {
                    addonPath = dict["Path"];
                }
                // With no registry entry, addonPath stays empty, so a file "a.xml" is looked for
                // at the relative path "Configurations\a.xml", resolved against the process's
                // current directory.
                path = Path.Combine(Path.Combine(addonPath, "Configurations"), fileName);
                if (File.Exists(path))
                {
                    result = XElement.Load(path).ToString();
                }
            }

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool SaveSettings(string settingStr, string fileName)
        {
            bool result = false;
            XElement config = null;

            // Null or empty text returns false without touching the disk.
            if (!string.IsNullOrEmpty(settingStr))
            {
                try
                {
                    string path = Path.Combine(SSCommanVariables.GetConfigDirectory, fileName);
                    // Parsing first rejects malformed XML before anything is written. Parse and
                    // save failures are swallowed and reported only as false, and Save overwrites
                    // an existing file.
                    config = XElement.Parse(settingStr);
                    config.Save(path);
                    result = true;
                }
                catch (Exception)
                {
                }
            }

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ScopeManagement GetScopeMgmt(string scope)
        {
            // Reads and converts the whole domain settings file on every call; nothing is cached.
            DomainSettings setting = DomainSettings.ConvertStringToInstance(LoadSettings(SSCommanVariables.DomainSettingsFileName));
            // Matches the scope name case-insensitively and takes the first match. List.Find
            // returns null when no scope matches.
            ScopeManagement scopeinfo = setting.Scopes.ToList().Find(p => p.Scope.Equals(scope, StringComparison.OrdinalIgnoreCase));

            return scopeinfo;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void DoCopyDefaultSettingsToDomainFolder(string scopeDn, out string message)
        {
            message = string.Empty;
            try
            {
                string GetSelfSvcScopeMgntConfigFolder = SSCommanVariables.GetDomainConfigFolder(scopeDn);
                // All copying happens only when the domain folder does not exist yet. An existing
                // folder is left as it is, so defaults added later never reach it.
                if (!Directory.Exists(GetSelfSvcScopeMgntConfigFolder))
                {
                    Directory.CreateDirectory(GetSelfSvcScopeMgntConfigFolder);

                    string[] commonfilepaths = Directory.GetFiles(SSCommanVariables.GetConfigDirectory, "*.*", SearchOption.TopDirectoryOnly);
                    foreach (string filepath in commonfilepaths)
                    {
                        // Every "Default" in the name is removed, so "DefaultMailSettings.xml" is
                        // copied as "MailSettings.xml". A target that already exists is skipped
                        // rather than overwritten.
                        string filename = Path.GetFileName(filepath).Replace("Default", string.Empty);
                        string path = Path.Combine(GetSelfSvcScopeMgntConfigFolder, filename);
                        if (!File.Exists(path))
                        {
                            File.Copy(filepath, path);
                        }
                    }

                    string propertyFolder = Path.Combine(GetSelfSvcScopeMgntConfigFolder, SSCommanVariables.PropertyFilesDirName);
                    Directory.CreateDirectory(propertyFolder);
                    // Source is
                    // GetConfigDirectory\PropertyFilesDirName\DefaultPropertyFilesDirName. Files
                    // are copied flat into the new property folder, and only top-level files are
                    // taken.
                    string[] sourcefilepaths = Directory.GetFiles(Path.Combine(SSCommanVariables.GetConfigDirectory,
                        SSCommanVariables.PropertyFilesDirName, SSCommanVariables.DefaultPropertyFilesDirName), "*.*", SearchOption.TopDirectoryOnly);
                    foreach (string sourcefile in sourcefilepaths)
                    {
                        string destinationpath = Path.Combine(propertyFolder, Path.GetFileName(sourcefile));
                        File.Copy(sourcefile, destinationpath, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the copy part-way. The folder now exists, so a later call
                // skips it and the missing files are not filled in.
                message = ex.Message;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Sendmail(string scopeDn, string subject, string content, List<string> emailsids, out string message)
        {
            // A null scopeDn is treated as empty, so the mail configuration is then read from the
            // config directory root rather than a domain subfolder.
            MailServerConfiguration mailConfig = MailServerConfiguration.ConvertXmlToInstance(SSCommonMethods.LoadSettings(System.IO.Path.Combine(scopeDn ?? string.Empty, SSCommanVariables.MailServerConfigurationFileName)));
            MailClient mailSender = new MailClient(mailConfig.HostName, mailConfig.Port, mailConfig.LoginMailId, mailConfig.LoginPassword, mailConfig.EnableSSL);
            // The outcome text comes back only through message, as set by MailClient.
            mailSender.SendMail(mailConfig.SenderId, emailsids, subject, content, false, out message);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<T> ConvertDatatableToList<T>(DataTable dt)
        {
            // Column names are collected once so each row needs only a name lookup per property.
            List<string> columns = (from object col in dt.Columns select ((DataColumn)col).ColumnName).ToList();
            PropertyInfo[] properties = typeof(T).GetProperties();
            List<T> result = dt.AsEnumerable().Select(row =>
            {
                // T needs a public parameterless constructor, or Activator throws
                // MissingMethodException.
                var obj = Activator.CreateInstance<T>();
                foreach (var prop in properties)
                {
                    // The name match is exact and case-sensitive, and properties with no matching
                    // column keep their default. SetValue throws if the cell value (including
                    // DBNull) cannot be assigned to the property's type.
                    if (columns.Contains(prop.Name))
                    {
                        prop.SetValue(obj, row[prop.Name], null);
                    }
                }
                return obj;
            }).ToList();
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DataTable ToDataTable<T>(this IList<T> data)
        {
            // One column is created per public property, in descriptor order and typed by the
            // property. DataColumn does not accept Nullable<T> types, so such a property makes
            // Columns.Add throw.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable("listdata");
            for (int i = 0; i < properties.Count; i++)
            {
                PropertyDescriptor prop = properties[i];
                table.Columns.Add(prop.Name, prop.PropertyType);
            }
            // One buffer is reused for every item. This works because Rows.Add copies the values
            // into the new row.
            object[] values = new object[properties.Count];
            foreach (T item in data)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = properties[i].GetValue(item);
                }
                table.Rows.Add(values);
            }
            return table;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<string> GetPageSize()
        {
            var pageSizes = new List<string>();
            // Each child element's text becomes one entry in document order, so
            // <Sizes><Size>10</Size><Size>25</Size></Sizes> gives ["10","25"]. When the file is
            // missing, LoadSettings returns an empty string and XElement.Parse throws.
            XElement doc = XElement.Parse(LoadSettings(System.IO.Path.Combine(SSCommanVariables.GetConfigDirectory, SSCommanVariables.PageSizeXmlName)));
            foreach (var item in doc.Elements())
            {
                pageSizes.Add(item.Value);
            }
            return pageSizes;
        }

        /// <summary>
        /// The record tables and the SQL formats of the record queries, by key: a table name,
        /// or a query whose {0} is the table (dates are the @startDate / @endDate parameters).
        /// </summary>
        public static string TableNames(string key)
        {
            // Keys are case-sensitive, and an unknown key throws KeyNotFoundException.
            return tableNames[key];
        }

        /// <summary>
        /// Values other than TOKENDATA are composite format strings whose {n} slots are filled by
        /// string.Format. WITHAUTHONLY and WITHAUTHONLYSSAUDIT produce a condition, not a whole
        /// query. WITHACTIONSSAUDIT reuses slots {0}–{4} and {6} in both halves of its UNION.
        /// </summary>
        static readonly Dictionary<string, string> tableNames = new Dictionary<string, string>
        {
            { "TOKENDATA", DBVariables.tokenData },
            { "SELECTALL", "SELECT * FROM {0}" },
            { "SELECTWHERE", "SELECT * FROM {0} WHERE {1}={2}" },
            { "TOKENSIGNLE", "SELECT * FROM {0} WHERE {1}='{2}' AND {3}='{4}'" },
            { "SELECTBETWEEN", "SELECT * FROM {0} WHERE {1} BETWEEN @startDate AND @endDate" },
            { "GETPENDINGREQUESTS", "SELECT * FROM {0} WHERE {1} BETWEEN @startDate AND @endDate AND ({2}='{3}' OR {2}='{4}')" },
            { "SELECTBETWEENUSER", "SELECT * FROM {0} WHERE {1} BETWEEN @startDate AND @endDate AND {2}='{3}' AND {4}='{5}'" },
            { "GETLOCKEDUSERS", "SELECT * FROM {0} WHERE {1}='{2}'" },
            { "GETLOCKEDUSERQUERY", "SELECT * FROM {0} WHERE {1}={2} AND {3}='{4}' AND {5}='{6}'" },
            { "QUERYFOREXPIREDREQUEST", "SELECT * FROM {0} WHERE {1}='{2}' AND {3}='{4}' AND {5}='{6}'" },
            { "GETUSERLOCKEDREQUESTS", "SELECT * FROM {0} WHERE {1} BETWEEN @startDate AND @endDate AND {2}='{3}' AND {4}='{5}'" },
            { "GETUSERREQUESTS", "SELECT * FROM {0} WHERE {1} BETWEEN @startDate AND @endDate AND {2}='{3}' AND {4}='{5}' AND {6}='{7}'" },
            { "WITHAUTHONLY", "{0} NOT IN ('{1}','{2}','{3}')" },
            { "WITHAUTHONLYSSAUDIT", "{0} NOT IN ('{1}','{2}','{3}','{4}')" },
            { "WITHACTIONSSAUDIT", "SELECT {0},{1},{2},{3},{4} FROM {5} WHERE {2}='{6}'{7} AND {10} AND {4} BETWEEN @startDate AND @endDate"
                + " UNION SELECT {0},{1},{2},{3},{4} FROM {8} WHERE {2}='{6}' AND {3}='{9}' AND {4} BETWEEN @startDate AND @endDate" },
            { "WITHAUTHONLY1", "SELECT {0},{1},{2},{3},{4} FROM {5} WHERE {2}='{6}'{7} AND {8} AND {4} BETWEEN @startDate AND @endDate" }
        };

        /// <summary>Writes text to a file of the config folder (fileName relative to it).</summary>
        public static bool SaveToFile(string text, string fileName)
        {
            try
            {
                // Leading separators are trimmed because Path.Combine would treat "\sub\a.txt" as
                // rooted and ignore the config directory. Existing files are overwritten, and a
                // missing subfolder makes the write fail, which returns false.
                File.WriteAllText(Path.Combine(SSCommanVariables.GetConfigDirectory, fileName.TrimStart(Path.DirectorySeparatorChar)), text);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
