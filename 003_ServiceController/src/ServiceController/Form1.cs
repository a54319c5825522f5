/*
 * Windows Forms screen that checks entered port numbers and reports on a Windows service. The
 * constructor builds the layout, makes the display boxes read-only and themes the radio buttons.
 * Each port handler parses its text box, passes the number to IISUtil.GetUnusedSitePort and
 * colours its label by whether the returned port matches. The service handler reads the status
 * through ServiceController and WinServiceInstallUtil and sets which buttons are enabled.
 * BackgroundWorker handlers send their work back to the UI thread with Invoke and hide
 * progressForm when they complete.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ValriRix;
using GeneralLib.Install;
using GeneralLib.WebServerUtil;
using ResourceStrings;
using SelfServiceComman;

namespace ServiceController
{
    public partial class Form1 : FormBase
    {
        public Form1()
        {
            BuildLayout();

            // These boxes only show values that code writes, so the user cannot edit them.
            ServiceStatusTextBox.ReadOnly = DisplayNameTextBox.ReadOnly = HostNameTextBox.ReadOnly = true;

            // With a flat appearance, a checked radio button takes the grid's selected-cell
            // colour, so the selection matches the theme.
            GeneralModeRadio.FlatAppearance.CheckedBackColor = themeManager.DataGridViewSelectedCellBackColor;
            defaultThemeRadio.FlatAppearance.CheckedBackColor = themeManager.DataGridViewSelectedCellBackColor;
            ManualModeRadio.FlatAppearance.CheckedBackColor = themeManager.DataGridViewSelectedCellBackColor;
        }

        #region Event Handlers

        private void HandlePaint(object sender, PaintEventArgs e)
        {
            DrawBackground(sender, e);
        }

        private void UpdateApplyState(object sender, EventArgs e)
        {
            // This handler only disables the controls; re-enabling them happens in
            // UpdateManualState.
            if (localServiceRadio.Checked)
            {
                applyButton.Enabled = PortTextBox.Enabled = false;
            }
        }

        private void UpdateManualState(object sender, EventArgs e)
        {
            if (manualStartRadio.Checked)
            {
                applyButton.Enabled = PortTextBox.Enabled = true;
            }
        }

        private void RefreshStatus(object sender, EventArgs e)
        {
            // Non-numeric or out-of-range text, such as "abc" or "99999999999", sets the error box
            // and leaves the label unchanged.
            if (!int.TryParse(PortTextBox.Text, out int port))
            {
                ErrorTextBox.Text = Lookup.c19RpeBSMc(9942);
                return;
            }

            int resolvedPort = IISUtil.GetUnusedSitePort(port);

            // For example, entering 80 with a returned 8080 shows a red label formatted with both
            // numbers, while a returned 80 shows a black label with 80 only.
            if (port != resolvedPort)
            {
                PortLabel.ForeColor = Color.Red;
                PortLabel.Text = string.Format(Lookup.c19RpeBSMc(9854), port, resolvedPort);
            }
            else
            {
                PortLabel.ForeColor = Color.Black;
                PortLabel.Text = string.Format(Lookup.c19RpeBSMc(9744), port);
            }
        }

        /// <summary>
        /// Same flow as RefreshStatus, applied to the TCP port box and label with its own message
        /// ids.
        /// </summary>
        private void RefreshTcpPortStatus(object sender, EventArgs e)
        {
            if (!int.TryParse(TcpPortTextBox.Text, out int port))
            {
                ErrorTextBox.Text = Lookup.c19RpeBSMc(10204);
                return;
            }

            int resolvedPort = IISUtil.GetUnusedSitePort(port);

            if (port != resolvedPort)
            {
                TcpPortLabel.ForeColor = Color.Red;
                TcpPortLabel.Text = string.Format(Lookup.c19RpeBSMc(10116), port, resolvedPort);
            }
            else
            {
                TcpPortLabel.ForeColor = Color.Black;
                TcpPortLabel.Text = string.Format(Lookup.c19RpeBSMc(10002), port);
            }
        }

        private void RefreshServiceState(object sender, EventArgs e)
        {
            System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController(Lookup.c19RpeBSMc(10264));
            // Refresh discards the cached status, and the sleep then blocks the calling thread for
            // two seconds before Status is read.
            sc.Refresh();
            Thread.Sleep(2000);

            HostNameTextBox.Text = HostNameLabel.Text = sc.Status.ToString();

            ServiceState servStatus = WinServiceInstallUtil.GetServiceStatus(Lookup.c19RpeBSMc(10328));

            // Any other state leaves the label colour and button states as they were.
            if (servStatus == ServiceState.Stopped || servStatus == ServiceState.Running)
            {
                HostNameLabel.ForeColor = Color.Black;
                ServiceToggleButton.Enabled = true;
                UninstallButton.Enabled = false;
            }
        }

        #endregion

        #region Event delegates

        private void StartInstallWorker(object sender, EventArgs e)
        {
            // RunWorkerAsync throws InvalidOperationException if the worker is still busy.
            dependencyWorker.RunWorkerAsync();
        }

        private void ShowInstallProgress(object sender, DoWorkEventArgs e)
        {
            // DoWork runs off the UI thread, so Invoke runs ReloadDetails on the UI thread and
            // waits for it before the worker completes.
            Invoke(new EventHandler(ReloadDetails));
        }

        private void OnProgressClosed(object sender, RunWorkerCompletedEventArgs e)
        {
            progressForm.Hide();
        }

        private void InstallInBackground(object sender, DoWorkEventArgs e)
        {
            Invoke(new EventHandler(PollServiceState));
        }

        private void OnSetupFinished(object sender, RunWorkerCompletedEventArgs e)
        {
            progressForm.Hide();

            // Only the ServerSettings case moves to the second tab, selects the default theme and
            // relabels the cancel button.
            if (missingConfig == MissingConfiguration.ServerSettings)
            {
                MainTabControl.SelectedIndex = 1;
                defaultThemeRadio.Checked = true;
                CancelSettingsButton.Text = Lookup.c19RpeBSMc(10392);
            }
        }

        private void OnWorkerStarted(object sender, DoWorkEventArgs e)
        {
        }

        private void OnWorkerFinished(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        #endregion
    }
}
