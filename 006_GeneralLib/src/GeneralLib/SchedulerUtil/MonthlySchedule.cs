/*
 * Computes when a monthly schedule should next fire, and converts the schedule to and from an XML
 * string. GetNextRun turns the month bitmask into a sorted list of month numbers. It then passes
 * that list either to GetDayNextRun, which picks days by weekday and week of the month through
 * MonthDetailOfYear, or to GetDayOfWeekNextRun, which uses the explicit day numbers in MonthDates.
 * Both helpers scan the months in ascending order against the current date and fall back to the
 * first selected month of next year. They return the wait in milliseconds along with the DateTime.
 * GetStringFromInstance writes every setting as an attribute, and GetInstanceFromString reads them
 * back, filling in defaults for absent attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Collections;
using System.Globalization;
using GeneralLib.Maths;

namespace GeneralLib.SchedulerUtil
{
    public partial class MonthlySchedule : ScheduleBase
    {
        /// <summary>
        /// Bitmask of MonthsOfYear flags; each set bit contributes one month number in GetNextRun.
        /// Defaults to the lowest bit only.
        /// </summary>
        public int MothsCode = 0x0001;
        public MonthlyScheduleType ScheType;
        /// <summary>
        /// Bitmask of MonthlyWeeks flags read by MonthDetailOfYear; each set bit becomes a week
        /// index, where 0 to 3 pick the first to fourth occurrence and 4 picks the last.
        /// </summary>
        public int MonthWeeks = 0x0001;
        /// <summary>
        /// Day-of-month numbers used when ScheType is not ByDay; GetDayOfWeekNextRun sorts this
        /// list in place and reads its first element, so it must not be empty.
        /// </summary>
        public System.Collections.Generic.List<int> MonthDates = new System.Collections.Generic.List<int>();
        /// <summary>
        /// Bitmask of WeekDay flags naming which weekdays count in MonthDetailOfYear.
        /// </summary>
        public int WeekDaysCode;
        /// <summary>
        /// Builds a schedule driven by explicit day numbers, so ScheType is fixed to ByNumber; the
        /// dates list is stored by reference as passed in.
        /// </summary>
        public MonthlySchedule(int monthsCode, System.Collections.Generic.List<int> dates, int hour, int minute, System.DateTime startTime, System.DateTime endTime)
        {
            this.MothsCode = monthsCode;
            this.MonthDates = dates;
            this.RunHour = hour;
            this.RunMinute = minute;
            this.ScheType = MonthlyScheduleType.ByNumber;
            this.StartTime = startTime;
            this.EndTime = endTime;
        }
        /// <summary>
        /// status is always set to Active here; the returned value is the milliseconds from now
        /// until nextRun.
        /// </summary>
        public override double GetNextRun(out DateTime nextRun, out ScheduleStatus status)
        {
            status = ScheduleStatus.Active;
            double ms = 0d;
            nextRun = DateTime.MinValue;
            List<int> months = new List<int>();
            Array vals = Enum.GetValues(typeof(MonthsOfYear));
            IEnumerator enumerator = vals.GetEnumerator();
            // Walks the enum values with an explicit enumerator and disposes it if it implements
            // IDisposable, just as a foreach loop would.
            try
            {
                while (enumerator.MoveNext())
                {
                    MonthsOfYear val = (MonthsOfYear)enumerator.Current;
                    if ((MothsCode & (int)val) == 0)
                    {
                        continue;
                    }
                    // The GetRootBase2 result plus one is used as a 1-based month number, since
                    // the helpers compare it with DateTime.Now.Month.
                    months.Add(GeneralLib.Maths.MathUtil.GetRootBase2((int)val) + 1);
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            // The helpers rely on ascending order: they read the first element as the earliest
            // selected month and the last as the latest, so the list must be non-empty.
            months.Sort();
            // ByDay selects the weekday and week-of-month rule; any other type uses the day
            // numbers in MonthDates.
            if (ScheType == MonthlyScheduleType.ByDay)
            {
                ms = GetDayNextRun(months, out nextRun);
            }
            else
            {
                ms = GetDayOfWeekNextRun(months, out nextRun);
            }
            return ms;
        }
        /// <summary>
        /// Finds the next run from the explicit day numbers in MonthDates. Example: months {3,7},
        /// dates {10}, today in May: month 3 is skipped and month 7 gives July 10 at
        /// RunHour:RunMinute.
        /// </summary>
        private double GetDayOfWeekNextRun(List<int> months, out DateTime nextRun)
        {
            double ms = 0d;
            bool flag = false;
            nextRun = DateTime.MinValue;
            MonthDates.Sort();
            bool thisYr = true;
            // thisYr is false when no selected month comes after the current one, so the search
            // must wrap to next year.
            if (months[months.Count - 1] <= DateTime.Now.Month)
            {
                thisYr = false;
            }

            foreach (int m in months)
            {
                if (m == DateTime.Now.Month)
                {
                    foreach (int d in MonthDates)
                    {
                        // A date equal to today yields today's run time, which is accepted only if
                        // that time is still ahead.
                        if (d == DateTime.Now.Day)
                        {
                            nextRun = DateTime.Today.AddHours(RunHour).AddMinutes(RunMinute);
                        }
                        else if (d > DateTime.Now.Day)
                        {
                            nextRun = DateTime.Today.AddHours(RunHour).AddMinutes(RunMinute).AddDays(d - DateTime.Now.Day);
                            // A date past the end of the current month, such as 31 in a 30-day
                            // month, rolls into the next month; resetting to midnight today makes
                            // the difference non-positive, so the date is rejected.
                            if (m != nextRun.Month)
                            {
                                nextRun = DateTime.Today;
                            }
                        }
                        // For a date already passed, nextRun keeps its previous value, either
                        // MinValue or an earlier rejected candidate, so it is never accepted.
                        double ms1 = (nextRun - DateTime.Now).TotalMilliseconds;
                        if (ms1 > 0)
                        {
                            ms = ms1;
                            flag = true;
                            break;
                        }
                    }
                }
                if (flag)
                {
                    break;
                }
                // Starts from January 1 of this year at the run time, then moves forward to the
                // first selected day number.
                nextRun = DateTime.Today.AddDays(-(DateTime.Today.DayOfYear - 1)).AddHours(RunHour).AddMinutes(RunMinute);
                nextRun = nextRun.AddDays(MonthDates[0] - 1);
                // While a later month remains this year, months up to the current one are skipped
                // and the first later month is taken; AddMonths clamps the day to that month's
                // length.
                if (thisYr || m < months[months.Count - 1])
                {
                    if (m <= DateTime.Now.Month)
                    {
                        continue;
                    }
                    nextRun = nextRun.AddMonths(m - 1);
                    ms = (nextRun - DateTime.Now).TotalMilliseconds;
                    break;
                }
                // Reached only on the last selected month when it is not after the current month,
                // so the first selected month of next year is used. Example: months {2,5}, dates
                // {10}, today May 20 gives February 10 of next year.
                nextRun = nextRun.AddYears(1);
                nextRun = nextRun.AddMonths(months[0] - 1);
                ms = (nextRun - DateTime.Now).TotalMilliseconds;
                break;
            }

            return ms;
        }

        /// <summary>
        /// Same month search as GetDayOfWeekNextRun, but candidate days come from
        /// MonthDetailOfYear, so a later month starts at its earliest matching weekday; that list
        /// must not be empty, since its first element is read.
        /// </summary>
        private double GetDayNextRun(List<int> months, out DateTime nextRun)
        {
            double ms = 0d;
            bool flag = false;
            nextRun = DateTime.MinValue;
            MonthDates.Sort();
            bool thisYr = true;
            if (months[months.Count - 1] <= DateTime.Now.Month)
            {
                thisYr = false;
            }

            List<int> ds = new List<int>();
            foreach (int mo in months)
            {
                if (mo == DateTime.Now.Month)
                {
                    // The days are computed for the current month itself, so no month-overflow
                    // check is needed here.
                    foreach (int d in MonthDetailOfYear(DateTime.Now.Year, DateTime.Now.Month))
                    {
                        if (d == DateTime.Now.Day)
                        {
                            nextRun = DateTime.Today.AddHours(RunHour).AddMinutes(RunMinute);
                        }
                        else if (d > DateTime.Now.Day)
                        {
                            nextRun = DateTime.Today.AddHours(RunHour).AddMinutes(RunMinute).AddDays(d - DateTime.Now.Day);
                        }
                        double ms1 = (nextRun - DateTime.Now).TotalMilliseconds;
                        if (ms1 > 0)
                        {
                            ms = ms1;
                            flag = true;
                            break;
                        }
                    }
                }
                if (flag)
                {
                    break;
                }
                nextRun = DateTime.Today.AddDays(-(DateTime.Today.DayOfYear - 1)).AddHours(RunHour).AddMinutes(RunMinute);
                if (thisYr || mo < months[months.Count - 1])
                {
                    if (mo <= DateTime.Now.Month)
                    {
                        continue;
                    }
                    nextRun = nextRun.AddMonths(mo - 1);
                    // The day list is recomputed for the target month and year because weekday
                    // positions differ from month to month.
                    ds = MonthDetailOfYear(nextRun.Year, nextRun.Month);
                    nextRun = nextRun.AddDays(ds[0] - 1);
                    ms = (nextRun - DateTime.Now).TotalMilliseconds;
                    break;
                }
                nextRun = nextRun.AddYears(1);
                nextRun = nextRun.AddMonths(months[0] - 1);
                ds = MonthDetailOfYear(nextRun.Year, nextRun.Month);
                nextRun = nextRun.AddDays(ds[0] - 1);
                ms = (nextRun - DateTime.Now).TotalMilliseconds;
                break;
            }

            return ms;
        }
        /// <summary>
        /// Returns the sorted distinct day numbers in the given month that fall on a weekday set in
        /// WeekDaysCode and at a week position set in MonthWeeks.
        /// </summary>
        private List<int> MonthDetailOfYear(int year, int mon)
        {
            int days = DateTime.DaysInMonth(year, mon);
            WeekDay firstWeekDay = (WeekDay)Enum.Parse(typeof(WeekDay), new DateTime(year, mon, 1).DayOfWeek.ToString());
            WeekDay lastWeekDay = (WeekDay)Enum.Parse(typeof(WeekDay), new DateTime(year, mon, days).DayOfWeek.ToString());
            List<WeekDay> workWeekDays = new List<WeekDay>();
            foreach (WeekDay wd in Enum.GetValues(typeof(WeekDay)))
            {
                if (((int)wd & WeekDaysCode) == 0)
                {
                    continue;
                }
                workWeekDays.Add(wd);
            }
            Dictionary<WeekDay, List<int>> grpdays = new Dictionary<WeekDay, List<int>>();
            for (int i = 1; i <= days; i++)
            {
                // Converts DayOfWeek to WeekDay by name, so Enum.Parse needs WeekDay to have
                // members with the same names.
                WeekDay d = (WeekDay)Enum.Parse(typeof(WeekDay), new DateTime(year, mon, i).DayOfWeek.ToString());
                if (workWeekDays.Contains(d))
                {
                    if (!grpdays.ContainsKey(d))
                    {
                        grpdays[d] = new List<int>();
                    }
                    // Each list holds that weekday's dates in ascending order, so index 0 is its
                    // first occurrence in the month.
                    grpdays[d].Add(i);
                }
            }
            List<int> weekOfMonthLst = new List<int>();
            foreach (MonthlyWeeks week in Enum.GetValues(typeof(MonthlyWeeks)))
            {
                if (((int)week & MonthWeeks) == 0)
                {
                    continue;
                }
                weekOfMonthLst.Add(MathUtil.GetRootBase2((int)week));
            }

            List<int> ds = new List<int>();
            foreach (WeekDay wd in workWeekDays)
            {
                foreach (int w in weekOfMonthLst)
                {
                    // Week indexes 0 to 3 select an occurrence directly; any index other than 0 to
                    // 4 matches no case and adds nothing.
                    switch (w)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            {
                                // Skips an occurrence that this weekday does not have in the
                                // month.
                                if (grpdays[wd].Count <= w)
                                {
                                    continue;
                                }
                                ds.Add(grpdays[wd][w]);
                                continue;
                            }
                        // Index 4 means the last occurrence: the fifth if the month has one,
                        // otherwise the fourth. Example: Fridays on 3,10,17,24,31 give 31; Fridays
                        // on 7,14,21,28 give 28.
                        case 4:
                            {
                                if (grpdays[wd].Count > 4)
                                {
                                    ds.Add(grpdays[wd][4]);
                                    continue;
                                }
                                if (grpdays[wd].Count > 3)
                                {
                                    ds.Add(grpdays[wd][3]);
                                }
                                continue;
                            }
                    }
                }
            }
            // Union removes duplicates before sorting. Example: with week indexes 3 and 4 both
            // set, a weekday that occurs only four times contributes its fourth date twice.
            List<int> results = (ds.Union(ds)).ToList();
            results.Sort();
            return results;
        }

        /// <summary>
        /// Writes every setting as an attribute; times use the invariant culture, and MonthDates is
        /// joined with commas so GetInstanceFromString can split it back.
        /// </summary>
        public override string GetStringFromInstance()
        {
            XElement root = new XElement("MonthlySchedule");
            root.Add(new object[] {
                new XAttribute("StartTime",this.StartTime.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("EndTime",this.EndTime.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("ScheType",this.ScheType),
                new XAttribute("MonthsVal",this.MothsCode),
                new XAttribute("MonthWeeks",this.MonthWeeks),
                new XAttribute("WeekDaysCode",this.WeekDaysCode),
                new XAttribute("MonthDates",string.Join(",", this.MonthDates.ToArray())),
                new XAttribute("RunMinute",this.RunMinute),
                new XAttribute("RunHour",this.RunHour)
            });
            return root.ToString();
        }
        /// <summary>
        /// Parses the XML produced by GetStringFromInstance. Each missing attribute takes a
        /// default: ByDay, MinValue times, 17:30, and 1 for each bitmask and for MonthDates.
        /// </summary>
        public static MonthlySchedule GetInstanceFromString(string xmlStr)
        {
            MonthlySchedule schedule;
            XElement xmlElement = XElement.Parse(xmlStr);
            MonthlyScheduleType scheType = (MonthlyScheduleType)Enum.Parse(typeof(MonthlyScheduleType), (xmlElement.Attribute("ScheType") ?? new XAttribute("ScheType", MonthlyScheduleType.ByDay)).Value);
            object startTimeAttr = xmlElement.Attribute("StartTime");
            DateTime sttm = DateTime.Parse(((startTimeAttr == null) ? new XAttribute("StartTime", DateTime.MinValue.ToString(CultureInfo.InvariantCulture)) : xmlElement.Attribute("StartTime")).Value, CultureInfo.InvariantCulture);
            object endTimeAttr = xmlElement.Attribute("EndTime");
            DateTime etm = DateTime.Parse(((endTimeAttr == null) ? new XAttribute("EndTime", DateTime.MinValue.ToString(CultureInfo.InvariantCulture)) : xmlElement.Attribute("EndTime")).Value, CultureInfo.InvariantCulture);
            object runHourAttr = xmlElement.Attribute("RunHour");
            int rh = int.Parse(((runHourAttr == null) ? new XAttribute("RunHour", 17) : xmlElement.Attribute("RunHour")).Value);
            object runMinuteAttr = xmlElement.Attribute("RunMinute");
            int rm = int.Parse(((runMinuteAttr == null) ? new XAttribute("RunMinute", 30) : xmlElement.Attribute("RunMinute")).Value);
            XAttribute monthsValAttr = xmlElement.Attribute("MonthsVal");
            if (monthsValAttr == null)
            {
                monthsValAttr = new XAttribute("MonthsVal", 1);
            }
            int moVal = int.Parse(monthsValAttr.Value);

            // Any type other than ByDay goes to the day-number constructor, which sets ScheType to
            // ByNumber whatever name was stored.
            if (scheType != MonthlyScheduleType.ByDay)
            {
                List<int> mds = new List<int>();
                // Each comma-separated part goes through int.Parse, so an empty or non-numeric
                // entry throws a FormatException.
                string[] strMds = ((xmlElement.Attribute("MonthDates") ?? new XAttribute("MonthDates", 1)).Value).Split(',');
                for (int i = 0; i < strMds.Length; i++)
                {
                    string mm = strMds[i];
                    mds.Add(int.Parse(mm));
                }
                schedule = new MonthlySchedule(moVal, mds, rh, rm, sttm, etm);
            }
            else
            {
                XAttribute monthWeeksAttr = xmlElement.Attribute("MonthWeeks");
                if (monthWeeksAttr == null)
                {
                    monthWeeksAttr = new XAttribute("MonthWeeks", 1);
                }
                int monthWeeks = int.Parse(monthWeeksAttr.Value);
                XAttribute weekDaysCodeAttr = xmlElement.Attribute("WeekDaysCode");
                if (weekDaysCodeAttr == null)
                {
                    weekDaysCodeAttr = new XAttribute("WeekDaysCode", 1);
                }
                int weekDaysCode = int.Parse(weekDaysCodeAttr.Value);

                // ByDay schedules are built from the week and weekday bitmasks instead of from
                // MonthDates.
                schedule = new MonthlySchedule(moVal, monthWeeks, weekDaysCode, rh, rm, sttm, etm);
            }
            return schedule;
        }
    }
}
