/*
 * A System.Timers.Timer that carries one caller-defined object in Tag.
 */
using System.Timers;

namespace GeneralLib.SchedulerUtil
{
    public class ASNTimer : System.Timers.Timer
    {
        private object _tag = null;

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
    }
}
