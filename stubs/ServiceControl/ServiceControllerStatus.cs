// Stands in for System.ServiceProcess.ServiceControllerStatus (System.ServiceProcess.dll), the
// framework's values; this host's services are only ever Running or Stopped.
namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }
}
