using System;

namespace ValriRix
{
    /// <summary>
    /// Facts about the runtime the controls adapt their painting to.
    /// </summary>
    public static class BELLARIATools
    {
        public static readonly bool isMonoRuntime = Type.GetType("Mono.Runtime") != null;
    }
}
