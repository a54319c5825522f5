using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.Windows.Forms;
using GeneralLib.Install;
using SelfServiceComman;
using ValriRix;

namespace ServiceController
{
    /// <summary>
    /// The Form1 steps and handlers its designer and other pieces wire: install, start / stop, restart with a new TCP port.
    /// </summary>
    public partial class Form1
    {
        /// <summary>
        /// The setup view (service not installed) gives the tab row no height: the tab pages go to the free row below it.
        /// </summary>
        private void BuildTabs()
        {
            StepTableLayout.SetRow(MainTabControl, 4);
        }

        private void ReloadDetails(object sender, EventArgs e)
        {
            LoadServiceDetails();
        }

        /// <summary>
        /// Installs the service with the port entered, starts it and shows it once it runs.
        /// </summary>
        private void PollServiceState(object sender, EventArgs e)
        {
            if (SaveServiceSettings())
                WinServiceInstallUtil.StartService(SSCommanVariables.ServiceName);
            LoadServiceDetails();
        }

        /// <summary>
        /// The setup button: installs the service.
        /// </summary>
        private void HandleLoad(object sender, EventArgs e)
        {
            ShowProgress(sender, e);
        }

        private void ShowProgress(object sender, EventArgs e)
        {
            progressForm = new FormProgress("Installing the service...", false);
            mainWorker.RunWorkerAsync();
            FormBase.ShowChildDialog(this, progressForm);
        }

        /// <summary>
        /// Starts the service when it is stopped, stops it when it runs.
        /// </summary>
        private void RefreshServiceStatus(object sender, EventArgs e)
        {
            progressForm = new FormProgress(WinServiceInstallUtil.GetServiceStatus(SSCommanVariables.ServiceName) == ServiceState.Running ? "Stopping the service..." : "Starting the service...", false);
            removeWorker.RunWorkerAsync();
            FormBase.ShowChildDialog(this, progressForm);
        }

        private void RunSecondaryWork(object sender, DoWorkEventArgs e)
        {
            System.ServiceProcess.ServiceController sController = new System.ServiceProcess.ServiceController(SSCommanVariables.ServiceName);
            if (sController.Status == ServiceControllerStatus.Running)
                sController.Stop();
            else
                sController.Start();
        }

        private void CompleteLoad(object sender, RunWorkerCompletedEventArgs e)
        {
            progressForm.Hide();
            if (e.Error != null)
                ErrorTextBox.Text = e.Error.Message;
            LoadServiceDetails();
        }

        /// <summary>
        /// Checks the TCP port entered for the installed service.
        /// </summary>
        private void HandleInstallClick(object sender, EventArgs e)
        {
            RefreshTcpPortStatus(sender, e);
        }

        private void MarkChanged(object sender, EventArgs e)
        {
            hasChanges = TcpPortTextBox.Focused;
        }

        /// <summary>
        /// Saves the new TCP port and restarts the service with it.
        /// </summary>
        private void HandleSaveClick(object sender, EventArgs e)
        {
            progressForm = new FormProgress("Restarting the service...", false);
            restartWorker.RunWorkerAsync();
            FormBase.ShowChildDialog(this, progressForm);
        }

        private void ConfirmRestart(object sender, EventArgs e)
        {
            if (MessageBox.Show(string.Format("Restart the service with TCP port {0}?", TcpPortTextBox.Text), SSCommanVariables.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                HandleSaveClick(sender, e);
        }

        private void RunMainWork(object sender, DoWorkEventArgs e)
        {
            Invoke(new Func<bool>(RestartServiceWithPort));
        }

        private void FinishProgress(object sender, RunWorkerCompletedEventArgs e)
        {
            progressForm.Hide();
        }

        /// <summary>
        /// Once shown: the details again, as they are now.
        /// </summary>
        private void RunSharedWork(object sender, DoWorkEventArgs e)
        {
            Invoke(new EventHandler(ReloadDetails));
        }

        private void ConfirmClose(object sender, FormClosingEventArgs e)
        {
            if (hasChanges && MessageBox.Show("The new TCP port is not applied yet. Close anyway?", SSCommanVariables.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                e.Cancel = true;
        }
    }
}
