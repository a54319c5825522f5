namespace ISSManager.HelpdeskLib
{
    /// <summary>
    /// Which help-desk records a report reads (HelpDeskReportFilter.GetHelpDeskReport)
    /// </summary>
    public enum HDReqData
    {
        Requests,
        ProcessReports,
        Notification,
        OnLineNotifications = Notification
    }
}
