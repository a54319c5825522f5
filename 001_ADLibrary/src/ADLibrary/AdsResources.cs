namespace ADLibrary
{
    /// <summary>
    /// Status texts of the directory updates (ADObjectCreationUtil); the service reads a result starting with "error" as failed.
    /// </summary>
    internal static class AdsResources
    {
        /// <summary>{0}: attribute name, {1}: new line</summary>
        internal const string ADDirectMgmt_UpdateAttributeTemplate = "Attribute {0} is updated successfully.{1}";

        /// <summary>{0}: attribute name, {1}: reason, {2}: new line</summary>
        internal const string ADDirectMgmt_UpdateAttributeError = "error: updating attribute {0} failed: {1}{2}";

        internal const string ADObjectCreationUtil_UpdateObjects_Updation_Success = "Object is updated successfully.";
    }
}
