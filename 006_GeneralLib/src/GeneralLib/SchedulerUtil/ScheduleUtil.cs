/*
 * Keeps schedules for each target domain as XML files under the executable's targets folder and
 * runs them with in-memory timers keyed by schedule id. StartSchedule asks a schedule for its
 * next-run interval, replaces any timer already held for that id, arms a new one and saves the
 * schedule. When a timer elapses, OnTimerTriggered starts a thread running ASNScheduler.DelTarget
 * if the run falls today, re-arms the timer from the next interval, and saves again. The static
 * triggers dictionary is the state that start, trigger, enable and remove calls all share. Helper
 * methods convert between lists of day, week or month names and summed enum flag codes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Timers;
using System.Xml.Linq;
using System.DirectoryServices;
using System.Threading;

namespace GeneralLib.SchedulerUtil
{
    public class ScheduleUtil
    {
        /// <summary>
        /// Name of the subfolder inside each domain folder where the schedule XML files live.
        /// </summary>
        public static String ScheduleDirName = "scheRepo";
        /// <summary>
        /// Cached executable directory; an empty string means GetExeDir has not resolved it yet.
        /// </summary>
        static String _exeDir;
        /// <summary>
        /// Running timers keyed by ScheduleId; StartSchedule and RemoveSchedule close and remove an
        /// existing entry before a key is reused or dropped, so each id holds at most one timer.
        /// </summary>
        public static Dictionary<String, ASNTimer> triggers;
        static ScheduleUtil()
        {
            _exeDir = string.Empty;
            triggers = new Dictionary<String, ASNTimer>();
        }

        /// <summary>
        /// Builds exeDir/TARGETS_FOLDER_NAME/targetDomain/scheRepo and creates it if it is missing;
        /// a targetDomain such as "..\x" that resolves outside the targets folder makes
        /// CombineWithin throw ArgumentException.
        /// </summary>
        public static String GetScheduleFolder(string targetDomain)
        {
            String scheduleFolder = Path.Combine(GetExeDir, Configs.TARGETS_FOLDER_NAME);
            scheduleFolder = CombineWithin(scheduleFolder, targetDomain);
            scheduleFolder = Path.Combine(scheduleFolder, ScheduleDirName);

            while (!Directory.Exists(scheduleFolder))
            {
                Directory.CreateDirectory(scheduleFolder);
            }
            return scheduleFolder;
        }

        /// <summary>
        /// Returns Path.Combine(baseFolder, name) only if its full path equals the base or lies
        /// beneath it, comparing case-insensitively; otherwise it throws. For example, base
        /// C:\app\targets with name "..\other" resolves to C:\app\other and is rejected. A rooted
        /// name also fails, because Path.Combine then returns the name alone.
        /// </summary>
        private static String CombineWithin(String baseFolder, String name)
        {
            String combined = Path.Combine(baseFolder, name);
            String fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            String fullCombined = Path.GetFullPath(combined).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // The separator is appended before the prefix test so that a sibling such as
            // C:\app\targetsX does not pass as lying inside C:\app\targets.
            if (!String.Equals(fullCombined, fullBase, StringComparison.OrdinalIgnoreCase)
                && !fullCombined.StartsWith(fullBase + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Path is outside of the expected folder.", "name");
            }
            return combined;
        }

        public static String GetExeDir
        {
            get
            {
                // Resolved lazily from the location of the assembly holding this code, not from
                // the process's working directory.
                if (String.IsNullOrEmpty(_exeDir))
                {
                    _exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                }
                return _exeDir;
            }
        }
        /// <summary>
        /// Start a schedule.
        /// </summary>
        /// <param name="scheduler">Schduler to start.</param>
        /// <returns>True if schedule is successfully started.</returns>
        public static bool StartSchedule(ASNScheduler scheduler)
        {
            double interval;
            ASNTimer scheduleTimer;
            TimeSpan span;
            bool result = false;
            try
            {
                // A Disabled schedule gets no timer and is not saved, and the method returns
                // false.
                if (scheduler.Status != ScheduleStatus.Disabled)
                {
                    // Drops any old timer for this id so that restarting a schedule never leaves
                    // two timers firing for it.
                    if (triggers.ContainsKey(scheduler.ScheduleId))
                    {
                        triggers[scheduler.ScheduleId].Close();
                        triggers[scheduler.ScheduleId].Enabled = false;
                        triggers[scheduler.ScheduleId].Dispose();
                        triggers.Remove(scheduler.ScheduleId);
                    }
                    // GetNextRun writes the new NextRun and Status straight into the scheduler's
                    // fields; the returned interval is used as the timer period in milliseconds.
                    interval = scheduler.ScheInstance.GetNextRun(out scheduler.NextRun, out scheduler.Status);
                    if (scheduler.Status == ScheduleStatus.Scheduled && interval > 0)
                    {
                        // Intervals of Int32.MaxValue milliseconds (about 24.8 days) or more are
                        // capped at 14 days; the timer then fires early, and OnTimerTriggered only
                        // recomputes, because NextRun is not today.
                        if (interval >= Int32.MaxValue)
                        {
                            span = new TimeSpan(14, 0, 0, 0);
                            interval = span.TotalMilliseconds;
                        }
                        scheduleTimer = new ASNTimer(interval);
                        scheduleTimer.Elapsed += OnTimerTriggered;
                        scheduleTimer.Enabled = true;
                        scheduleTimer.AutoReset = true;
                        scheduleTimer.Tag = scheduler;
                        triggers.Add(scheduler.ScheduleId, scheduleTimer);
                    }
                    // The schedule is saved and true returned even when no timer was created, for
                    // example when the status is not Scheduled or the interval is zero.
                    SaveSchedule(scheduler);
                    result = true;
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// On Schedule trigger event handler.
        /// Note: Deletes the Target and its source when the trigger is hit.
        /// </summary>
        /// <param name="source">Manages Timer elapsed notifications.</param>
        /// <param name="e">Provides data for the Elapsed event.
        /// SignalTime represents the time the event was raised.</param>
        private static void OnTimerTriggered(Object source, Object e)
        {
            ASNTimer scheduleTimer;
            ASNScheduler scheduler;
            double interval;
            TimeSpan span;
            scheduleTimer = source as ASNTimer;
            scheduler = scheduleTimer.Tag as ASNScheduler;
            // The timer is disabled while the next run is worked out, so AutoReset cannot fire it
            // again during this handler.
            scheduleTimer.Enabled = false;
            interval = 0;
            // Only a due date of today counts as a real run; any other elapse, such as the end of
            // a capped 14-day wait, just recomputes.
            if (scheduler.NextRun.Date == DateTime.Today)
            {
                // NextRun is advanced before the DelTarget thread starts, and Status is then
                // forced to Running, overriding the status GetNextRun returned; that Running
                // status is what SaveSchedule writes.
                interval = scheduler.ScheInstance.GetNextRun(out scheduler.NextRun, out scheduler.Status);
                Thread MyThread = new Thread(ASNScheduler.DelTarget);
                MyThread.Start(scheduler);
                scheduler.Status = ScheduleStatus.Running;
            }
            else
            {
                interval = scheduler.ScheInstance.GetNextRun(out scheduler.NextRun, out scheduler.Status);
            }
            if (interval > 0)
            {
                if (interval >= Int32.MaxValue)
                {
                    span = new TimeSpan(14, 0, 0, 0);
                    interval = span.TotalMilliseconds;
                }
                scheduleTimer.Interval = interval;
                scheduleTimer.Enabled = true;
            }
            else
            {
                scheduleTimer.Enabled = false;
            }
            SaveSchedule(scheduler);
        }
        /// <summary>
        /// Save and start the schedule.
        /// </summary>
        /// <param name="scheduler">The schedule to save and start.</param>
        /// <returns>True is successful.</returns>
        public static bool SaveAndStartSchedule(ASNScheduler scheduler)
        {
            // Saves first and returns only that result; StartSchedule saves again on success, and
            // its own result is ignored.
            bool result = SaveSchedule(scheduler);
            StartSchedule(scheduler);
            return result;
        }
        public static bool SaveSchedule(ASNScheduler scheduler)
        {
            XElement xml;
            bool result = false;
            try
            {
                // The file is {ScheduleName}.xml in the domain's folder, and XElement.Save
                // overwrites any file already there with that name; failures while resolving the
                // path, parsing or writing all return false.
                String scheduleFilename = CombineWithin(GetScheduleFolder(scheduler.TargetDomain), String.Format("{0}.xml", scheduler.ScheduleName));
                xml = XElement.Parse(scheduler.GetStringFromInstance());
                xml.Save(scheduleFilename);
                result = true;
            }
            catch { }
            return result;
        }
        public static bool SaveSchedule(string scheElt)
        {
            XElement xml;
            bool result = false;
            try
            {
                // The string is parsed into a scheduler only to learn its domain and name; the
                // original XML text is what is written.
                ASNScheduler scheduler = ASNScheduler.GetSchedulerFromString(scheElt);
                String scheduleFilename = CombineWithin(GetScheduleFolder(scheduler.TargetDomain), String.Format("{0}.xml", scheduler.ScheduleName));
                xml = XElement.Parse(scheElt);
                xml.Save(scheduleFilename);
                result = true;
            }
            catch { }
            return result;
        }

        public static bool SaveSchedule(string scheId, string scheElt)
        {
            XElement xml;
            bool result = false;
            try
            {
                ASNScheduler scheduler = ASNScheduler.GetSchedulerFromString(scheElt);
                // The file name comes from the ScheduleName inside the parsed XML, not from
                // scheId.
                String scheduleFilename = CombineWithin(GetScheduleFolder(scheduler.TargetDomain), String.Format("{0}.xml", scheduler.ScheduleName));
                xml = XElement.Parse(scheElt);
                xml.Save(scheduleFilename);
                result = true;
            }
            catch { }
            return result;
        }

        public static void StartMultipleSchedules(List<ASNScheduler> schedulers)
        {
            foreach (ASNScheduler scheduler in schedulers)
            {
                // StartSchedule catches its own exceptions, so one failing schedule does not stop
                // the rest; the results are discarded.
                StartSchedule(scheduler);
            }
        }

        public static void EnableDisableSchedule(String scheduleId, bool enable)
        {
            // Only toggles a timer that already exists; an unknown id does nothing, and neither
            // the saved status nor the file changes.
            if (triggers.ContainsKey(scheduleId))
            {
                triggers[scheduleId].Enabled = enable;
            }
        }

        public static bool RemoveSchedule(String scheduleName, String targetDomain)
        {
            bool result = false;
            ASNScheduler scheduler;
            String scheduleFilename;
            // Unlike the save methods, this one does not catch exceptions, so a name rejected by
            // CombineWithin or an unreadable file throws to the caller.
            scheduleFilename = CombineWithin(GetScheduleFolder(targetDomain), String.Format("{0}.xml", scheduleName));
            if (File.Exists(scheduleFilename))
            {
                // The file is read before it is deleted because timers are keyed by ScheduleId,
                // which can be learned only from the stored XML.
                scheduler = ASNScheduler.GetSchedulerFromString(XElement.Load(scheduleFilename).ToString());
                File.Delete(scheduleFilename);
                if (triggers.ContainsKey(scheduler.ScheduleId))
                {
                    triggers[scheduler.ScheduleId].Close();
                    triggers[scheduler.ScheduleId].Enabled = false;
                    triggers[scheduler.ScheduleId].Dispose();
                    triggers.Remove(scheduler.ScheduleId);
                }
                result = true;
            }
            return result;
        }

        public static List<ASNScheduler> GetAllSchedules(String targetDomain)
        {
            List<ASNScheduler> results = new List<ASNScheduler>();
            // GetScheduleFolder creates the folder, so the existence check passes and an empty
            // folder yields an empty list.
            String scheduleFilename = GetScheduleFolder(targetDomain);
            if (Directory.Exists(scheduleFilename))
            {
                foreach (String scheduleFile in Directory.GetFiles(scheduleFilename, "*.xml"))
                {
                    try
                    {
                        XElement element = XElement.Load(scheduleFile);
                        ASNScheduler result = ASNScheduler.GetSchedulerFromString(element.ToString());
                        results.Add(result);
                    }
                    catch { }
                }
            }
            return results;
        }

        /// <summary>
        /// Adds the name of every WeekDay value that shares at least one bit with code, in
        /// Enum.GetValues order; a member whose value is zero never matches.
        /// </summary>
        public static List<string> GetDaysFromCode(int code)
        {
            List<string> Days = new List<string>();
            foreach (WeekDay Day in Enum.GetValues(typeof(WeekDay)))
            {
                if ((code & (int)Day) != 0)
                {
                    Days.Add(Day.ToString());
                }
            }
            return Days;
        }

        /// <summary>
        /// Sums the parsed flag values, so a name listed twice is counted twice; for a flag worth
        /// 4, two copies add 8 instead of 4. Enum.Parse is case-sensitive here and throws
        /// ArgumentException for an unknown name.
        /// </summary>
        public static int GetDaysCodeFromDays(List<string> days)
        {
            int Code = 0;
            WeekDay Day;
            foreach (string day in days)
            {
                Day = (WeekDay)Enum.Parse(typeof(WeekDay), day.Trim());
                Code += (int)Day;
            }
            return Code;

        }

        /// <summary>
        /// Same bit test as GetDaysFromCode, applied to MonthlyWeeks.
        /// </summary>
        public static List<string> GetWeeksFromCode(int code)
        {
            List<string> Weeks = new List<string>();
            foreach (MonthlyWeeks Day in Enum.GetValues(typeof(MonthlyWeeks)))
            {
                if ((code & (int)Day) != 0)
                {
                    Weeks.Add(Day.ToString());
                }
            }
            return Weeks;
        }

        /// <summary>
        /// Trims each entry and adds its MonthlyWeeks value, so duplicates add twice and unknown
        /// names throw.
        /// </summary>
        public static int GetWeeksCodeFromWeeks(List<string> weeks)
        {
            int Code = 0;
            MonthlyWeeks Week;
            foreach (string day in weeks)
            {
                Week = (MonthlyWeeks)Enum.Parse(typeof(MonthlyWeeks), day.Trim());
                Code += (int)Week;
            }
            return Code;

        }

        /// <summary>
        /// Same bit test as GetDaysFromCode, applied to MonthsOfYear.
        /// </summary>
        public static List<string> GetMonthsFromCode(int code)
        {
            List<string> Days = new List<string>();
            foreach (MonthsOfYear Day in Enum.GetValues(typeof(MonthsOfYear)))
            {
                if ((code & (int)Day) != 0)
                {
                    Days.Add(Day.ToString());
                }
            }
            return Days;
        }

        /// <summary>
        /// Same summing as GetDaysCodeFromDays, applied to MonthsOfYear names.
        /// </summary>
        public static int GetMonthsCodeFromMonths(List<string> months)
        {
            int Code = 0;
            MonthsOfYear Day;
            foreach (string day in months)
            {
                Day = (MonthsOfYear)Enum.Parse(typeof(MonthsOfYear), day.Trim());
                Code += (int)Day;
            }
            return Code;
        }
    }
}
