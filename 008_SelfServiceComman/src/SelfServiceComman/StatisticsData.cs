using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Data;
using GeneralLib;
using System.Runtime.CompilerServices;

namespace SelfServiceComman
{
    public class StatisticsData
    {
        public string Name = string.Empty;
        public string Title = string.Empty;
        public string UpdatedTime = string.Empty;
        public Dictionary<string, int> Values = new Dictionary<string, int>();
        /// <summary>
        /// Get the String Contains Data From list Statistics In Xml Format
        /// </summary>
        /// <param name="listStatistics"> List Of Statistics</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetXmlString(List<StatisticsData> listStatistics)
        {
            XElement xelement = new XElement("ListStatistics");

            if (listStatistics.Count > 0)
            {
                xelement.Add(new XAttribute("UpdatedTime", listStatistics[0].UpdatedTime));
            }

            foreach (var statistics in listStatistics)
            {
                XElement statisticsElement = new XElement("Statistics");
                statisticsElement.Add(new XAttribute("Title", statistics.Title));
                statisticsElement.Add(new XAttribute("Name", statistics.Name));
                foreach (var value in statistics.Values)
                {
                    XElement valueElement = new XElement("Value");
                    valueElement.Add(new XAttribute("Name", value.Key));
                    valueElement.Add(new XAttribute("Count", value.Value));
                    statisticsElement.Add(valueElement);
                }

                xelement.Add(statisticsElement);
            }
            return xelement.ToString();
        }

        /// <summary>
        /// Parse String From Database To List Of Statisticss
        /// </summary>
        /// <param name="xmlString">String Contains List Of Statisticss In Xml Format</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<StatisticsData> GetListStatistics(string xmlString)
        {
            List<StatisticsData> listStatistics = new List<StatisticsData>();
            XElement xelementParent = XElement.Parse(xmlString);
            foreach (var xelement in xelementParent.Elements("Statistics"))
            {
                StatisticsData statistics = new StatisticsData();
                statistics.Name = (xelement.Attribute("Name") ?? new XAttribute("Name", string.Empty)).Value;
                statistics.UpdatedTime = (xelementParent.Attribute("UpdatedTime") ?? new XAttribute("UpdatedTime", DateTime.Now.ToString())).Value;
                statistics.Title = (xelement.Attribute("Title") ?? new XAttribute("Title", string.Empty)).Value;

                foreach (var xelement2 in xelement.Elements("Value"))
                {
                    statistics.Values[xelement2.Attribute("Name").Value] = int.Parse(xelement2.Attribute("Count").Value);
                }

                listStatistics.Add(statistics);
            }
            return listStatistics;
        }

        /// <summary>
        /// Get Number Of Self Service Action For Last 12 Month For Each User
        /// </summary>
        /// <param name="dt">Table Contains Self Service History</param>
        /// <param name="action"> List Of Available Action </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetActionsCount(DataTable dt, SSActions action)
        {
            try
            {
                return int.Parse((dt.Compute(string.Format("Count({0})", DBVariables.UserName), string.Format("{0}='{1}'", DBVariables.Action, action))).ToString());
            }
            catch
            {
                return 0;
            }
        }


        /// <summary>
        /// Get Number Of Self Service Request With The Required Status For Last 12 Month For Each User
        /// </summary>
        /// <param name="dt">Table Contains Self Service History</param>
        /// <param name="status"> List Of Available Status </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetStatusCount(DataTable dt, SSStatus status)
        {
            try
            {
                return int.Parse((dt.Compute(string.Format("Count({0})", DBVariables.UserName), string.Format("{0}='{1}'", DBVariables.Status, status))).ToString());
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Get Number Of Self Service Operation In Specific Date with Specific Hour
        /// </summary>
        /// <param name="dt"> Table Contains Self Service History </param>
        /// <param name="dateValue">Date To search For</param>
        /// <returns> Number Of Self Service</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetDateCount(DataTable dt, DateTime dateValue)
        {
            try
            {
                DateTime dt1 = dateValue.Date.AddMinutes(1);
                DateTime dt2 = dateValue.Date.AddHours(23).AddMinutes(59);

                return int.Parse((dt.Compute(string.Format("Count({0})", DBVariables.UserName), 
                    string.Format("{0}>= '{1}' AND {0}<= '{2}'", DBVariables.Time, dt1.ToString(System.Globalization.CultureInfo.InvariantCulture), dt2.ToString(System.Globalization.CultureInfo.InvariantCulture)))).ToString());

            }
            catch
            {
                return 0;
            }
        }
    }
}
