/*
 * Splash form that starts the application. On Load it creates the main Form1, hooks that form's
 * FormClosed event and starts a BackgroundWorker. The worker waits two seconds off the UI thread,
 * then marshals two synchronous calls back to the UI thread: the first updates the status label
 * and loads service details into Form1, the second sets a final status text. When the worker
 * completes, Form1 is shown and this form is hidden, so this form still owns the message loop
 * until Form1's closing closes it. The remaining members are static wrappers, most of which cast
 * object arguments and forward a single framework call.
 */
using ServiceController;
using ServiceController.Properties;
using ResourceStrings;

namespace ServiceController
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using SelfServiceComman;
    using ADLibrary;
    using ValriRix;

    public partial class FormInitialize : FormBase
    {
        /// <summary>
        /// Set to null in the constructor and not assigned in InitializeComponent, so Dispose skips
        /// it while it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.LinkLabel exitLinkLabel;
        /// <summary>
        /// The real application window: created in Load, shown when the worker completes, and its
        /// FormClosed event closes this form.
        /// </summary>
        private Form1 mainForm;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // The null check guards the container assigned null in the constructor; base.Dispose
            // runs either way and disposes the form together with its child controls.
            if (disposing && components != null)
            {
                DisposeComponent(components);
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            if (!Lookup.BcmRRPR4pc(104))
            {
                return;
            }

            backgroundWorker = new System.ComponentModel.BackgroundWorker();
            statusLabel = new System.Windows.Forms.Label();
            exitLinkLabel = new System.Windows.Forms.LinkLabel();
            SuspendControlLayout(this);

            AddDoWorkHandler(backgroundWorker, new System.ComponentModel.DoWorkEventHandler(BackgroundWorker_DoWork));
            AddRunWorkerCompletedHandler(backgroundWorker, new System.ComponentModel.RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted));

            SetAutoSize(statusLabel, true);
            SetLocation(statusLabel, new System.Drawing.Point(159, 132));
            SetName(statusLabel, Lookup.c19RpeBSMc(13246));
            SetSize(statusLabel, new System.Drawing.Size(59, 13));
            SetTabIndex(statusLabel, 0);
            SetText(statusLabel, Lookup.c19RpeBSMc(13264));

            SetAutoSize(exitLinkLabel, true);
            SetLocation(exitLinkLabel, new System.Drawing.Point(378, 190));
            SetName(exitLinkLabel, Lookup.c19RpeBSMc(13296));
            SetSize(exitLinkLabel, new System.Drawing.Size(40, 13));
            SetTabIndex(exitLinkLabel, 1);
            SetTabStop(exitLinkLabel, true);
            SetText(exitLinkLabel, Lookup.c19RpeBSMc(13318));
            AddLinkClickedHandler(exitLinkLabel, new System.Windows.Forms.LinkLabelLinkClickedEventHandler(ExitLinkLabel_LinkClicked));

            SetAutoScaleDimensions(this, new System.Drawing.SizeF(6F, 13F));
            SetAutoScaleMode(this, System.Windows.Forms.AutoScaleMode.Font);
            SetBackgroundImage(this, GetStartupImage());
            SetBackgroundImageLayout(this, System.Windows.Forms.ImageLayout.Stretch);
            SetClientSize(this, new System.Drawing.Size(430, 212));
            AddControl(GetControls(this), exitLinkLabel);
            AddControl(GetControls(this), statusLabel);
            SetFormBorderStyle(this, System.Windows.Forms.FormBorderStyle.None);
            SetFormName(this, Lookup.c19RpeBSMc(13334));
            SetText(this, Lookup.c19RpeBSMc(13366));
            AddLoadHandler(this, new System.EventHandler(FormInitialize_Load));
            ResumeControlLayout(this, false);
            PerformControlLayout(this);
        }

        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FormInitialize()
        {
            InitializeRuntime();
            components = null;
            mainForm = null;
            InitializeInstance(this);
            // Order is module initializer, field reset, instance setup, then InitializeComponent.
            // When Lookup.BcmRRPR4pc(104) is false, InitializeComponent returns before creating
            // controls or attaching Load, which leaves statusLabel, exitLinkLabel and
            // backgroundWorker null.
            InitializeComponent();
        }

        /// <summary>
        /// Runs on the UI thread when the form first loads; Form1 is constructed here but stays
        /// hidden until the worker has finished.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FormInitialize_Load(object e, System.EventArgs o)
        {
            mainForm = new Form1();
            // When Form1 closes, this hidden splash form is closed too, and because it is the form
            // passed to Application.Run, that ends the message loop.
            AddFormClosedHandler(mainForm, new System.Windows.Forms.FormClosedEventHandler(MainForm_FormClosed));
            SetText(statusLabel, Lookup.c19RpeBSMc(13398));
            // RunWorkerAsync captures the UI thread's synchronization context, so
            // RunWorkerCompleted later fires back on this thread.
            StartWorker(backgroundWorker);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MainForm_FormClosed(object e, System.Windows.Forms.FormClosedEventArgs o)
        {
            CloseForm(this);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BackgroundWorker_DoWork(object e, System.ComponentModel.DoWorkEventArgs o)
        {
            // Sleeping here blocks only the worker thread, so the splash stays responsive for at
            // least 2000 ms before loading begins.
            SleepMilliseconds(2000);

            // Invoke blocks until the UI thread has run the handler. For an EventHandler passed
            // without arguments, WinForms supplies this control as the sender and EventArgs.Empty.
            // Form1 is a control created on the UI thread, so its loading is marshalled there
            // rather than run on this thread.
            InvokeOnControl(this, new System.EventHandler(LoadMainFormDetails));

            // Runs only after LoadMainFormDetails has returned, because the previous Invoke is
            // synchronous. If that call throws, the exception propagates out of DoWork and this
            // line is skipped.
            InvokeOnControl(this, new System.EventHandler(ShowLoadedStatus));
        }

        /// <summary>
        /// When DoWork threw, BackgroundWorker still raises this event and carries the exception in
        /// o.Error. This handler does not read o.Error and shows Form1 in every case.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BackgroundWorker_RunWorkerCompleted(object e, System.ComponentModel.RunWorkerCompletedEventArgs o)
        {
            ShowControl(mainForm);

            // Hide rather than Close, because this form owns the message loop started by
            // Application.Run and closing it would end the application. It is closed later through
            // Form1's FormClosed handler.
            HideControl(this);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExitLinkLabel_LinkClicked(object e, System.Windows.Forms.LinkLabelLinkClickedEventArgs o)
        {
            // Clicking can happen while the worker is still sleeping or loading, and
            // Application.Exit closes all open forms and ends the message loop regardless.
            ExitApplication();
        }

        /// <summary>
        /// Called on the UI thread through Control.Invoke, and the worker thread waits until this
        /// method returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadMainFormDetails(object e, System.EventArgs o)
        {
            SetText(statusLabel, Lookup.c19RpeBSMc(13448));

            RefreshMainForm(mainForm);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowLoadedStatus(object e, System.EventArgs o)
        {
            SetText(statusLabel, Lookup.c19RpeBSMc(13504));
        }

        /// <summary>
        /// Each static helper casts its object arguments to the concrete framework type and
        /// forwards the call, so passing the wrong type throws InvalidCastException at the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeComponent(object e)
        {
            ((System.IDisposable)e).Dispose();
        }

        /// <summary>
        /// Paired with ResumeControlLayout and PerformControlLayout at the end of
        /// InitializeComponent, so the children are laid out once instead of after every property
        /// change.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SuspendControlLayout(object e)
        {
            ((System.Windows.Forms.Control)e).SuspendLayout();
        }

        /// <summary>
        /// DoWork handlers run on a thread-pool thread, so they may reach controls only through
        /// Invoke, as BackgroundWorker_DoWork does.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddDoWorkHandler(object e, object o)
        {
            ((System.ComponentModel.BackgroundWorker)e).DoWork += (System.ComponentModel.DoWorkEventHandler)o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddRunWorkerCompletedHandler(object e, object o)
        {
            ((System.ComponentModel.BackgroundWorker)e).RunWorkerCompleted += (System.ComponentModel.RunWorkerCompletedEventHandler)o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoSize(object e, bool o)
        {
            ((System.Windows.Forms.Control)e).AutoSize = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocation(object e, System.Drawing.Point o)
        {
            ((System.Windows.Forms.Control)e).Location = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetName(object e, object o)
        {
            ((System.Windows.Forms.Control)e).Name = (string)o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSize(object e, System.Drawing.Size o)
        {
            ((System.Windows.Forms.Control)e).Size = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabIndex(object e, int o)
        {
            ((System.Windows.Forms.Control)e).TabIndex = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetText(object e, object o)
        {
            ((System.Windows.Forms.Control)e).Text = (string)o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabStop(object e, bool o)
        {
            ((System.Windows.Forms.LinkLabel)e).TabStop = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddLinkClickedHandler(object e, object o)
        {
            ((System.Windows.Forms.LinkLabel)e).LinkClicked += (System.Windows.Forms.LinkLabelLinkClickedEventHandler)o;
        }

        /// <summary>
        /// With AutoScaleMode.Font, the 6x13 dimensions set in InitializeComponent are compared
        /// with the current font's size to scale the form's layout.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleDimensions(object e, System.Drawing.SizeF o)
        {
            ((System.Windows.Forms.ContainerControl)e).AutoScaleDimensions = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleMode(object e, System.Windows.Forms.AutoScaleMode o)
        {
            ((System.Windows.Forms.ContainerControl)e).AutoScaleMode = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStartupImage()
        {
            // Used as the splash background, stretched over the 430x212 client area set in
            // InitializeComponent.
            return ServiceController.Properties.Resources.apmstartup;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetBackgroundImage(object e, object o)
        {
            ((System.Windows.Forms.Control)e).BackgroundImage = (System.Drawing.Image)o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetBackgroundImageLayout(object e, System.Windows.Forms.ImageLayout o)
        {
            ((System.Windows.Forms.Control)e).BackgroundImageLayout = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetClientSize(object e, System.Drawing.Size o)
        {
            ((System.Windows.Forms.Form)e).ClientSize = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetControls(object e)
        {
            // Returned as object so it can be handed straight back to AddControl, which casts it
            // to Control.ControlCollection.
            return ((System.Windows.Forms.Control)e).Controls;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControl(object e, object o)
        {
            ((System.Windows.Forms.Control.ControlCollection)e).Add((System.Windows.Forms.Control)o);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormBorderStyle(object e, System.Windows.Forms.FormBorderStyle o)
        {
            ((System.Windows.Forms.Form)e).FormBorderStyle = o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormName(object e, object o)
        {
            ((System.Windows.Forms.Control)e).Name = (string)o;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddLoadHandler(object e, object o)
        {
            ((System.Windows.Forms.Form)e).Load += (System.EventHandler)o;
        }

        /// <summary>
        /// Called with false so ResumeLayout skips an immediate layout pass, which the following
        /// PerformControlLayout then performs once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayout(object e, bool o)
        {
            ((System.Windows.Forms.Control)e).ResumeLayout(o);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void PerformControlLayout(object e)
        {
            ((System.Windows.Forms.Control)e).PerformLayout();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeRuntime()
        {
            InitializerHost.ModuleInitializer.Initialize();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddFormClosedHandler(object e, object o)
        {
            ((System.Windows.Forms.Form)e).FormClosed += (System.Windows.Forms.FormClosedEventHandler)o;
        }

        /// <summary>
        /// RunWorkerAsync throws InvalidOperationException if the worker is already busy, and Load
        /// is its only caller here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StartWorker(object e)
        {
            ((System.ComponentModel.BackgroundWorker)e).RunWorkerAsync();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseForm(object e)
        {
            ((System.Windows.Forms.Form)e).Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SleepMilliseconds(int e)
        {
            System.Threading.Thread.Sleep(e);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeOnControl(object e, object o)
        {
            // Control.Invoke returns the delegate's return value, which is null for the void
            // EventHandler delegates passed by DoWork, and DoWork ignores the result.
            return ((System.Windows.Forms.Control)e).Invoke((System.Delegate)o);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ShowControl(object e)
        {
            ((System.Windows.Forms.Control)e).Show();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void HideControl(object e)
        {
            ((System.Windows.Forms.Control)e).Hide();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ExitApplication()
        {
            // Closes every open form, including the hidden splash and Form1, and makes
            // Application.Run in Main return.
            Application.Exit();
        }

        /// <summary>
        /// Only caller is LoadMainFormDetails, so Form1.LoadServiceDetails always runs on the UI
        /// thread.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RefreshMainForm(object e)
        {
            ((Form1)e).LoadServiceDetails();
        }
    }
}
