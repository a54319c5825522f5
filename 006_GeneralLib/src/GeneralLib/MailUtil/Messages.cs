namespace GeneralLib.MailUtil
{
    /// <summary>
    /// Messages MailClient returns; Empty means the mail was sent.
    /// </summary>
    public static class Messages
    {
        public static readonly string Empty = string.Empty;
    }
}
