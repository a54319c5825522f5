using System.Drawing;
using System.Windows.Forms;

namespace ValriRix
{
    /// <summary>
    /// Small dialog shown (FormBase.ShowChildDialog) while a background job runs; the job closes or hides it.
    /// </summary>
    public class FormProgress : FormBase
    {
        private Label lblProgress = new Label();
        private ProgressBar progressBar = new ProgressBar();

        /// <param name="progressText">Text shown above the bar.</param>
        /// <param name="cancellable">Whether the user may close the dialog before the job ends.</param>
        public FormProgress(string progressText, bool cancellable)
        {
            lblProgress.Text = progressText;
            lblProgress.Dock = DockStyle.Fill;
            lblProgress.TextAlign = ContentAlignment.MiddleCenter;
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.Dock = DockStyle.Bottom;
            Controls.Add(lblProgress);
            Controls.Add(progressBar);
            ClientSize = new Size(300, 70);
            ControlBox = cancellable;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = progressText;
        }

        /// <summary>
        /// Hiding the dialog ends its ShowDialog, as on Windows (Mono's modal loop would go on).
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible && Modal)
                DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Ends the dialog. Mono ignores Close() of a modal dialog that is not yet the active form (a job that ends
        /// at once closes it before the window manager activates it); its DialogResult ends it, as Close does on Windows.
        /// </summary>
        public new void Close()
        {
            if (Modal)
                DialogResult = DialogResult.Cancel;
            else
                base.Close();
        }

        /// <summary>
        /// Replaces the progress text (call on the UI thread).
        /// </summary>
        public string SetProgressText
        {
            set { lblProgress.Text = value; }
        }
    }
}
