/*
 * Applies a set of attribute changes to one Active Directory object through
 * System.DirectoryServices, then builds a status message. The string overload resolves the
 * domain's configured scope, if any, into a bound DirectoryEntry and hands it to the entry
 * overload. That overload loops over the attribute map and calls UpdateAttribute for each pair,
 * which writes the value according to per-attribute rules. A final CommitChanges follows. The
 * update mode decides whether each attribute is committed as it is written or only once at the
 * end, in which case a failed commit deletes the object.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Runtime.CompilerServices;
using GeneralLib;
using ADUtil = GeneralLib.ADUtil;
using SelfServiceComman;
using System.IO;

namespace ADLibrary
{
    public class ADObjectCreationUtil
    {
        /// <summary>
        /// Builds the LDAP path and the entry, then delegates the whole update to the
        /// DirectoryEntry overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UpdateObject(string objectDn, Dictionary<string, object> objData, ADUtil.AttributeUpdationMode updateMode, string domain, out bool success, AuditType audittype, string language, out string message)
        {
            // Scopes are keyed by lower-cased domain name; when none matches, scopeMgmt stays null
            // and the entry binds with the current process credentials.
            ScopeManagement scopeMgmt = null;
            if (DomainSettings.ConfiguredScopes.ContainsKey(domain.ToLower())) scopeMgmt = DomainSettings.ConfiguredScopes[domain.ToLower()];

            message = string.Empty;
            const string strRootLdap = "LDAP://{0}/{1}";
            const string strDefaultDLdap = "LDAP://{0}";
            // The chosen controller is written back into the scope because UpdateAttribute reads
            // scopeMgmt.ConnectedDC when it builds paths to group entries.
            string strConnectedDC = scopeMgmt == null ? string.Empty : ADCommonMethods.GetConnectedDC(scopeMgmt, out message);
            if (scopeMgmt != null) scopeMgmt.ConnectedDC = strConnectedDC;
            string strLdapPath = String.IsNullOrEmpty(strConnectedDC) ? String.Format(strDefaultDLdap, objectDn) : String.Format(strRootLdap, strConnectedDC, objectDn);

            DirectoryEntry objEntry = scopeMgmt == null ? new DirectoryEntry(strLdapPath) : new DirectoryEntry(strLdapPath, scopeMgmt.Username, scopeMgmt.Password);
            return UpdateObject(objEntry, objData, updateMode, scopeMgmt, audittype, out success, language, out message);
        }

        /// <summary>
        /// Success starts true only when there is at least one attribute and is ANDed with each
        /// attribute's outcome. Per-attribute messages are joined with newlines.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UpdateObject(DirectoryEntry objEntry, Dictionary<string, object> objData, ADUtil.AttributeUpdationMode updateMode, ScopeManagement scopeMgmt, AuditType audittype, out bool success, string language,out string message)
        {
            message = String.Empty;
            // An empty map yields success false, but the commit and the default success message
            // below still run.
            success = objData.Count > 0;
            foreach (KeyValuePair<string, object> node in objData)
            {
                String strTempMessage = string.Empty;
                // In IgnoreAttrbMissing mode each call commits its own attribute; in other modes
                // changes stay cached on objEntry until the commit below.
                UpdateAttribute(objEntry, node.Key, node.Value, updateMode, scopeMgmt, audittype, out bool updated, language, out strTempMessage);
                success &= updated;
                if (!string.IsNullOrWhiteSpace(strTempMessage)) message += strTempMessage + Environment.NewLine;
            }

            try
            {
                // This commit writes any changes still cached on the entry, which in modes other
                // than IgnoreAttrbMissing is every attribute at once.
                objEntry.CommitChanges();
            }
            catch (Exception exception)
            {
                success = false;
                message += exception.Message;
                // In AbortIfAttrbMissing mode a failed commit removes the object and its subtree,
                // and the message becomes just the exception text.
                if (updateMode == ADUtil.AttributeUpdationMode.AbortIfAttrbMissing)
                {
                    objEntry.DeleteTree();
                    message = String.Format("{0}{1}", Environment.NewLine, exception.Message);
                }
            }
            // Only per-attribute error or success texts fill message, so it is empty here when no
            // attribute committed on its own and nothing failed. In that case a localized text is
            // used for object creation, otherwise the generic resource text.
            if (String.IsNullOrWhiteSpace(message))
            {
                if (audittype == AuditType.CreateObject)
                {
                    if (!String.IsNullOrEmpty(language))
                    {
                        message = LanguageSettings.GetLanguageValue(RKeys.LANGUAGEKEY_AD_STATUS_ATTRBUPDATE_SUCCESS, language);
                    }
                }
                if (String.IsNullOrWhiteSpace(message)) message = AdsResources.ADObjectCreationUtil_UpdateObjects_Updation_Success;
            }
            return message;
        }

        /// <summary>
        /// Writes one attribute into objEntry's property cache by a lower-cased name switch. The
        /// result flag marks cases whose change lives on objEntry; in IgnoreAttrbMissing mode those
        /// are committed immediately with a success message. Any exception becomes a formatted
        /// failure message and a false return.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool UpdateAttribute(DirectoryEntry objEntry, string attributeName,
                                    Object attributeValue, ADUtil.AttributeUpdationMode updationMode, ScopeManagement scopeMgmt, AuditType audittype, out bool success, string language, out String message)
        {
            bool result = false;
            bool status = true;
            byte[] buf = null;
            message = string.Empty;
            success = false;
            try
            {
                const string strRootLdap = "LDAP://{0}/{1}";
                const string strDefaultDLdap = "LDAP://{0}";
                string strAuditMsg=string.Empty;
                // Matching is on the lower-cased name, so callers may pass any casing of the
                // attribute name.
                switch (attributeName.ToLower())
                {
                    case "member":
                        // The value is a semicolon list such as "+CN=G1,DC=x;-CN=G2,DC=x", which
                        // adds this object to G1 and removes it from G2. Entries without "+" take
                        // the removal branch.
                        string[] strMembers = attributeValue.ToString().Split(';');
                        foreach (string strMember in strMembers)
                        {
                            string strAddDel = string.Empty;
                            DirectoryEntry mem = null;
                            try
                            {
                                if (strMember.Trim().StartsWith("+"))
                                {
                                    strAddDel = strMember.Trim().TrimStart('+');
                                    if (scopeMgmt != null) mem = new DirectoryEntry(String.Format(strRootLdap, scopeMgmt.ConnectedDC, strAddDel), scopeMgmt.Username, scopeMgmt.Password);
                                    else mem = new DirectoryEntry((String.Format(strDefaultDLdap, strAddDel)));
                                    // The change is made on the group's own member attribute using
                                    // this object's distinguishedName, so objEntry must already
                                    // exist in the directory.
                                    mem.Properties["member"].Add(objEntry.Properties["distinguishedName"][0].ToString());
                                }
                                else
                                {
                                    strAddDel = strMember.Trim().TrimStart('-');
                                    if (scopeMgmt != null) mem = new DirectoryEntry(String.Format(strRootLdap, scopeMgmt.ConnectedDC, strAddDel), scopeMgmt.Username, scopeMgmt.Password);
                                    else mem = new DirectoryEntry((String.Format(strDefaultDLdap, strAddDel)));
                                    mem.Properties["member"].Remove(objEntry.Properties["distinguishedName"][0].ToString());
                                }
                                // Each group is committed on its own and its error is appended to
                                // message, so one failing group does not stop the rest. result
                                // stays false for this case, so the per-attribute commit below is
                                // skipped.
                                mem.CommitChanges();
                            }
                            catch (Exception ex)
                            {
                                message += ex.Message;
                            }
                        }
                        break;
                    // These names are accepted without writing anything to the entry.
                    case "admincount":
		    case "userAccountControl":
		    case "samaccounttype":
                        result = true;
                        break;
                    case "logonhours":
                        result = true;
                        break;
                    case "useraccountcontrol":
                        result = true;
                        int enableVal;
                        if (attributeValue == null || (attributeValue != null && String.IsNullOrWhiteSpace(attributeValue.ToString())))
                        {
                            objEntry.Properties[attributeName].Value = null;
                            break;
                        }
                        // A value that is not an integer falls back to 2: "512" stores 512, while
                        // "abc" stores 2. A blank value clears the attribute instead.
                        enableVal = int.TryParse(attributeValue.ToString(), out enableVal) ? enableVal : 2;
                        if (objEntry.Properties.Contains(attributeName)) objEntry.Properties[attributeName].Value = enableVal;
                        else objEntry.Properties[attributeName].Add(enableVal);
                        break;
                    case "jpegphoto":
                    case "msexchpublicdelegatesbl":
                    case "thumbnailphoto":
                    case "thumbnaillogo":
                        result = true;
                        // A null or empty value leaves the attribute untouched, and the literal
                        // "deleteallvalues" clears it.
                        if (attributeValue == null || (attributeValue != null && String.IsNullOrEmpty(attributeValue.ToString()))) break;
                        if (attributeValue.ToString() == "deleteallvalues")
                        {
                            objEntry.Properties[attributeName].Value = null;
                            break;
                        }
                        // The value is read as a file path when such a file exists; otherwise it
                        // must be Base64 text, and invalid text throws into the outer catch.
                        if (File.Exists(attributeValue.ToString()))
                        {
                            using (FileStream fs = new FileStream(attributeValue.ToString(), FileMode.Open, FileAccess.Read))
                            {
                                int length = (int)fs.Length;
                                int nextBytes;
                                buf = new byte[length];
                                int alreadyReadBytes = 0;
                                // Read may return fewer bytes than asked for, so it loops until
                                // the whole file length is in buf.
                                while ((nextBytes = fs.Read(buf, alreadyReadBytes, length - alreadyReadBytes)) > 0)
                                {
                                    alreadyReadBytes += nextBytes;
                                }
                            }
                        }
                        else
                            buf = Convert.FromBase64String(attributeValue.ToString());
                        objEntry.Properties[attributeName].Value = buf;
                        break;
                    // These multi-valued attributes take a semicolon list such as
                    // "add:CN=A;delete:CN=B", which adds A and removes B. Each value's failure is
                    // appended to message and the remaining values are still processed.
                    case "memberof":
                    case "homeclaimtypelink":
                    case "mdmau":
                    case "primarygroup":
                    case "roleoccupant":
                    case "seealso":
                    case "managedby":
                    case "mdmck":
                        result = true;
                        String[] values = attributeValue.ToString().Split(';');

                        foreach (String value in values)
                        {
                            string strTemp = string.Empty;
                            try
                            {
                                if (value.Trim().StartsWith("add:"))
                                {
                                    strTemp = value.Trim().Replace("add:", string.Empty);
                                    objEntry.Properties[attributeName].Add(strTemp);
                                }
                                else
                                {
                                    // Any value without an "add:" prefix is removed, with a
                                    // "delete:" prefix stripped if present.
                                    strTemp = value.Trim().Replace("delete:", string.Empty);
                                    objEntry.Properties[attributeName].Remove(strTemp);
                                }
                            }
                            catch (Exception exp)
                            {
                                message += exp.Message;
                            }
                        }
                        break;
                    // A blank value clears the attribute; an existing attribute is replaced, and a
                    // missing one is added.
                    default:
                        result = true;
                        if (attributeValue == null || (attributeValue != null && String.IsNullOrWhiteSpace (attributeValue.ToString())))
                        {
                            objEntry.Properties[attributeName].Value = null;
                            break;
                        }
                        if (objEntry.Properties.Contains(attributeName))
                        {
                            objEntry.Properties[attributeName].Value = attributeValue;
                            break;
                        }
                        objEntry.Properties[attributeName].Add(attributeValue);
                        break;
                }
                // strAuditMsg is never assigned in this method, so the message always names
                // attributeName.
                if (result && updationMode == ADUtil.AttributeUpdationMode.IgnoreAttrbMissing)
                {
                    objEntry.CommitChanges();
                    success = true;
		    if (audittype == AuditType.CreateObject && !string.IsNullOrEmpty(language))
                    {
                        message = String.Format(LanguageSettings.GetLanguageValue(RKeys.LANGUAGEKEY_AD_STATUS_SUCCESS_ATTRB_UPDATE, language),
                            String.IsNullOrEmpty(strAuditMsg) ? attributeName : strAuditMsg, Environment.NewLine);
                    }else
                        message = String.Format(AdsResources.ADDirectMgmt_UpdateAttributeTemplate,
                            String.IsNullOrEmpty(strAuditMsg) ? attributeName : strAuditMsg, Environment.NewLine);
                }
            }
            catch (Exception exception)
            {
                // Failures are reported as a formatted message naming the attribute; the caller's
                // updated flag stays false.
                if (audittype == AuditType.CreateObject && !string.IsNullOrEmpty(language))
                {
                    message = string.Format(LanguageSettings.GetLanguageValue(RKeys.LANGUAGEKEY_AD_STATUS_FAILURE_ATTRB_UPDATE, language), attributeName, exception.Message, Environment.NewLine);
                }
                else
                    message = string.Format(AdsResources.ADDirectMgmt_UpdateAttributeError, attributeName, exception.Message, Environment.NewLine);
                status = false;
            }
            return status;
        }
    }
}
