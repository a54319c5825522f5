/*
 * Works out when a weekly schedule fires next and saves its settings to XML and back. GetNextRun
 * reads DaysCode as a bit mask of WeekDay flags and places each chosen day in the Sunday-based
 * week of StartTime. It adds RunHour and RunMinute, then steps each day forward by whole periods
 * of RunEveryNWeeks until it is later than now. The soonest candidate wins. GetStringFromInstance
 * writes the fields as XML attributes, and GetInstanceFromString reads them back into the
 * constructor.
 */
using GeneralLib.Maths;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GeneralLib.SchedulerUtil
{
    public partial class WeeklySchedule : ScheduleBase
    {
        /// <summary>
        /// Number of weeks added on each forward step; for example, 2 moves a candidate 14 days at
        /// a time.
        /// </summary>
        public int RunEveryNWeeks;
        /// <summary>
        /// Bit mask tested against every WeekDay value to choose which weekdays run.
        /// </summary>
        public int DaysCode;

        /// <summary>
        /// method used to calculate the next run of this schedule from now on
        /// </summary>
        public override double GetNextRun(out DateTime nextRun, out ScheduleStatus status)
        {
            status = ScheduleStatus.Active;

            nextRun = new DateTime();

            double timeSpan = 0;
            Dictionary<double, DateTime> difference = new Dictionary<double, DateTime>();

            List<WeekDay> daysOfWeek = new List<WeekDay>();

            foreach (WeekDay value in Enum.GetValues(typeof(WeekDay)))
            {
                if ((value & (WeekDay)DaysCode) != 0)
                    daysOfWeek.Add(value);
            }

            // DayOfWeek counts Sunday as 0, so a Wednesday StartTime moves back 3 days; the time
            // of day of StartTime is kept.
            DateTime startOfWeek = StartTime.AddDays(-(int)(StartTime.DayOfWeek));

            foreach (var day in daysOfWeek)
            {
                // The day offset from that Sunday comes from MathUtil.GetRootBase2 applied to the
                // flag's integer value.
                DateTime runDate = startOfWeek.AddDays(MathUtil.GetRootBase2((int)day));

                DateTime runSpecificTime = runDate.AddHours(RunHour);

                DateTime plainRun = runSpecificTime.AddMinutes(RunMinute);

                // Stepping by whole periods from the first week keeps every run on the same
                // cadence that StartTime sets.
                while (plainRun <= DateTime.Now)
                    plainRun = plainRun.AddDays(7 * RunEveryNWeeks);

                difference.Add((plainRun - DateTime.Now).TotalMilliseconds, plainRun);
            }

            // The smallest key is the nearest run; if no flag matched, the dictionary is empty and
            // Min throws InvalidOperationException.
            timeSpan = difference.Keys.Min();
            nextRun = difference[timeSpan];

            // Expiry only sets status; nextRun and the delay are still returned.
            if (nextRun > this.EndTime)
            {
                status = ScheduleStatus.Expired;
            }

            return timeSpan;
        }

        /// <summary>
        /// method used to get an instance of this serialized into xml
        /// </summary>
        public override string GetStringFromInstance()
        {
            XElement xmlElement = new XElement("WeeklySchedule");

            // Invariant culture makes the dates parse the same way in GetInstanceFromString
            // whatever the machine locale.
            xmlElement.Add(new XAttribute("StartTime", this.StartTime.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                            new XAttribute("EndTime", this.EndTime.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                            new XAttribute("RunEveryNWeeks", this.RunEveryNWeeks),
                            new XAttribute("DaysCode", this.DaysCode),
                            new XAttribute("RunMinute", this.RunMinute),
                            new XAttribute("RunHour", this.RunHour));

            return xmlElement.ToString();
        }

        /// <summary>
        /// method used to deserialize this instance from xml
        /// </summary>
        public static WeeklySchedule GetInstanceFromString(string xmlStr)
        {
            XElement xmlElement = XElement.Parse(xmlStr);

            // Missing attributes fall back to defaults: DateTime.MinValue for both times, 17:30,
            // DaysCode 1 and a one-week period.
            var startTimeAttr = xmlElement.Attribute("StartTime") ?? new XAttribute("StartTime", DateTime.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture));

            DateTime startTime = DateTime.Parse(startTimeAttr.Value, System.Globalization.CultureInfo.InvariantCulture);

            var endTimeAttr = xmlElement.Attribute("EndTime") ?? new XAttribute("EndTime", DateTime.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture));

            DateTime endTime = DateTime.Parse(endTimeAttr.Value, System.Globalization.CultureInfo.InvariantCulture);

            var runHourAttr = xmlElement.Attribute("RunHour") ?? new XAttribute("RunHour", 17);

            int runHour = int.Parse(runHourAttr.Value);

            var runMinuteAttr = xmlElement.Attribute("RunMinute") ?? new XAttribute("RunMinute", 30);

            int minutes = int.Parse(runMinuteAttr.Value);

            var daysCodeAttr = xmlElement.Attribute("DaysCode") ?? new XAttribute("DaysCode", 1);

            int daysCode = int.Parse(daysCodeAttr.Value);

            var runEveryNWeeksAttr = xmlElement.Attribute("RunEveryNWeeks") ?? new XAttribute("RunEveryNWeeks", 1);

            int runEveryN = int.Parse(runEveryNWeeksAttr.Value);

            return new WeeklySchedule(runEveryN, daysCode, runHour, minutes, startTime, endTime);
        }
    }
}
