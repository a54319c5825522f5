/*
 * Drives a setup page that either shows the database already configured for the service or lets
 * the user pick a SQL Server instance and create a new database on it. On load, and after a
 * successful create or a confirmed cancel, IsDatabaseExist asks StorageUtil for the current
 * database status. It then switches the controls between a read-only view of that database and an
 * instance list built by FillSqlInstanceCombo. CreateDataBase makes sure the matching SQL Server
 * service is running, creates the database, stores its settings and the typed file name for
 * autocompletion, and asks a running service to reload its database settings. The _bIsModified
 * flag links the edit handlers to the Cancel button.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GeneralLib.Install;
using SelfServiceComman;
using ISSManager;


namespace ServiceController
{
    public partial class UCDBConfiguration : UserControl
    {
        /// <summary>
        /// Set by the file name TextChanged and instance SelectedIndexChanged handlers, which also
        /// fire when the refresh code itself changes those controls, and reset only by a confirmed
        /// Cancel; while it is false, Cancel does nothing.
        /// </summary>
        private bool _bIsModified = false;

        #region Methodss

        ///<summary>
        ///<para>Method Name : UCDBConfiguration</para>
        ///<para>Purpose     :  A constructor method</para>
        ///<para></para>
        ///<para>Parameters  :  void</para>
        ///<para>Return      : Nothing</para>
        ///</summary> 

        public UCDBConfiguration()
        {
            InitializeComponent();
            // Licensing sets the first state of NEXT; the Load refresh can set it again, enabling
            // it when instances are listed and disabling it when a database already exists.
            btnNEXT.Enabled = ValriRix.FormBase.IsLicensed;
            // Suggestions come from file names saved by earlier successful creates.
            LoadServerAutoCompleteData();
        }

        ///<summary>
        ///<para>Method Name : btnNEXT_Click</para>
        ///<para>Purpose     :  Creates the database and shows the result</para>        
        ///<para></para>
        ///<para>Parameters  : object sender, EventArgs e</para>
        ///<para>Return      : Nothing</para>
        ///</summary>
        private void btnNEXT_Click(object sender, EventArgs e)
        {
            string _sMessage = string.Empty;
            // On success the page is refreshed so the new database shows in read-only mode; the
            // message is shown in every case, including the text of a caught exception.
            if (CreateDataBase(out _sMessage))
                IsDatabaseExist();
            MessageBox.Show(_sMessage, SSCommanVariables.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Even Handler Method for Cancel button Click. Discards the changes after confirmation
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (!_bIsModified)
                return;
            if (MessageBox.Show("Please make sure that you had opered the manager component to create this Audit Server!" + System.Environment.NewLine +
                                "After your confirmation service will be started to collect audit trails", SSCommanVariables.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.OK)
            {
                _bIsModified = false;
                // Reloading from the stored status replaces whatever the user typed or selected.
                RefreshDatabaseDetails();
            }
        }

        /// <summary>
        /// The page state is decided here, when the control loads, not in the constructor.
        /// </summary>
        private void UCDBConfiguration_Load(object sender, EventArgs e)
        {
            CalneVan.ServiceHelperUtil.CompactToFileSystem();
            RefreshDatabaseDetails();
        }

        /// <summary>
        /// Returns true without touching the server when the existing-database option is chosen;
        /// otherwise true only once the database is created and its settings saved, with message
        /// holding text for the user in every outcome.
        /// </summary>
        public bool CreateDataBase(out string message)
        {
            message = ""; bool ret = false;
            try
            {
                if (!this.rdbtnCreateDB.Checked)
                {
                    message = "Using existing database doesn't required to created";
                    ret = true;
                }
                else if (txtDataBaseFileName.Text == "")
                {
                    message = "File Name should be supplied for the database to be created.";
                }
                else
                {
                    // The selected item carries the DBManagement put there by FillSqlInstanceCombo
                    // or IsDatabaseExist; with no selection the cast yields null, and the
                    // resulting exception is caught below and returned as the message with false.
                    DBManagement _oDbProperty = (cmbSqlInstance.SelectedItem as GeneralLib.FormUtil.ListItemExtender).Value as DBManagement;
                    _oDbProperty.DatabaseName = txtDataBaseFileName.Text;
                    message = string.Empty;

                    // An edition of "Express" in any letter case selects the SQLEXPRESS named
                    // service; every other edition selects the default instance service.
                    string _sServiceName = string.Equals(_oDbProperty.Edition, "Express", StringComparison.InvariantCultureIgnoreCase) ?
                                "MSSQL$SQLEXPRESS" : "MSSQLSERVER";
                    ServiceState _eState = WinServiceInstallUtil.GetServiceStatus(_sServiceName);
                    // A stopped service is started and given one second before its state is read
                    // again.
                    if (_eState == ServiceState.Stopped)
                    {
                        WinServiceInstallUtil.StartService(_sServiceName);
                        System.Threading.Thread.Sleep(1000);
                    }

                    _eState = WinServiceInstallUtil.GetServiceStatus(_sServiceName);
                    // StartPending counts as started, so creation may go ahead while the service
                    // is still coming up.
                    if (_eState != ServiceState.StartPending && _eState != ServiceState.Running)
                    {
                        message = "The database server service could not be started.";
                    }
                    else
                    {
                        // Host and TCP port for reaching the service come from this settings file
                        // beside the executable.
                        ServiceSetting _oSettings = (ServiceSetting)ServiceSetting.Load(System.IO.Path.Combine(SSCommanVariables.GetExeDirectory, SSCommanVariables.ServiceSettingsXmlFileName));
                        // The && keeps CreateDatabase from running when the settings file could
                        // not be loaded.
                        if (_oSettings != null && CalneVan.ServiceHelperUtil.CreateDatabase(_oDbProperty, out message))
                        {
                            SSCommonMethods.SaveSettings(_oDbProperty.GetXmlStringFromInstance(), SSCommanVariables.DatabaseSettingsFileName);
                            // The result is already true here, so an exception in the steps below
                            // still returns true, with message then holding the exception text.
                            ret = true;
                            // Saves the typed name under the application and key that
                            // LoadServerAutoCompleteData reads, and the reload after it offers the
                            // new name at once.
                            AutoCompletionContent.SaveContent(AutoContentApllication.AuditUtility.ToString(), "AuditUtilityDBSetting", GetControlContent(), out message);
                            LoadServerAutoCompleteData();

                            ISSManager.ServiceClient serviceClient = new ISSManager.ServiceClient(_oSettings.Host, _oSettings.TcpPort.ToString());
                            // This call and the save above both overwrite message; only the final
                            // success text reaches the caller.
                            ISSManager.ICommonClient commonClient = serviceClient.GetCommonClient(out message);
                            // The service reloads its database settings only when it is running.
                            if (serviceClient.IsServiceRunning)
                            {
                                commonClient.RefreshDBManagement();
                            }
                            message = "Database has been created successfully!";
                        }
                    }
                }
            }
            catch (Exception _oEx)
            {
                message = _oEx.Message;
            }
            return ret;
        }

        /// <summary>
        /// Even Handler Method for Test button Click. Reloads the database details
        /// </summary>
        private void btn_TestDB_Click(object sender, EventArgs e)
        {
            IsDatabaseExist();
        }

        #region Helper Methods

        /// <summary>
        /// Shared by Load and Cancel to rebuild the page from the stored status.
        /// </summary>
        private void RefreshDatabaseDetails()
        {
            IsDatabaseExist();
        }

        /// <summary>
        /// Method gets all the details like SQL Instance, Database Name, Database Size
        /// from the system and Update the user interface
        /// </summary>
        private void IsDatabaseExist()
        {
            string _sMessage = string.Empty;
            SelfServiceComman.DBManagement _oDatabasePlaceExtender = null;
            try
            {
                try
                {
                    // A throwing status call is ignored, leaving the object null so the instance
                    // list is shown; the label gets the status message only when the call returns.
                    _oDatabasePlaceExtender = StorageUtil.DMUtil.DBStatus(out _sMessage);
                    lblDBFileName.Text = _sMessage;
                }
                catch { }
                // A null status or one without a database name means nothing is configured yet.
                if ((_oDatabasePlaceExtender == null) || string.IsNullOrEmpty(_oDatabasePlaceExtender.DatabaseName))
                {
                    lblDescription.Visible = true;
                    FillSqlInstanceCombo();
                }
                else
                {
                    // For a configured database the combo is cut down to its one instance and the
                    // name box is locked.
                    txtDataBaseFileName.ReadOnly = true;
                    cmbSqlInstance.DisplayMember = "Text";
                    cmbSqlInstance.ValueMember = null;
                    cmbSqlInstance.Items.Clear();
                    cmbSqlInstance.Items.Add(new GeneralLib.FormUtil.ListItemExtender(_oDatabasePlaceExtender.SqlInstance, _oDatabasePlaceExtender));
                    cmbSqlInstance.Text = _oDatabasePlaceExtender.SqlInstance;

                    // Only the base name is shown, e.g. a stored name of Audit.mdf appears as
                    // Audit.
                    txtDataBaseFileName.Text = Path.GetFileNameWithoutExtension(_oDatabasePlaceExtender.DatabaseName);
                    txtDatabaseSizeinMB.Text = _oDatabasePlaceExtender.Size;

                    btn_TestDB.Enabled = true;
                    btnNEXT.Enabled = false;
                    btnCancel.Enabled = false;
                    lblDescription.Visible = false;

                    // Checking the create option fires its handler, which unchecks the other
                    // option and enables both panels so the details are visible.
                    rdbtnCreateDB.Checked = true;
                    rdbtnExistingDB.Checked = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Method fills the combo with the SQL database instances known to the service
        /// </summary>
        private void FillSqlInstanceCombo()
        {
            // Clearing first keeps repeated refreshes from listing instances twice.
            cmbSqlInstance.Items.Clear();
            cmbSqlInstance.DisplayMember = "Text";
            cmbSqlInstance.ValueMember = null;
            string _sMessage = string.Empty;
            try
            {
                List<DBManagement> _oCollection = CalneVan.ServiceHelperUtil.GetDBManagementList(out _sMessage);
                foreach (var item in _oCollection)
                {
                    cmbSqlInstance.Items.Add(new GeneralLib.FormUtil.ListItemExtender(item.SqlInstance, item));
                    // These run once per item, so they change the buttons only when at least one
                    // instance is returned.
                    btn_TestDB.Enabled = false;
                    btnNEXT.Enabled = true;
                    btnCancel.Enabled = true;
                }
            }
            catch (Exception ex) { _sMessage = ex.Message; }

            if (cmbSqlInstance.Items.Count != 0)
            {
                // Gives CreateDataBase a selected item, and also fires SelectedIndexChanged, which
                // marks the page modified.
                cmbSqlInstance.SelectedIndex = 0;
            }
            else
            {
                // With no instances the required notice appears, the existing option is forced on,
                // and the create option and both panels are disabled.
                lblRequired.Visible = true;
                rdbtnExistingDB.Checked = true;
                rdbtnCreateDB.Enabled = pnl_NewDB.Enabled = pnlDBFilename.Enabled = rdbtnCreateDB.Checked = false;
            }
        }

        #endregion

        #region Property

        public bool HasSqlInstance
        {
            // True once either fill path has put at least one instance in the combo.
            get { return cmbSqlInstance.Items.Count > 0 ? true : false; }
        }

        private void rdbtnCreateDB_CheckedChanged(object sender, EventArgs e)
        {
            // The uncheck event is ignored so that only the newly checked button acts; each
            // handler clears the other button itself.
            if (!rdbtnCreateDB.Checked)
                return;
            rdbtnExistingDB.Checked = false;
            // Enabling pnl_NewDB also enables NEXT, Test and Cancel, which sit inside it.
            pnl_NewDB.Enabled = pnlDBFilename.Enabled = true;
        }

        private void rdbtnExistingDB_CheckedChanged(object sender, EventArgs e)
        {
            if (!rdbtnExistingDB.Checked)
                return;
            rdbtnCreateDB.Checked = false;
            // Disabling both panels also disables NEXT, Test and Cancel inside pnl_NewDB.
            pnl_NewDB.Enabled = pnlDBFilename.Enabled = false;
        }

        #endregion

        #region Paint the header label
        private void UCDBConfiguration_Paint(object sender, PaintEventArgs e)
        {
            ValriRix.FormBase.PaintHeaderLabel(sender, e);
        }
        #endregion

        #region Application start

        ///<summary>
        ///<para>Method Name : ShowOnApplicationStart</para>
        ///<para>Purpose     :  Hides the new database panel</para>        
        ///<para></para>
        ///<para>Parameters  : NA</para>
        ///<para>Return      : Nothing</para>
        ///</summary>
        public void ShowOnApplicationStart()
        {
            // pnl_NewDB holds the size box and the Test, NEXT and Cancel buttons, so all of them
            // are hidden with it.
            pnl_NewDB.Visible = false;
        }

        #endregion

        #region UIVALIDATION

        /// <summary>
        /// Validates the SQL instance and the database file name
        /// </summary>
        /// <returns>true when the input is valid</returns>
        public bool UIValidation()
        {
            bool _bRes = true;

            // Both empty flags both controls; instance and name set passes and clears all errors;
            // an instance without a name flags the name; a name without an instance flags the
            // instance. Earlier errors are cleared only when an instance is set.
            if (cmbSqlInstance.Text == "" && txtDataBaseFileName.Text == "")
            {
                errorProvider1.SetError(txtDataBaseFileName, "File Name should be supplied for the database to be created.");
                errorProvider1.SetError(cmbSqlInstance, "Valid SQL Server Name needs to be entered.");
                _bRes = false;
            }
            else if (cmbSqlInstance.Text != "")
            {
                errorProvider1.Clear();
                if (txtDataBaseFileName.Text != "")
                {
                    errorProvider1.Clear();
                    _bRes = true;
                }
                else
                {
                    errorProvider1.SetError(txtDataBaseFileName, "File Name should be supplied for the database to be created.");
                    _bRes = false;
                }
            }
            else
            {
                errorProvider1.SetError(cmbSqlInstance, "Valid SQL Server Name needs to be entered.");
                _bRes = false;
            }

            return _bRes;
        }

        #endregion

        #region Auto Complete Methods and Section

        private void dbControl_TextChanged(object sender, EventArgs e)
        {
            // Also fires when IsDatabaseExist fills the box.
            _bIsModified = true;
        }

        private void LoadServerAutoCompleteData()
        {            
            // Saved values are keyed by control name, and only the file name box's Name is looked
            // up, so renaming that control drops its saved suggestions.
            Dictionary<string, List<string>> _oControlAndValue = SelfServiceComman.AutoCompletionContent.GetControlContent(AutoContentApllication.AuditUtility.ToString(), "AuditUtilityDBSetting");
            if (_oControlAndValue.ContainsKey(txtDataBaseFileName.Name))
            {
                AutoCompleteStringCollection _oCollection = new AutoCompleteStringCollection();
                txtDataBaseFileName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                txtDataBaseFileName.AutoCompleteSource = AutoCompleteSource.CustomSource;
                _oCollection.AddRange(_oControlAndValue[txtDataBaseFileName.Name].ToArray());
                txtDataBaseFileName.AutoCompleteCustomSource = _oCollection;
            }
        }

        #endregion

        /// <summary>
        /// Builds the name-to-value map stored after a create; an empty file name yields an empty
        /// map.
        /// </summary>
        private Dictionary<string,string> GetControlContent()
        {
            Dictionary<string, string> _oEditBoxes = new Dictionary<string, string>();
            #region Collect edit box as per the contenxt
            if (txtDataBaseFileName.Text != "")
            {
                _oEditBoxes[txtDataBaseFileName.Name] = txtDataBaseFileName.Text;
            }
            #endregion
            return _oEditBoxes;
    
        }

        private void cmbSqlInstance_SelectedIndexChanged(object sender, EventArgs e)
        {
            _bIsModified = true;
        }

        #endregion
    }
}
