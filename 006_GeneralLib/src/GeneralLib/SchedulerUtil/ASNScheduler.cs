/*
 * Converts a schedule record to and from an XML string. GetSchedulerFromString reads a root
 * element whose "item" child holds the record's attributes. It builds the type-specific schedule
 * from the matching "daily", "weekly", "monthly" or "once" child and keeps the "ScheduleTarget"
 * child as raw XML text. GetStringFromInstance writes the same layout back, and both sides use the
 * invariant culture for dates so the text does not depend on the machine's locale.
 */
using System;
using System.Threading;
using System.Globalization;
using System.Xml.Linq;
using System.Runtime.CompilerServices;

namespace GeneralLib.SchedulerUtil
{
    public class ASNScheduler
    {
        public DateTime LastRun;
        public DateTime NextRun;
        public string Message;
        public ScheduleType ScheType;
        public ScheduleBase ScheInstance;
        public string ScheduleName;
        public string ScheduleId;
        public string TargetStr;
        public ScheduleStatus Status;
        public string CreatedBy;
        public DateTime CreatedOn;
        public DateTime LastModified;
        public string TargetDomain;

        public static ParameterizedThreadStart DelTarget;

        /// <summary>
        /// The input must be a single well-formed element; XElement.Parse throws an XmlException
        /// otherwise. Without an "item" child, scheItem is null and the first attribute read throws
        /// a NullReferenceException, as does any missing attribute below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ASNScheduler GetSchedulerFromString(string xmlStr)
        {

            ASNScheduler sche = new ASNScheduler();

            XElement scheItem;
            XElement x = (XElement)(XElement.Parse(xmlStr));

            scheItem = (XElement)(x.Element((XName)("item")));

            // Enum.Parse is case-sensitive here and throws ArgumentException for a name it does
            // not know.
            ScheduleType tempType = (ScheduleType)(Enum.Parse(typeof(ScheduleType),
                                            (string)(((XAttribute)(scheItem.Attribute((XName)("sType")))).Value)));

            // A value outside these four cases leaves ScheInstance null.
            switch (tempType)
            {
                case ScheduleType.Daily:
                    // When the type's child element is absent, an empty element such as "<daily
                    // />" is handed over instead of null, so the schedule class always receives
                    // parseable XML.
                    sche.ScheInstance = DailySchedule.GetInstanceFromString((x.Element((XName)("daily")) == null ? 
                                    new XElement((XName)("daily")) : 
                                    (XElement)(x.Element(XName.Get("daily")))).ToString());
                    break;
                case ScheduleType.Weekly:
                    sche.ScheInstance = WeeklySchedule.GetInstanceFromString(( 
                        x.Element((XName)("weekly")) == null ?
                                new XElement((XName)("weekly")) :
                                (XElement)(x.Element(XName.Get("weekly")))).ToString());
                    break;
                case ScheduleType.Monthly:
                    sche.ScheInstance = MonthlySchedule.GetInstanceFromString((
                        x.Element((XName)("monthly")) == null ?
                                new XElement((XName)("monthly")) :
                                (XElement)(x.Element(XName.Get("monthly")))).ToString());
                    break;
                case ScheduleType.Once:
                    sche.ScheInstance = OnceSchedule.GetInstanceFromString((
                        x.Element((XName)("once")) == null ?
                                new XElement((XName)("once")) :
                                (XElement)(x.Element(XName.Get("once")))).ToString());
                    break;
            }

            // A missing target is replaced by "<ScheduleTarget></ScheduleTarget>", so TargetStr
            // never ends up null and can be re-parsed on output.
            sche.TargetStr = (x.Element((XName)("ScheduleTarget")) == null ? 
                                        new XElement((XName)("ScheduleTarget"), string.Empty) :
                                        (XElement)(x.Element(XName.Get("ScheduleTarget")))).ToString();
            // Pairs with ToString(CultureInfo.InvariantCulture) in GetStringFromInstance, whose
            // "MM/dd/yyyy HH:mm:ss" text has no milliseconds or kind. For example, 10:15:30.750
            // comes back as 10:15:30 with Kind Unspecified.
            sche.LastRun = DateTime.Parse((string)(((XAttribute)(scheItem.Attribute((XName)("LastRun")))).Value), CultureInfo.InvariantCulture);
            sche.NextRun = DateTime.Parse((string)(((XAttribute)(scheItem.Attribute((XName)("NextRun")))).Value), CultureInfo.InvariantCulture);
            sche.Message = (string)(((XAttribute)(scheItem.Attribute((XName)("Message")))).Value);
            // Reads the same attribute as tempType, so it yields the same value that chose the
            // case above.
            sche.ScheType = (ScheduleType)(Enum.Parse(typeof(ScheduleType),
                                (string)(((XAttribute)(scheItem.Attribute((XName)("sType")))).Value)));
            sche.Status = (ScheduleStatus)(Enum.Parse(typeof(ScheduleStatus),
                                (string)(((XAttribute)(scheItem.Attribute((XName)("Status")))).Value)));
            sche.ScheduleName = (string)(((XAttribute)(scheItem.Attribute((XName)("ScheduleName")))).Value);
            sche.TargetDomain = (string)(((XAttribute)(scheItem.Attribute((XName)("TargetDomain")))).Value);
            sche.ScheduleId = (string)(((XAttribute)(scheItem.Attribute((XName)("ScheduleId")))).Value);
            sche.CreatedBy = (string)(((XAttribute)(scheItem.Attribute((XName)("CreatedBy")))).Value);
            sche.CreatedOn = DateTime.Parse((string)(((XAttribute)(scheItem.Attribute((XName)("CreatedOn")))).Value), CultureInfo.InvariantCulture);
            sche.LastModified = DateTime.Parse((string)(((XAttribute)(scheItem.Attribute((XName)("LastModified")))).Value), CultureInfo.InvariantCulture);

            return sche;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetStringFromInstance()
        {
            // Produces root with children in the order item, schedule element, target, the order
            // GetSchedulerFromString looks them up by name.
            XElement root;
            XElement scheItem;

            root = new XElement((XName)("root"));

            scheItem = new XElement((XName)("item"));

            scheItem.Add(new object[]
                {
                    new XAttribute((XName)("ScheduleName"), ScheduleName), 
                    new XAttribute((XName)("ScheduleId"), ScheduleId),
                    new XAttribute((XName)("sType"), ScheType),
                    new XAttribute((XName)("Status"), Status),
                    new XAttribute((XName)("Message"), Message),
                    new XAttribute((XName)("TargetDomain"), TargetDomain),
                    new XAttribute((XName)("CreatedBy"), CreatedBy),
                    new XAttribute((XName)("CreatedOn"), CreatedOn.ToString(CultureInfo.InvariantCulture)),
                    new XAttribute((XName)("LastModified"), LastModified.ToString(CultureInfo.InvariantCulture)), 
                    new XAttribute((XName)("LastRun"), LastRun.ToString(CultureInfo.InvariantCulture)),
                    new XAttribute((XName)("NextRun"), NextRun.ToString(CultureInfo.InvariantCulture))
                }
            );

            root.Add(scheItem);

            // The schedule's string is parsed into an element, so it must be exactly one
            // well-formed element or XElement.Parse throws.
            root.Add(XElement.Parse(ScheInstance.GetStringFromInstance()));

            // TargetStr is re-parsed rather than added as text, so the target keeps its own markup
            // instead of being escaped.
            root.Add(XElement.Parse(TargetStr));

            // XElement.ToString formats with indentation, which the reader ignores.
            return root.ToString();
        }

        /// <summary>
        /// Leaves ScheduleId, TargetStr and ScheInstance at their defaults; the other strings start
        /// empty and the dates at DateTime.MinValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ASNScheduler()
        {
            ScheduleName = string.Empty;
            Message = string.Empty;
            TargetDomain = string.Empty;
            CreatedBy = string.Empty;
            LastModified = DateTime.MinValue;
            LastRun = DateTime.MinValue;
            NextRun = DateTime.MinValue;
            CreatedOn = DateTime.MinValue;
        }

    }
}
