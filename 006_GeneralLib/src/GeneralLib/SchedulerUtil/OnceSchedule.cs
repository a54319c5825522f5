/*
 * Describes a single run at a given date plus an hour and minute, and converts it to and from one
 * XML element. GetNextRun reports the remaining wait while that moment is still ahead, and marks
 * the schedule expired once it has passed.
 */
using System;
using System.Xml.Linq;
using System.Globalization;

namespace GeneralLib.SchedulerUtil
{
    public class OnceSchedule : ScheduleBase
    {
        public DateTime Date = DateTime.MinValue;

        public override double GetNextRun(out DateTime nextRun, out ScheduleStatus status)
        {
            double nextMilliSecs = -1;
            nextRun = Date.AddHours(RunHour).AddMinutes(RunMinute);
            // A moment that has passed yields Expired, DateTime.MinValue and the initial -1 as the
            // wait, while a moment equal to now stays Active with zero wait.
            if (nextRun < DateTime.Now)
            {
                status = ScheduleStatus.Expired;
                nextRun = DateTime.MinValue;
            }
            else
            {
                status = ScheduleStatus.Active;
                TimeSpan wait = nextRun - DateTime.Now;
                nextMilliSecs = wait.TotalMilliseconds;
            }
            return nextMilliSecs;
        }

        public override string GetStringFromInstance()
        {
            XElement elmt = new XElement("OnceChrono");
            elmt.Add(new XAttribute("StartTime", this.StartTime.ToString(CultureInfo.InvariantCulture)));
            elmt.Add(new XAttribute("EndTime", this.EndTime.ToString(CultureInfo.InvariantCulture)));
            // Only the date part is written, so any time of day held in Date is dropped and the
            // run time is carried by RunHour and RunMinute.
            elmt.Add(new XAttribute("Date", this.Date.Date.ToString(CultureInfo.InvariantCulture)));
            elmt.Add(new XAttribute("RunMinute", this.RunMinute));
            elmt.Add(new XAttribute("RunHour", this.RunHour));
            return elmt.ToString();
        }

        public static OnceSchedule GetInstanceFromString(string xmlStr)
        {
            XElement elmt = XElement.Parse(xmlStr);
            // Absent attributes default to DateTime.MinValue and 17:30, and the date is read with
            // the same invariant culture GetStringFromInstance writes.
            DateTime date = DateTime.Parse(elmt.Attribute("Date")?.Value ?? DateTime.MinValue.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            int RunMinute = int.Parse(elmt.Attribute("RunMinute")?.Value ?? "30");
            int RunHour = int.Parse(elmt.Attribute("RunHour")?.Value ?? "17");
            OnceSchedule instance = new OnceSchedule(date, RunHour, RunMinute);
            return instance;
        }
    }
}
