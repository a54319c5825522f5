/*
 * Holds a list of license records and converts it to and from XML. Writing emits a Msg.LICENSES
 * root with one child per license that carries only its key. Reading parses each child, decrypts
 * that key with PasswordUtils and reads the decrypted text as an element whose attributes give
 * scope, count, dates and status, while LicKey keeps the undecrypted text.
 * ConvertClassObjToLicKeyXml builds that attribute form. Parse failures are caught and printed to
 * the console, so callers get empty or partly filled objects rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace SelfServiceComman
{
    [Serializable]
    public class Licenses
    {
        /// <summary>
        /// Filled by GetLicensesFromXml; if it is null, GetXmlFromInstance returns null.
        /// </summary>
        public List<LicenseInfo> RegdLicenses;

        public Licenses()
        {
            RegdLicenses = new List<LicenseInfo>();
        }

        /// <summary>
        /// Compares the name without namespace and ignoring case; a null element throws inside the
        /// try and so yields false.
        /// </summary>
        public static bool IsValidXml(XElement xElt)
        {
            bool bValid = false;
            try
            {
                if (string.Equals(xElt.Name.LocalName, Msg.LICENSES, StringComparison.InvariantCultureIgnoreCase))
                    bValid = true;
            }
            catch { }

            return bValid;
        }

        public static Licenses GetLicensesFromXml(XElement xElt)
        {
            Licenses rtnLicenses = null;

            // A wrong root name gives null, not an empty instance.
            if (IsValidXml(xElt))
            {
                rtnLicenses = new Licenses();

                foreach (var licResult in xElt.Elements())
                {
                    // Each child is turned back into a string and reparsed, so every child adds an
                    // entry, even one that fails to convert and stays empty.
                    rtnLicenses.RegdLicenses.Add(LicenseInfo.ConvertLicKeyStrToClass(licResult.ToString()));
                }
            }
            return rtnLicenses;
        }
     
        public XElement GetXmlFromInstance()
        {
            XElement xElt = null;

            if (RegdLicenses != null)
            {
                xElt = new XElement(Msg.LICENSES);
                foreach (LicenseInfo licInfo in RegdLicenses)
                {
                    // Only the key is written; the other fields are recovered on read by
                    // decrypting it.
                    xElt.Add(licInfo.ConvertLicStrToXml());
                }
            }
            return xElt;
        }
    }

    [Serializable]
    public class LicenseInfo
    {
        public static readonly string attrScopeDn;
        public static readonly string attrNoOfLics;
        public static readonly string attrValidFrom;
        public static readonly string attrValidTo;
        public static readonly string attrLicKey;
        public static readonly string attrLic;
        public static readonly string attrstatus;

       

        public string ScopeDn;

        public int NoOfLics;

        public DateTime ValidFrom;

        public DateTime ValidUntil;

        public string LicKey;
        public string LicStatus;

        public LicenseInfo()
        {
            ScopeDn = string.Empty;
            LicKey = string.Empty;
            this.LicStatus = string.Empty;
        }

        public XElement ConvertClassObjToLicKeyXml()
        {
            XElement xLicInfo = null;
            try
            {
                xLicInfo = new XElement(attrLic);
                xLicInfo.Add(new XAttribute(attrScopeDn, ScopeDn));
                xLicInfo.Add(new XAttribute(attrNoOfLics, NoOfLics.ToString()));
                // Invariant culture matches the parsing in ConvertXmlToClass, so dates read back
                // the same on any machine locale.
                xLicInfo.Add(new XAttribute(attrValidFrom, ValidFrom.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                xLicInfo.Add(new XAttribute(attrValidTo, ValidUntil.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                xLicInfo.Add(new XAttribute(attrLicKey, LicKey));
                // Msg.STATUS is the name the static constructor gives attrstatus, so
                // ConvertXmlToClass finds this attribute.
                xLicInfo.Add(new XAttribute(Msg.STATUS, this.LicStatus));
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return xLicInfo;
        }

        public XElement ConvertLicStrToXml()
        {
            XElement xLicInfo = null;
            xLicInfo = new XElement(attrLic);
            xLicInfo.Add(new XElement(LicenseInfo.attrLicKey, LicKey));

            return xLicInfo;
        }

        public static LicenseInfo ConvertXmlToClass(string xmlStr)
        {
            LicenseInfo rtnLicInfo = new LicenseInfo();
            try
            {
                XElement xVal = XElement.Parse(xmlStr);
                // Only key and status fall back to empty strings; a missing date or count
                // attribute makes Parse throw.
                rtnLicInfo.LicKey = (string)(xVal.Attribute(attrLicKey) ?? new XAttribute(LicenseInfo.attrLicKey, ""));
                rtnLicInfo.ValidFrom = DateTime.Parse((string )xVal.Attribute(LicenseInfo.attrValidFrom),System.Globalization.CultureInfo.InvariantCulture);
                rtnLicInfo.ScopeDn = (string)xVal.Attribute(LicenseInfo.attrScopeDn);
                rtnLicInfo.LicStatus = (string)(xVal.Attribute(LicenseInfo.attrstatus) ?? new XAttribute(LicenseInfo.attrstatus, ""));
                rtnLicInfo.NoOfLics = int.Parse((string)xVal.Attribute(LicenseInfo.attrNoOfLics));
                rtnLicInfo.ValidUntil = DateTime.Parse((string)xVal.Attribute(LicenseInfo.attrValidTo),System.Globalization.CultureInfo.InvariantCulture);
            }
            catch(Exception ex)
            {
                // Fields are set in order, so those after a failure keep their defaults: a missing
                // valid-from leaves ScopeDn empty, NoOfLics 0 and both dates at DateTime.MinValue.
                Console.WriteLine(ex.Message);
            }


            return rtnLicInfo;
        }

        public static LicenseInfo ConvertLicKeyStrToClass(string xmlStr)
        {
            LicenseInfo retLicInfo = new LicenseInfo();
            try
            {
                XElement xVal = XElement.Parse(xmlStr);
                if (xVal.Element(LicenseInfo.attrLicKey) != null)
                {
                    // The key element's text must decrypt to the attribute form built by
                    // ConvertClassObjToLicKeyXml.
                    retLicInfo = ConvertXmlToClass(GeneralLib.PasswordUtil.PasswordUtils.GetDecryptedPasswordString((string)xVal.Element(LicenseInfo.attrLicKey).Value));
                }
                // Replaces the key read from the decrypted text with the undecrypted text, so
                // GetXmlFromInstance writes it back unchanged; without a key element this line
                // throws and the new empty instance is returned.
                retLicInfo.LicKey = (string)xVal.Element(LicenseInfo.attrLicKey).Value;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return retLicInfo;
        }
        /// <summary>
        /// Runs before any member of the class is used, so the names are set before any conversion.
        /// </summary>
        static LicenseInfo()
        {
            attrScopeDn = Msg.SCOPEDN;
            attrNoOfLics = Msg.NO_OF_LICENSES;
            attrValidFrom = Msg.VALID_FROM;
            attrValidTo = Msg.VALID_TO;
            attrLicKey = Msg.KEY;
            attrLic = Msg.LIC;
            attrstatus = Msg.STATUS;
        }
    }
}
