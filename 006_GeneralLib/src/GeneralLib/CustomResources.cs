namespace GeneralLib
{
    /// <summary>
    /// Messages of the GeneralLib settings classes.
    /// </summary>
    internal static class CustomResources
    {
        public const string SuccessMessage = "Saved successfully.";
    }
}
