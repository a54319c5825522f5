/*
 * Shows and changes the state of one Windows service from the form. LoadServiceDetails reads the
 * saved settings and the service state, then switches the form between an installed-service view
 * and an install layout. SaveServiceSettings writes the port from PortTextBox to the settings XML,
 * installs the service and registers the application. RestartServiceWithPort writes the port from
 * TcpPortTextBox, then stops and starts the installed service. All three use the same settings
 * file path, and both save paths update the missingConfig, hasChanges and DialogResult state that
 * LoadServiceDetails also sets, while HandleDigitKeyPress is a key filter that lets only digits
 * and backspace through.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.ServiceProcess;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using GeneralLib.Install;
using GeneralLib.RegUtil;
using System.Net.NetworkInformation;
using SelfServiceComman;
namespace ServiceController
{
    public partial class Form1
    {
        /// <summary>
        /// Picks one of two layouts from the state reported for the service name: an installed view
        /// when it is Stopped, Paused or Running, and an install layout otherwise. Any exception
        /// inside the try is swallowed, so the form keeps whatever controls were already set before
        /// the failure.
        /// </summary>
        public void LoadServiceDetails()
        {
            ServiceSetting ss = ServiceSetting.Load(SSCommanVariables.InstallationPath + SSCommanVariables.ServiceSettingsXmlFileName);
            // With no settings file loaded, the port shown falls back to 8884; otherwise it is the
            // saved TcpPort.
            int port = ss == null ? 8884 : ss.TcpPort;
            try
            {
                ServiceState oState = WinServiceInstallUtil.GetServiceStatus(SSCommanVariables.ServiceName);
                // Any state other than these three takes the install layout in the else branch.
                if (oState == ServiceState.Stopped || oState == ServiceState.Paused || oState == ServiceState.Running)
                {
                    // Uninstall is offered only while Running, and the toggle only while Stopped
                    // or Paused, so exactly one of the two is enabled in this branch.
                    this.UninstallButton.Enabled = ServiceState.Running == oState;
                    this.ServiceToggleButton.Enabled = (ServiceState.Stopped == oState || ServiceState.Paused == oState);
                    System.ServiceProcess.ServiceController sController = new System.ServiceProcess.ServiceController(SSCommanVariables.ServiceName);
                    this.ServiceStatusLabel.Text = this.ServiceStatusTextBox.Text = sController.ServiceName;
                    this.DisplayNameLabel.Text = this.DisplayNameTextBox.Text = sController.DisplayName;
                    this.HostNameLabel.ForeColor = Color.Green;
                    this.HostNameLabel.Text = this.HostNameTextBox.Text = sController.Status.ToString();
                    this.TcpPortTextBox.Text = port.ToString();
                    this.ServicePanel.Visible = true;
                    this.ConfigPanel.Visible = false;
                    this.MainTableLayout.RowStyles[1].Height = 270f;
                    // The second tab is cleared before a new UCScopes is added, so repeated calls
                    // replace the scopes control instead of stacking copies.
                    this.MainTabControl.TabPages[1].Controls.Clear();
                    UCScopes uc = new UCScopes();
                    uc.Dock = DockStyle.Fill;
                    this.MainTabControl.TabPages[1].Controls.Add(uc);
                    uc.BringToFront();
                    this.ActiveControl = uc;
                    this.Height = 500;
                    this.TcpPortLabel.Text = string.Format("TCP Port : {0}", port);
                    // An installed service needs no TCP setup, hence NoNeed; the else branch sets
                    // ServiceTcpMissing and isDirty false instead.
                    isDirty = true;
                    missingConfig = MissingConfiguration.NoNeed;
                    this.ConnectButton.Visible = true;
                    this.ProgressLabel.Visible = false;
                }
                else
                {
                    this.ProgressLabel.Visible = true;
                    this.UninstallButton.Visible = false;
                    this.ProgressPanel.Visible = true;
                    this.GeneralModeRadio.Checked = true;
                    this.Height = 550;
                    this.ServiceToggleButton.Visible = false;
                    this.MessageLabel.Visible = true;
                    // These heights collapse row 3 and let row 4 take the remaining space as 100
                    // percent, while rows 2 and 3 of the main layout are collapsed to zero below.
                    this.StepTableLayout.RowStyles[0].Height = 20f;
                    this.StepTableLayout.RowStyles[1].Height = 30f;
                    this.StepTableLayout.RowStyles[2].Height = 50f;
                    this.StepTableLayout.RowStyles[3].Height = 0f;
                    this.StepTableLayout.RowStyles[4].SizeType = SizeType.Percent;
                    this.StepTableLayout.RowStyles[4].Height = 100f;
                    this.MainTableLayout.RowStyles[2].Height = 0f;
                    this.MainTableLayout.RowStyles[3].Height = 0f;
                    this.DatabaseConfigControl.Refresh();
                    this.SettingsPanel.Visible = false;
                    this.ErrorLabel.Visible = false;
                    this.CancelSettingsButton.Visible = true;
                    this.ConnectButton.Visible = false;
                    this.ScopeManagementForm.Visible = false;
                    BuildTabs();
                    this.StartButton.Visible = false;
                    this.StopButton.Visible = false;
                    this.ServiceStatusLabel.Text = this.ServiceStatusTextBox.Text = "Service not installed";
                    this.DisplayNameLabel.Text = this.DisplayNameTextBox.Text = "Not available";
                    this.HostNameLabel.ForeColor = Color.Red;
                    this.HostNameLabel.Text = this.HostNameTextBox.Text = "Not Installed";
                    this.PortTextBox.Text = port.ToString();
                    this.ServicePanel.Visible = false;
                    this.ConfigPanel.Visible = true;
                    // The button that cancels settings is relabelled Install for the not-installed
                    // case.
                    this.CancelSettingsButton.Text = "Install";
                    this.PortLabel.Text = string.Format("Port : {0}", port);
                    isDirty = false;
                    missingConfig = MissingConfiguration.ServiceTcpMissing;
                }
            }
            catch { };
        }
        /// <summary>
        /// Returns true only when the settings file was written and the service was installed and
        /// then reported Stopped or Paused. The order matters: if the settings save throws, it
        /// returns false before installing, so the service is never installed without the port on
        /// disk.
        /// </summary>
        private bool SaveServiceSettings()
        {
            bool b = false;
            ServiceSetting ss = ServiceSetting.Load(SSCommanVariables.InstallationPath + SSCommanVariables.ServiceSettingsXmlFileName);
            try
            {
                // Empty or non-numeric text throws FormatException here, which the outer catch
                // shows in red on MessageLabel and in ErrorTextBox; the method then returns false.
                int port = int.Parse(PortTextBox.Text);
                try
                {
                    if (ss == null)
                        ss = new ServiceSetting();
                    ss.TcpPort = port;
                    // The host is always written as the loopback address, whatever the file held
                    // before.
                    ss.Host = "127.0.0.1";
                    ss.Save(SSCommanVariables.InstallationPath + SSCommanVariables.ServiceSettingsXmlFileName);
                }
                catch (Exception ex)
                {
                    ErrorTextBox.Text = ex.ToString();
                    return b;
                }
                // Fixed two-second pauses around the install and the status query give the install
                // time to settle, adding six seconds to every call that gets past the save.
                System.Threading.Thread.Sleep(2000);
                WinServiceInstallUtil.Install(SSCommanVariables.ServiceName, SSCommanVariables.ApplicationName, SSCommanVariables.InstallationPath + "GardaLinPMService.exe", null, null);
                System.Threading.Thread.Sleep(2000);
                ServiceState oState = WinServiceInstallUtil.GetServiceStatus(SSCommanVariables.ServiceName);
                System.Threading.Thread.Sleep(2000);
                // A freshly installed service is expected not to be running yet, so a Running
                // state here counts as failure and b stays false.
                if (ServiceState.Stopped == oState || ServiceState.Paused == oState)
                {
                    ProgressLabel.Visible = false;
                    b = true;
                }
                // A registry failure only writes to ErrorTextBox; b stays true and the success UI
                // below still runs.
                try
                {
                    if (b)
                    {
                        Dictionary<string, string> dctServiceParameters = new Dictionary<string, string>();
                        // Invariant culture fixes the stored date format regardless of the
                        // machine's regional settings.
                        dctServiceParameters["Install Date"] = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                        dctServiceParameters["Version"] = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        dctServiceParameters["Virtual Directory Path"] = SSCommanVariables.InstallationPath.ToString();
                        RegUtils.RegisterApplication(SSCommanVariables.ApplicationName, InstallMode.LocalMachine.ToString(), dctServiceParameters);
                    }
                }
                catch (Exception ex)
                {
                    ErrorTextBox.Text = ex.ToString();
                }
                if (b)
                {
                    // After install, the configuration still needed is scopes and database, so
                    // missingConfig moves on from ServiceTcpMissing.
                    missingConfig = MissingConfiguration.ScopeAndDbConfigMissing;
                    HostNameLabel.ForeColor = Color.Green;
                    HostNameLabel.Text = oState.ToString();
                    ServicePanel.Visible = true;
                    ConfigPanel.Visible = false;
                    TcpPortTextBox.Text = port.ToString();
                    MessageLabel.ForeColor = Color.Green;
                    MessageLabel.Text = "Service reinstalled with the new tcp port. Please virify whether service is running on the given port.";
                    GeneralModeRadio.ForeColor = themeManager.LabelHeaderForeColor;
                    ManualModeRadio.Checked = true;
                    // Setting DialogResult closes the form when it was opened with ShowDialog.
                    DialogResult = DialogResult.OK;
                    hasChanges = false;
                }
            }
            catch (Exception ex)
            {
                MessageLabel.ForeColor = Color.Red;
                ErrorTextBox.Text = ex.ToString();
                MessageLabel.Text = ex.ToString();
            }
            return b;
        }
        /// <summary>
        /// Saves the port from TcpPortTextBox, then stops the service if it is not already stopped
        /// and starts it again. Saving comes first: if parsing or saving fails, the error goes to
        /// ErrorTextBox and the running service is not touched.
        /// </summary>
        private bool RestartServiceWithPort()
        {
            bool b = false;
            try
            {
                ServiceSetting ss = ServiceSetting.Load(SSCommanVariables.InstallationPath + SSCommanVariables.ServiceSettingsXmlFileName);
                System.ServiceProcess.ServiceController sController = new System.ServiceProcess.ServiceController(SSCommanVariables.ServiceName);
                try {
                if (ss == null)
                    ss = new ServiceSetting();
                // Empty or non-numeric text throws here and takes the inner catch, returning
                // false.
                ss.TcpPort = int.Parse(TcpPortTextBox.Text);
                ss.Save(SSCommanVariables.InstallationPath + SSCommanVariables.ServiceSettingsXmlFileName);
                hasChanges = false;
                TcpPortLabel.Text = string.Format("TCP Port : {0}", ss.TcpPort);
                }
                catch (Exception ex) { ErrorTextBox.Text = ex.ToString(); return b; }
                // Stop is called only when the service is not already Stopped, because Stop throws
                // InvalidOperationException when no running process is found.
                if (sController.Status != ServiceControllerStatus.Stopped)
                    sController.Stop();
                // WaitForStatus polls every 100 ms and throws TimeoutException after 30 seconds.
                // The outer catch then returns false with the new port already saved but the
                // service not restarted.
                sController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                sController.Start();
                // The pause gives Start's effect time to show in the status read on the next line.
                System.Threading.Thread.Sleep(2000);
                b = true;
                HostNameTextBox.Text = sController.Status.ToString();
                MessageBox.Show("Service successfully stopped.", SSCommanVariables.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ErrorTextBox.Text = ex.ToString();
                b = false;
            }
            return b;
        }
        /// <summary>
        /// Digits and backspace (char 8) pass; any other typed character is replaced with NUL so
        /// the text box does not insert it. Text that reaches a box by other routes is still
        /// checked by int.Parse in the save methods.
        /// </summary>
        private void HandleDigitKeyPress(object sender, KeyPressEventArgs e)
        {
            string allowedChars = "0123456789";
            if (!allowedChars.Contains(e.KeyChar) && e.KeyChar != 8) e.KeyChar = '\0';
        }
    }
}
