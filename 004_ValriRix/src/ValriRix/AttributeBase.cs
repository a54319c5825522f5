/*
 * Abstract base for user controls that each edit one attribute. Subclasses load an
 * ADPropertyParameters value, return it as a key/value pair or as a temporary parameters object,
 * and report whether an update is needed. The constructor calls ProtectionRuntime.Initialize, sets
 * single-object view mode, then names the control and routes its painting to
 * FormBase.PaintTextBoxes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GeneralLib.DesktopControls;
using System.Runtime.CompilerServices;


namespace ValriRix
{
	public abstract class AttributeBase : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Kept for subclasses to fill; no code in this base class assigns it.
		/// </summary>
		protected ADPropertyParameters AttrPar;
		public PropertyWindowMode propertyMode;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = ProtectedStrings.Get(20);
            this.Paint += new PaintEventHandler(MonitorControl_Paint);
            this.ResumeLayout(false);
        }

        private void MonitorControl_Paint(object sender, PaintEventArgs e)
        {
            FormBase.PaintTextBoxes(sender as Control, e);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected AttributeBase()
        {
            disEvents();
            propertyMode = PropertyWindowMode.SingleObjectView;
            InitializeComponent();
        }


		public abstract void LoadAttribute(ADPropertyParameters attr);
		public abstract KeyValuePair<string, object> GetAttribute();
		public abstract ADPropertyParameters GetAttributeAsTemp();
		public abstract bool NeedUpdate();

        #region LocalObfuscation
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void disEvents()
        {
            ProtectionRuntime.Initialize();
        }
        #endregion
	}
}
