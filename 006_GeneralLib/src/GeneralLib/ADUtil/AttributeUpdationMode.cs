namespace GeneralLib.ADUtil
{
    /// <summary>
    /// What an object update does when one of the given attributes is missing on the object.
    /// </summary>
    public enum AttributeUpdationMode
    {
        AbortIfAttrbMissing,
        IgnoreAttrbMissing
    }
}
