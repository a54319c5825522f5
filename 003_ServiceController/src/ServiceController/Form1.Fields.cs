/*
 * Declares the state of a Windows Forms window that controls a Windows service. That state covers
 * background workers for long-running jobs, two change flags, references to a progress form and a
 * scope-management form, a missing-configuration holder, and the panels, labels, text boxes, radio
 * buttons, buttons and tabs of its layout. Its one method, Dispose, releases the form's component
 * container and then hands off to the base form's own cleanup.
 */
using System;
using System.Windows.Forms;
using System.ServiceProcess;
using GeneralLib;
using GeneralLib.FormUtil;
using GeneralLib.ExUtil;
using GeneralLib.SecurityUtil;
using ValriRix;
using ADLibrary;
using SelfServiceComman;
using GardaLinPMService;
using GardaLinPMService.ClassDefinition;

namespace ServiceController
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : ValriRix.FormBase
	{
		#region FormDesigner - DO NOT CHANGE MANUALLY!

		#region Fields

		/// <summary>
		/// A BackgroundWorker runs its DoWork handler on a thread-pool thread, so the jobs held in
		/// these fields do not block the UI thread. When a job is started from the UI thread, its
		/// progress and completion events are raised back on that thread.
		/// </summary>
		private System.ComponentModel.BackgroundWorker installWorker;

		private System.ComponentModel.BackgroundWorker mainWorker;

		private System.ComponentModel.BackgroundWorker statusWorker;

		/// <summary>
		/// Like isDirty below, this starts as false, the default for an unassigned bool field.
		/// </summary>
		private bool hasChanges;

		private FormProgress progressForm;

		private FormNewScopeManagement ScopeManagementForm;

		private SelfServiceComman.MissingConfiguration missingConfig;

		private bool isDirty;

		private System.Windows.Forms.TableLayoutPanel MainTableLayout;

		private System.Windows.Forms.Label statusLabel;

		private System.Windows.Forms.Panel leftPanel;

		private System.Windows.Forms.Panel ConfigPanel;

		private System.Windows.Forms.RadioButton localServiceRadio;

		private System.Windows.Forms.TextBox PortTextBox;

		private System.Windows.Forms.Label PortLabel;

		private System.Windows.Forms.RadioButton manualStartRadio;

		private System.Windows.Forms.Button StartButton;

		private System.Windows.Forms.Button StopButton;

		private System.Windows.Forms.Label versionLabel;

		private System.Windows.Forms.Label passwordLabel;

		private System.Windows.Forms.Label ServiceStatusLabel;

		private System.Windows.Forms.Label portLabel;

		private System.Windows.Forms.Button applyButton;

		private System.Windows.Forms.Button UninstallButton;

		private System.Windows.Forms.TabPage scopeTab;

		private System.Windows.Forms.Panel ServicePanel;

		private System.Windows.Forms.Label TcpPortLabel;

		private System.Windows.Forms.TextBox TcpPortTextBox;

		private System.Windows.Forms.Label displayNameLabel;

		private System.Windows.Forms.Panel SettingsPanel;

		private System.Windows.Forms.Label HostNameLabel;

		private System.Windows.Forms.Label DisplayNameLabel;

		private System.ComponentModel.BackgroundWorker removeWorker;

		private System.Windows.Forms.TableLayoutPanel StepTableLayout;

		private System.Windows.Forms.Panel startupPanel;

		private System.Windows.Forms.Button ConnectButton;

		private System.Windows.Forms.Button CancelSettingsButton;

		private System.Windows.Forms.Button ServiceToggleButton;

		private System.Windows.Forms.Label ProgressLabel;

		private System.Windows.Forms.Panel ProgressPanel;

		private System.Windows.Forms.RadioButton defaultThemeRadio;

		private System.Windows.Forms.RadioButton ManualModeRadio;

		private System.Windows.Forms.RadioButton GeneralModeRadio;

		private System.Windows.Forms.Label MessageLabel;

		private System.Windows.Forms.Button installButton;

		private System.Windows.Forms.TextBox HostNameTextBox;

		private System.Windows.Forms.TextBox DisplayNameTextBox;

		private System.Windows.Forms.TextBox ServiceStatusTextBox;

		private System.Windows.Forms.TextBox ErrorTextBox;

		private System.Windows.Forms.Label ErrorLabel;

		private UCDBConfiguration DatabaseConfigControl;

		private System.ComponentModel.BackgroundWorker dependencyWorker;

		private System.ComponentModel.BackgroundWorker restartWorker;

		private GeneralLib.FormUtil.ASNTabControl MainTabControl;

		private System.Windows.Forms.TabPage generalTab;

		private System.Windows.Forms.TabPage advancedTab;

		private DesignSafeControls.DesignSafeTabControl configSnapshot;

		/// <summary>
		/// Because this field is static, one handler reference is shared by every Form1 instance
		/// rather than held per window. It starts as null.
		/// </summary>
		private static System.EventHandler sharedHandler;

		#endregion
		#endregion Fields

		#region Other members

		#region Methods

		/// <summary>
		/// NoInlining stops the JIT from inlining Dispose into its callers, so it always runs in
		/// its own stack frame.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.
			MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// disposing is true only on an explicit Dispose call, not on the finalizer path. The
			// null check skips the release when no component container exists.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// This runs on both paths, so the base form does its own cleanup whether or not the
			// container was released.
			base.Dispose(disposing);
		}

		#endregion Methods

		#endregion Other members
	}
}
