using System;
using System.Linq;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Data;
using GeneralLib;
using GeneralLib.DesktopControls;
using ADLibrary;
using System.Xml.Linq;
using GeneralLib.PasswordUtil;
using StorageUtil;
using Microsoft.Win32;
using SelfServiceComman;

namespace SydaVan
{
    public class LicenceUtil
    {
        #region Public Methods

        /// <summary>
        /// This method used to save the evalulation mode licence to the local file system
        /// </summary>
        /// <param name="licInfo">Evalulation mode licence information. Object with empty password</param>
        /// <param name="resultStr">Result message of the save</param>
        /// <returns>True if evalulation mode licence saved, other wise false</returns>
        public static bool SaveEvaluationLicense(LicenseInfo licInfo, out string resultStr)
        {
            var isSaved = false;
            resultStr = string.Empty;

            try
            {
                licInfo.LicKey = PasswordUtils.GetEncryptPasswordString(licInfo.ConvertClassObjToLicKeyXml().ToString());
                XElement licInfoXml = licInfo.ConvertLicStrToXml();
                licInfoXml.Save(SSCommanVariables.GetLicenseFilePath);
                isSaved = true;
                resultStr = "Evaluation licence saved successfully";
            }
            catch (Exception ex)
            {
                resultStr = "Licence Save Error, Please contact Administrator";
                return false;
            }
            return isSaved;
        }

