/*
 * Computes the next firing time of a schedule that repeats every N days at a fixed hour and
 * minute, and converts it to and from one XML element. GetNextRun steps from StartTime's date in
 * whole intervals, so runs stay aligned to the start date rather than to today, while the XML
 * methods write and read dates with the invariant culture so a saved string parses back the same.
 */
using System;
using System.Xml.Linq;
using System.Globalization;

namespace GeneralLib.SchedulerUtil
{
    #region DailySchedule Class
    public class DailySchedule : ScheduleBase
    {
        public int RunEveryNDays = 0;

        public override double GetNextRun(out DateTime nextRun, out ScheduleStatus status)
        {
            double nextMilliSecs = -1;
            status = ScheduleStatus.Active;
            DateTime currentDate = StartTime.Date;
            DateTime runTime = currentDate.AddHours(RunHour).AddMinutes(RunMinute);
            // Move the run time forward by the interval from the start until it lies in the future, not before the start
            while (runTime < DateTime.Now || runTime < StartTime)
            {
                // An interval of zero or less counts as one day. For example, with StartTime 3 Jan
                // 10:00, RunHour 9, RunMinute 0 and N=2, 3 Jan 09:00 is before the start, so 5 Jan
                // 09:00 is next; if now is 6 Jan 12:00, the result is 7 Jan 09:00.
                runTime = runTime.AddDays(Math.Max(1, RunEveryNDays));
            }
            nextRun = runTime;
            TimeSpan wait = nextRun - DateTime.Now;
            nextMilliSecs = wait.TotalMilliseconds;
            // Past EndTime, the run time and its positive wait are still returned, and only the
            // status marks the schedule expired.
            if (nextRun > EndTime)
            {
                status = ScheduleStatus.Expired;
            }
            return nextMilliSecs;
        }

        public override String GetStringFromInstance()
        {
            XElement elmt = new XElement("DailyChrono");
            elmt.Add(new XAttribute("StartTime", this.StartTime.ToString(CultureInfo.InvariantCulture)));
            elmt.Add(new XAttribute("EndTime", this.EndTime.ToString(CultureInfo.InvariantCulture)));
            elmt.Add(new XAttribute("RunEveryNDays", this.RunEveryNDays));
            elmt.Add(new XAttribute("RunMinute", this.RunMinute));
            elmt.Add(new XAttribute("RunHour", this.RunHour));
            return elmt.ToString();
        }

        public static DailySchedule GetInstanceFromString(string xmlStr)
        {
            XElement elmt = XElement.Parse(xmlStr);
            DateTime startTime = DateTime.Parse(elmt.Attribute("StartTime")?.Value ?? DateTime.MinValue.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            DateTime endTime = DateTime.Parse(elmt.Attribute("EndTime")?.Value ?? DateTime.MinValue.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            // Missing attributes fall back to 17:30 every day and DateTime.MinValue dates, while
            // non-numeric values make int.Parse throw.
            int RunMinute = int.Parse(elmt.Attribute("RunMinute")?.Value ?? "30");
            int RunHour = int.Parse(elmt.Attribute("RunHour")?.Value ?? "17");
            int RunEveryNDays = int.Parse(elmt.Attribute("RunEveryNDays")?.Value ?? "1");
            DailySchedule instance = new DailySchedule(RunEveryNDays, RunHour, RunMinute, startTime, endTime);
            return instance;
        }
    }
#endregion
}
