namespace InitializerHost
{
    /// <summary>
    /// The obfuscator's module initializer: nothing to set up here.
    /// </summary>
    internal static class VAyFEUTUAYB5fu7SOt
    {
        public static void ldHtrdEzW3Jjq()
        {
        }
    }
}
