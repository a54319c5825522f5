/*
 * Entry point: it enables visual styles and sets the text-rendering default before any window
 * exists, as SetCompatibleTextRenderingDefault requires. It then runs the module initializer,
 * assigns the shared form icon and runs FormInitialize's message loop until that form closes.
 */
using SelfServiceComman;

namespace Bootstrap
{
    using System;
    using System.Windows.Forms;
    using SelfServiceComman;
    using ValriRix;

    static class Program
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.STAThread()]
        private static void Main()
        {
            Application.EnableVisualStyles();

            Application.SetCompatibleTextRenderingDefault(false);

            InitializerHost.ModuleInitializer.Initialize();

            FormBase.FormIco = ServiceController.Properties.Resources.apm;

            Application.Run(new ServiceController.FormInitialize());
        }
    }
}
