namespace InitializerHost
{
    /// <summary>
    /// The obfuscator's module initializer: nothing to set up here.
    /// </summary>
    internal static class ModuleInitializer
    {
        public static void Initialize()
        {
        }
    }
}
