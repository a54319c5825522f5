/*
 * Abstract base for a scheduled task that holds a daily run hour and minute plus a start and end
 * time, and leaves computing the next run and serializing itself to subclasses.
 */
using System;

namespace GeneralLib.SchedulerUtil
{
    public abstract class ScheduleBase
    {
        public int RunHour;
        public int RunMinute;
        public DateTime StartTime;
        public DateTime EndTime;

        /// <summary>
        ///     返回下一次运行时间
        /// </summary>
        /// <param name="nextRun"></param>
        /// <param name="status">当前计划任务的状态</param>
        /// <returns>距离下一次运作所经过的时间</returns>
        public abstract double GetNextRun(out DateTime nextRun, out ScheduleStatus status);

        /// <summary>
        /// 获取当前临时文件存储的格式
        /// </summary>
        /// <returns></returns>
        public abstract string GetStringFromInstance();
    }
}
