/*
 * Serves admin and common client requests: it reads control visibility flags from per-scope
 * account settings, checks whether scopes and the database are configured, looks up request
 * tokens, installs or uninstalls the client on a remote machine, and reads, copies or deletes
 * per-domain settings files. Most methods wrap one helper call in a try/catch and return a default
 * value (empty string, empty table or list, false) when it throws, so callers cannot tell a
 * failure from an empty result. Methods that build file paths from caller-supplied names first run
 * them through IsSinglePathSegment. RefreshDBManagement replaces the shared
 * DbUtil.DatabaseInstance that other database code reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using GeneralLib.ADUtil;
using ADLibrary;
using GeneralLib;
using StorageUtil;
using ISSManager;
using SelfServiceComman;
using GeneralLib.DesktopControls;

namespace CalneVan
{
    public partial class ASNSSManager : IHDClient, IAdminClient, IUserClient, ICommonClient
    {
        #region IAdminClient Members

        /// <summary>
        /// Used to show/hide the controls in front application
        /// </summary>
        public void FrontControlVisibility(string scopeDn, out bool reset, out bool unlock, out bool changepassword, out bool updateprofile, out bool history, out bool findlogonname, out bool checkrequest)
        {
            // Every flag starts true, so if loading the scope's settings throws, the front
            // application shows all controls. If an exception happens partway through the
            // assignments below, the flags already set keep their configured values and the rest
            // stay true.
            reset = unlock = changepassword = updateprofile = history = findlogonname = checkrequest = true;
            try
            {
                AccountManagement accountMgmt = AccountManagement.Load(scopeDn);

                // A control is shown when either the self-service settings or the HD manager
                // settings enable it. For example, self-service ShowReset false and HD ShowReset
                // true gives reset true.
                reset = accountMgmt.ssSelfService.ShowReset || accountMgmt.hdMgrObj.ShowReset;
                unlock = accountMgmt.ssSelfService.ShowUnlock || accountMgmt.hdMgrObj.ShowUnlock;
                findlogonname = accountMgmt.ssSelfService.ShowFinLogOnName || accountMgmt.hdMgrObj.ShowFinLogOnName;
                changepassword = accountMgmt.ssSelfService.ShowChangePassword || accountMgmt.hdMgrObj.ShowChangePassword;
                updateprofile = accountMgmt.ssSelfService.ShowProfileUpdation || accountMgmt.hdMgrObj.ShowProfileUpdation;
                history = accountMgmt.ssSelfService.ShowMyRequest || accountMgmt.hdMgrObj.ShowMyRequest;
                // Check-request visibility comes only from the HD manager settings and has no
                // self-service counterpart.
                checkrequest = accountMgmt.hdMgrObj.ShowCheckRequestStatus;
            }
            catch { }
        }

        #endregion

        /// <summary>
        /// Used to show/hide HD Manager related controls on the client machine
        /// </summary>
        public void HDControlVisibility(string scopeDn, out bool reset, out bool unlock, out bool updateprofile, out bool other)
        {
            // Unlike FrontControlVisibility, the defaults here are false, so a load failure hides
            // every HD control.
            reset = unlock = updateprofile = other = false;
            try
            {
                AccountManagement accountMgmt = AccountManagement.Load(scopeDn);

                reset = accountMgmt.hdMgrObj.ShowReset;
                unlock = accountMgmt.hdMgrObj.ShowUnlock;
                updateprofile = accountMgmt.hdMgrObj.ShowProfileUpdation;
                // The "other" control follows the HD manager's ShowMyRequest flag.
                other = accountMgmt.hdMgrObj.ShowMyRequest;
            }
            catch { }
        }

        #region ICommonClient Members
        /// <summary>
        /// Checks Scope / Data Base is Configured or not. True if any one is not configured
        /// </summary>
        /// <param name="missingConfig"></param> out param to indicate which is missing
        public bool AllSettingsConfigured(out MissingConfiguration missingConfig)
        {
            bool value = false;

            missingConfig = MissingConfiguration.None;
            // The result is true unless the scope check below finds no scopes. An exception from
            // DomainSettings.Load also leaves it true with missingConfig None.
            value = true;
            try
            {
                DomainSettings domainSettings = DomainSettings.Load();
                // Only an empty scope collection marks the configuration as missing, and the
                // reported part is Scope.
                if (domainSettings.Scopes.Count == 0)
                {
                    value = false;
                    missingConfig = MissingConfiguration.Scope;
                    return value;
                }
            }
            catch { }

            return value;
        }

        /// <summary>
        /// Checks database is configured
        /// </summary>
        public bool DataBaseConfigured()
        {
            bool value = true;
            try
            {
                DBManagement dbMgmt = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(SSCommanVariables.DatabaseSettingsFileName));
                // A missing database name counts as unconfigured only when the edition is not
                // "FILE". The FILE edition needs no database name. Any exception while loading
                // leaves the result true.
                if (String.IsNullOrEmpty(dbMgmt.DatabaseName) && dbMgmt.Edition != "FILE")
                {
                    value = false;
                    return value;
                }
            }
            catch { }
            return value;
        }

        /// <summary>
        /// Gets the status of request
        /// </summary>
        public bool CheckRequestStatus(string scopeDn, string username, int tokenid, string language, out SSActions action, out SSStatus status, out string message)
        {
            bool value = false;
            message = string.Empty;
            action = SSActions.Null;
            status = SSStatus.Null;
            try
            {
                // The token must exist and belong to the same scope and user. Each failed check
                // returns false with the same localized message, so the caller cannot tell which
                // check failed.
                SydaVan.TokenManagement tokenMgmt = SydaVan.TokenManagement.GetTokenObjectByToken(tokenid);

                if (tokenMgmt == null)
                {
                    message = LanguageSettings.GetLanguageValue(SSCommanVariables.StsChangedtoConfiguredLang, language);
                    return false;
                }

                if (tokenMgmt.DomainName != scopeDn)
                {
                    message = LanguageSettings.GetLanguageValue(SSCommanVariables.StsChangedtoConfiguredLang, language);
                    return false;
                }
                if (tokenMgmt.UserName != username)
                {
                    message = LanguageSettings.GetLanguageValue(SSCommanVariables.StsChangedtoConfiguredLang, language);
                    return false;
                }
                // The out values receive the token's action, status and message only after all
                // three checks pass. Otherwise they keep their Null or empty defaults.
                action = tokenMgmt.Action;
                status = tokenMgmt.Status;
                message = tokenMgmt.Message;
                value = true;
            }
            catch { }
            return value;
        }

        /// <summary>
        /// Gets the Service version
        /// </summary>
        public string ServiceVersion()
        {
            try
            {
                // Any exception gives an empty string instead of a version.
                return ServiceHelperUtil.ServiceVersion().ToString();
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// Refreshes DBManagement instance
        /// </summary>
        public void RefreshDBManagement()
        {
            try
            {
                DBManagement dbMgmt = null;
                // If the settings file name is empty, dbMgmt stays null and the shared database
                // instance is set to null. If loading throws, the assignment is skipped and the
                // previous instance stays in place.
                string dbPath = SSCommanVariables.DatabaseSettingsFileName;
                if (!String.IsNullOrEmpty(dbPath))
                {
                    dbMgmt = DBManagement.GetInstanceFromXmlString(SSCommonMethods.LoadSettings(dbPath));
                }
                DbUtil.DatabaseInstance = dbMgmt;
            }
            catch { }
        }

        /// <summary>
        /// Gets all the computer objects
        /// </summary>
        public System.Data.DataTable GetAllComputers(string scopeDn, string scope)
        {
            try
            {
                ScopeManagement scopeMgmt = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);
                return ADCommonMethods.GetAllComputers(scopeMgmt, scope);
            }
            catch { }
            // On failure the caller gets an empty table that still carries the expected table
            // name.
            return new System.Data.DataTable(SSCommanVariables.TblName);
        }

        /// <summary>
        /// Ginainstallation or unistallation in go
        /// </summary>
        public bool GinaInstallation(string machineName, string clientUrl, string customTxt, string scopeDn, string installedBy, string installedFrom, bool isInstallation, out string message)
        {
            bool result = false;
            string path = string.Empty, targetFolderPath = string.Empty, srcPath = string.Empty, clientVersion = string.Empty, status = string.Empty;
            message = string.Empty;
            result = false;
            try
            {
                ScopeManagement scopeMgmt = ServiceHelperUtil.GetScopeMgmtInstance(scopeDn);

                // Resolves the Windows directory of the remote machine through the scope's
                // connection. The message set here is overwritten by the installation call below.
                path = SydaVan.ClientInstUtil.WindowsDirectory(machineName, scopeMgmt, out message);
                // Combines the Windows directory with the client folder, then replaces the drive
                // token with the share token so the folder can be addressed over the network.
                targetFolderPath = Path.Combine(path, SSCommanVariables.ClientTargetFolder).Replace(SSCommanVariables.DriveToken, SSCommanVariables.ShareToken);
                // Inserts the machine name and the share-form folder into the remote path format.
                // The same path is used for the installation and for reading the client version.
                srcPath = String.Format(SSCommanVariables.RemotePathFormat, machineName, targetFolderPath);

                // The check is case-sensitive and looks only at the prefix, so any URL not
                // starting with lowercase "https" gets the suffix appended, including "http" URLs.
                if (!clientUrl.StartsWith("https"))
                {
                    clientUrl = String.Concat(clientUrl, SSCommanVariables.ClientUrlSuffix);
                }

                // Passes the computed remote path and the install/uninstall flag through. Success
                // or failure decides the status text recorded below.
                result = SydaVan.ClientInstUtil.GinaInstallation(machineName, clientUrl, customTxt, scopeMgmt, srcPath, true, isInstallation, out message);

                if (result)
                {
                    status = SSStatus.Installed.ToString();
                }
                else
                {
                    status = SSStatus.Failed.ToString();
                }
                // The client version is read from the remote folder whether or not the
                // installation succeeded.
                clientVersion = SydaVan.ClientInstUtil.GetClientVersion(srcPath);

                // An audit record is saved for both outcomes, with the request type chosen from
                // isInstallation. If the version lookup or this save throws after a successful
                // install, the method still returns true, but no record may have been written.
                SydaVan.VerificationManagement.SaveGinaInstallDetail(machineName, installedFrom, installedBy, status, message, scopeDn, isInstallation ? SSCommanVariables.RequestInstall : SSCommanVariables.RequestUninstall, clientVersion, clientUrl, customTxt);
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Save the settings in the given path
        /// </summary>
        public bool SaveSettings(string settingString, string fileName)
        {
            try
            {
                // Exceptions from the helper become false, so a false result can mean either a
                // refused save or an error.
                return SSCommonMethods.SaveSettings(settingString, fileName);
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Loads the schema properties of user, contact and group objects
        /// </summary>
        public List<string> LoadSchemaAttributes(string scope, ObjectType type, out string message)
        {
            message = string.Empty;
            try
            {
                // The helper's message is returned as is. If it throws, the message stays empty
                // and the caller gets an empty list.
                return ADCommonMethods.LoadSchemaAttributes(scope, type, out message);
            }
            catch
            {
            }
            return new List<string>();
        }

        /// <summary>
        /// Gets object properties (when keyword is null) / all objects
        /// </summary>
        /// <param name="keyword">if null properties, if empty all objects</param>
        public DataTable GetADobjProperties(string scope, ObjectType objectType, string keyword, string scopeDn)
        {
            try
            {
                // The scope instance is resolved from scopeDn, while the AD search uses the
                // separate scope argument.
                return ADCommonMethods.GetADObjProperties(scope, objectType, keyword, ServiceHelperUtil.GetScopeMgmtInstance(scopeDn));
            }
            catch { }
            return new DataTable();
        }

        /// <summary>
        /// Gets Ad Properties(when keyword is null) / Objects (when keyword is not null)
        /// </summary>
        /// <param name="keyword"></param> if null get properties else objsects
        /// <param name="message"></param> - obj Count
        public DataTable GetADobjProperties(string scopeDN, ObjectType objectType, string keyword, string managedScope, string language, out string message)
        {
            DataTable table = new DataTable();
            message = string.Empty;
            try
            {
                table = ADCommonMethods.GetADObjProperties(scopeDN, objectType, keyword, ServiceHelperUtil.GetScopeMgmtInstance(managedScope));
                // The message joins the localized label with the row count, or with the localized
                // no-result text when there are no rows. For example, 3 rows give the label
                // followed by "3". If anything throws, the table may be the initial empty one.
                message = LanguageSettings.GetLanguageValue(SSCommanVariables.NoObjFound, language) + (table.Rows.Count > 0 ? table.Rows.Count.ToString() : LanguageSettings.GetLanguageValue(SSCommanVariables.NoResultFound, language));
            }
            catch { }
            return table;
        }

        /// <summary>
        /// Gets the Object from the distinguish name
        /// </summary>
        public List<string> GetOUAndContainerObjPropertiesFromDN(string distinguishedName, string scopeDn)
        {
            try
            {
                // Any exception, including one from resolving the scope instance, gives an empty
                // list.
                return ObjectPickerUtil.GetOUAndContainerObjPropertiesFromDN(distinguishedName, ServiceHelperUtil.GetScopeMgmtInstance(scopeDn));
            }
            catch
            {
            }
            return new List<string>();
        }

        /// <summary>
        /// Gets the connected Domain Controller
        /// </summary>
        /// <param name="message"></param> -if the Domain controller is not the latest one
        public string GetConnectedDC(string scopeDn, out string message)
        {
            message = string.Empty;
            try
            {
                // The helper sets the message about which controller was used. On an exception the
                // message stays empty.
                return ADCommonMethods.GetConnectedDC(ServiceHelperUtil.GetScopeMgmtInstance(scopeDn), out message);
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// Gets the Scope management instance as XML string
        /// </summary>
        public string GetScopeManagement(string scopeDn)
        {
            try
            {
                // Serializes the resolved scope instance to XML. A failure in either resolving or
                // serializing gives an empty string.
                return XmlUtil.Serialize(ServiceHelperUtil.GetScopeMgmtInstance(scopeDn));
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// Gets the Settings for the given notification file name
        /// </summary>
        /// <param name="isNotify"></param> True - NotifyActions.xml, false -  MacroMgmt.xml
        public string LoadMacroSettings(bool isNotify, string domain)
        {
            try
            {
                // The isNotify flag chooses between the two macro setting files for the given
                // domain.
                return MacroSettings.LoadMacros(isNotify, domain);
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// Saves macro or notification XML for a domain through MacroSettings. When the call
        /// throws, it returns false with an empty message.
        /// </summary>
        public bool SaveMacroSettings(bool isNotify, string domain, string xmlString, out string message)
        {
            message = string.Empty;
            try
            {
                return MacroSettings.Save(isNotify, domain, xmlString, out message);
            }
            catch { }
            return false;
        }
        #endregion

        /// <summary>
        /// Used to copy settings to all other domains
        /// </summary>
        /// <param name="result"></param> success or failed
        public void CopySettingsToAllDomains(string scopeDn, string fileName, out string result)
        {
            string status = string.Empty;
            result = string.Empty;
            try
            {
                // Both names must be a single file or folder name. If either check fails, the
                // method returns with an empty result and copies nothing.
                if (!IsSinglePathSegment(scopeDn) || !IsSinglePathSegment(fileName))
                    return;
                // Visits every configured scope and copies the source scope's file into each of
                // the others, overwriting any existing copy.
                foreach (ScopeManagement scopeMgmt in DomainSettings.ConfiguredScopes.Values)
                {
                    try
                    {
                        // The source scope itself is skipped but still gets a result line,
                        // carrying whatever status the previous iteration left (empty if it comes
                        // first).
                        if (scopeMgmt.Scope != scopeDn)
                        {
                            // Status is set before the copy, so a copy that throws replaces it
                            // with the exception text.
                            status = SSCommanVariables.Success;
                            File.Copy(Path.Combine(SSCommanVariables.GetDomainConfigFolder(scopeDn), fileName), Path.Combine(SSCommanVariables.GetDomainConfigFolder(scopeMgmt.Scope), fileName), true);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The per-scope catch records the error and lets the loop continue with
                        // the remaining scopes.
                        status = SSCommanVariables.ExceptionOccured + ex.Message;
                    }
                    // Adds one formatted line per configured scope, each ending in a newline.
                    result += String.Format(SSCommanVariables.SettingsCopy, scopeMgmt.Scope, status) + Environment.NewLine;
                }
            }
            catch { }
        }

        /// <summary>
        /// Used to copy macro settings to all other domains
        /// </summary>
        /// <param name="isNotify"></param> True - NotifyActions.xml, false -  MacroMgmt.xml
        /// <param name="result"></param> success or failed
        public void CopyMacroSettingsToAllDomains(bool isNotify, string scope, out string result)
        {
            string status = string.Empty;
            result = string.Empty;
            try
            {
                // Only the scope name is validated here, because the file name comes from fixed
                // settings file names.
                if (!IsSinglePathSegment(scope))
                    return;
                // True selects the macro actions file and false selects the macro management file.
                string file = isNotify ? SSCommanVariables.MacroActionsFileName : SSCommanVariables.MacroMgmtFileName;
                foreach (ScopeManagement scopeMgmt in DomainSettings.ConfiguredScopes.Values)
                {
                    try
                    {
                        if (scopeMgmt.Scope != scope)
                        {
                            status = SSCommanVariables.Success;
                            // Overwrites the file in each other scope's config folder. A failure
                            // is caught per scope below, so one bad target does not stop the rest.
                            File.Copy(Path.Combine(SSCommanVariables.GetDomainConfigFolder(scope), file), Path.Combine(SSCommanVariables.GetDomainConfigFolder(scopeMgmt.Scope), file), true);
                        }
                    }
                    catch (Exception ex)
                    {
                        status = SSCommanVariables.ExceptionOccured + ex.Message;
                    }
                    // Same as the settings copy, each configured scope adds one line to the
                    // report.
                    result += String.Format(SSCommanVariables.SettingsCopy, scopeMgmt.Scope, status) + Environment.NewLine;
                }
            }
            catch { }
        }

        /// <summary>
        /// Do copy default settings to current domain folder
        /// </summary>
        public void DoCopyDefaultSettingsToDomainFolder(string scopeDn, out string message)
        {
            try
            {
                // Unlike most methods here, an exception is reported to the caller through its
                // message instead of being swallowed.
                ServiceHelperUtil.DoCopyDefaultSettingsToDomainFolder(scopeDn, out message);
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
        }
        /// <summary>
        /// Deletes Scope
        /// </summary>
        public void DeleteScope(string domain)
        {
            try
            {
                // An invalid name returns quietly without deleting anything.
                if (!IsSinglePathSegment(domain))
                    return;
                // Deletes the scope's whole config folder and everything in it, and does nothing
                // if the folder does not exist.
                if (Directory.Exists(SSCommanVariables.GetDomainConfigFolder(domain)))
                    Directory.Delete(SSCommanVariables.GetDomainConfigFolder(domain), true);
            }
            catch { }
        }
        /// <summary>
        /// Geta Dictionary of Object from objectgish list
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GetobjectClassAndDNFormObjectGuid(System.Collections.Generic.List<string> objGuidlist, string domain)
        {
            try
            {
                // Any exception gives an empty dictionary, which looks the same as finding no
                // matching objects.
                return ADCommonMethods.GetobjectClassAndDNFromObjectGuid(objGuidlist, domain);
            }
            catch { }
            return new System.Collections.Generic.Dictionary<string, string>();
        }

        /// <summary>
        /// True when the name is a single folder or file name without any directory parts
        /// </summary>
        private static bool IsSinglePathSegment(string name)
        {
            // Rejects null, empty, "." and "..", and any name that Path.GetFileName changes. For
            // example, "cfg.xml" passes, while "a\b" gives "b" and fails. The explicit ".." check
            // is needed because GetFileName("..") returns ".." unchanged.
            return !String.IsNullOrEmpty(name) && name != "." && name != ".." && Path.GetFileName(name) == name;
        }
    }
}
