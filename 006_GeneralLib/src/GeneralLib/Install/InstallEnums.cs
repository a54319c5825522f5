namespace GeneralLib.Install
{
    /// <summary>
    /// State of a Windows service: the values of System.ServiceProcess.ServiceControllerStatus, and NotInstalled.
    /// </summary>
    public enum ServiceState
    {
        NotInstalled = 0,
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    /// <summary>
    /// Whom an installation is registered for.
    /// </summary>
    public enum InstallMode
    {
        LocalMachine,
        CurrentUser
    }
}