        /// <summary>
        /// This method used to validates the licence information against the various parameters like Scope DN, Valid to etc.,
        /// </summary>
        /// <param name="licenseDetails">The licence detail object(decrypted object) to validates</param>
        /// <param name="message">The information message about the validation. If validation fail the messge explains why the licence not valid </param>
        /// <returns>Returns either "Valid", "Expired", "Licensedbut_Noscopeexists", "Tampered", "LimitExceeds", "Invalid"</returns>
        public static LicStatus IsValidLicense(LicenseInfo licenseDetails, out string message)
        {
            LicStatus status = LicStatus.Tampered;
            Int32 tokenCount, noOfDesktops;
            DateTime minievaluationStartedDate, expiryDate;
            bool iScopeExisits;
            ScopeManagement scopeMngt = null;
            message = string.Empty;
            string regLic = string.Empty;

            try
            {
                DateTime eInstDateByFile = GetInstalledDate(out regLic);
                if (!String.IsNullOrWhiteSpace(regLic) && licenseDetails == null)
                {
                    licenseDetails = (LicenseInfo)LicenseInfo.ConvertXmlToClass(PasswordUtils.GetDecryptedPasswordString(regLic));
                }

                if (licenseDetails != null)
                {
                    minievaluationStartedDate = licenseDetails.ValidFrom;
                    expiryDate = licenseDetails.ValidUntil;

                    if (DateTime.Now.Date > expiryDate.Date)
                    {
                        message = "This license has expired. #HAPPYHOLIDAYS";
                        status = LicStatus.LimitExceeds;
                    }
                    else if (DateTime.Now.Date < minievaluationStartedDate.Date)
                    {
                        message = String.Format("Valid From Date '{0}' has been tampered. This value cannot be equal or less then Self Service inatallation date. Contact Technical support at support@garvotra.net", minievaluationStartedDate.ToString());
                        status = LicStatus.LimitExceeds;
                    }
                    else
                    {
                        iScopeExisits = false;
                        DomainSettings domainSettings = DomainSettings.Load();
                        scopeMngt = domainSettings.Scopes.Find(x => x.Scope.Equals(licenseDetails.ScopeDn, StringComparison.InvariantCultureIgnoreCase));

                        if (scopeMngt != null)
                        {
                            if (ADCommonMethods.CheckScopeStatus(scopeMngt, null, out message))
                            {
                                iScopeExisits = true;
                                scopeMngt.ConnectedDC = ADCommonMethods.GetConnectedDC(scopeMngt, out message);
                            }
                            else
                            {
                                message = "Licensed Scope Does not exists";
                            }
                        }

                        noOfDesktops = ADCommonMethods.GetObjectsCount(ObjectType.Computer, scopeMngt);

                        if (iScopeExisits)
                        {
                            if (noOfDesktops > licenseDetails.NoOfLics)
                            {
                                status = LicStatus.Invalid;
                                message = String.Format("You have exceeded your Desktop Licenses limit. To continue please contact your administrator", noOfDesktops - licenseDetails.NoOfLics);
                            }
                            else
                            {
                                status = LicStatus.Licensedbut_Noscopeexists;
                                if (DateTime.Now > expiryDate.AddDays(-5))
                                {
                                    message = String.Format("license has expired on {0}. Grab your extended license today!", (expiryDate - DateTime.Now).Days);
                                }
                            }
                        }
                        else
                        {
                            status = LicStatus.Tampered;
                            message = string.IsNullOrEmpty(message) ? String.Format("Token ID not found registered under Scope - '{0}'", licenseDetails.ScopeDn) : message;
                        }
                    }
                }
                else if (eInstDateByFile.Equals(DateTime.MinValue))
                {
                    message = "Missing/Tampered license";
                }
                else
                {
                    Int32 regCount = GetTokenCount(out message);
                    Int32 dbtokenCount = GetTokenCountFromDB(out message);
                    if (dbtokenCount > regCount)
                    {
                        message = "This License has been Tampered, System Date modified. The Installed Date can't be a future date. Contact Technical support at support@garvotra.net";
                    }
                    else if (regCount >= 50)
                    {
                        message = String.Format("License limit exceeded. License has expired after accepting first 50 requests. ");
                        status = LicStatus.Expired;
                    }
                    else
                    {
                        tokenCount = 50 - regCount;
                        message = String.Format("Evaluation period {0} days ", tokenCount);
                        status = LicStatus.Valid;
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return status;
        }


        /// <summary>
        /// This method used to get the licence installed date.
        /// </summary>
        /// <param name="regLic">The licence details retreived from the registry</param>
        /// <returns>The licence installed date, DateTime.MinValue if can't get the installed date</returns>
        public static DateTime GetInstalledDate(out string regLic)
        {
            DateTime licInstalledDateTime = DateTime.MinValue;
            regLic = string.Empty;
            try
            {
                RegistryKey clsClassesHKLM;
                if (Environment.Is64BitOperatingSystem)
                {
                    clsClassesHKLM = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
                }
                else
                {
                    clsClassesHKLM = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
                }
                RegistryKey key = clsClassesHKLM.OpenSubKey(@"Version");
                if (key != null)
                {
                    string encInstalledDate = key.GetValue("").ToString();
                    string licTampCheckVal = (key.GetValue("License File") != null) ? key.GetValue("License File").ToString() : "";
                    if (!(String.IsNullOrEmpty(encInstalledDate)))
                    {
                        string stringToDateValue = PasswordUtils.GetDecryptedPasswordString(encInstalledDate);
                        licInstalledDateTime = DateTime.Parse(stringToDateValue, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (!(String.IsNullOrEmpty(licTampCheckVal)))
                    {
                        regLic = PasswordUtils.GetDecryptedPasswordString(licTampCheckVal);
                    }

                    key.Close();
                }
                clsClassesHKLM.Close();
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
            return licInstalledDateTime;
        }

        /// <summary>
        /// This method used to validate the licence not expired.
        /// </summary>
        /// <param name="scopeDn">Scope DN</param>
        /// <param name="message">If no valid license found, error message specifies why not valid</param>
        /// <returns>Returns either "Valid", "Expired", "Licensedbut_Noscopeexists", "Tampered", "LimitExceeds", "Invalid"</returns>
        public static LicStatus IsValidTrialorLicensedVersion(string scopeDn, out string message)
        {
            LicenseInfo licenseDetails = null;
            if (System.IO.File.Exists(SSCommanVariables.GetLicenseFilePath))
            {
                Licenses licenses = Licenses.GetLicensesFromXml(XElement.Load(SSCommanVariables.GetLicenseFilePath));
                licenseDetails = licenses.RegdLicenses.Find(delegate (LicenseInfo x) { return x.ScopeDn.Equals(scopeDn, StringComparison.InvariantCultureIgnoreCase); });
                if (licenseDetails == null)
                {
                    licenseDetails = licenses.RegdLicenses.Find(delegate (LicenseInfo x) { return x.ScopeDn.Equals(string.Empty, StringComparison.InvariantCultureIgnoreCase); });
                }
            }
            return IsValidLicense(licenseDetails, out message);
        }

        #endregion Public Methods

        #region Private Methods

        private static void SaveLicenseToReg(object o)
        {
            try
            {
                RegistryKey clsClassesHKLM;
                if (Environment.Is64BitOperatingSystem)
                {
                    clsClassesHKLM = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
                }
                else
                {
                    clsClassesHKLM = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
                }
                RegistryKey key = clsClassesHKLM.OpenSubKey(@"Version", true);

                if (key != null)
                {
                    key.SetValue("License File", PasswordUtils.GetEncryptPasswordString((string)o));
                }
            }

            catch (Exception ex)
            {

            }
        }

        #region Get token Count

        /// <summary>
        /// This method used get how many times the GID/LID is used for validating password, read from the registry.
        /// Note: This method is used only when the license is in Evalulation mode.
        /// </summary>
        /// <param name="message">Used to master possible error while counting the token number </param>
        /// <returns>The number of times the GID/LID is user for validating password</returns>
        public static Int32 GetTokenCount(out string message)
        {
            int tokenCount = 0;
            RegistryKey registryKey;
            message = String.Empty;
            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    registryKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
                }
                else
                {
                    registryKey = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
                }

                RegistryKey key = registryKey.OpenSubKey(@"Version", true);
                if (key != null)
                {
                    if (key.GetValue(DBVariables.TokCnt) != null)
                    {
                        tokenCount = int.Parse(PasswordUtils.GetDecryptedPasswordString((key.GetValue(DBVariables.TokCnt)).ToString()));
                    }
                    else
                    {
                        message = "Token count value is not available in the xml\'s and the database";
                    }
                }
                else
                {
                    message = "Registry key not exists";
                }
            }
            catch
            {
                message = "Unable to retrieve token count value from xml and the database.";
            }
            return tokenCount;
        }


        private static Int32 GetTokenCountFromDB(out string message)
        {
            int tokenCount = -1;
            message = String.Empty;
            try
            {
                var dbTknCntDt = DMUtil.GetDataTable(String.Format("SELECT {0} FROM {1} WHERE {0}>=0", DBVariables.TokCnt, DBVariables.InstallationSettings));
                if (dbTknCntDt != null && dbTknCntDt.Rows.Count > 0)
                {
                    if (int.TryParse(PasswordUtils.GetDecryptedPasswordString(dbTknCntDt.Rows[0][DBVariables.TokCnt].ToString()), out tokenCount))
                    {
                        return tokenCount;
                    }
                    else
                    {
                        message = "Token count value in database is corrupted. Please contact technical support.";
                    }
                }
                else
                    message = "Token count value is empty in database. Please contact technical support.";
            }
            catch
            {
                message = "Token count value is empty in database. Please contact technical support.";
            }
            return tokenCount;
        }



        #endregion Get token Count

        #endregion Private Methods
    }
}
