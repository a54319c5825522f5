using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValriRix
{
    public partial class FormObjectPicker : FormBase
    {
        TableLayoutPanel tableLayoutPanel1;
        BELLARIAProgressBar progBar_Search;
        Panel panel_Category;
        Panel panel_Scope;
        Panel panel_Value;
        Panel panel_Button;
        Label lbl_Category;
        Label lbl_Scope;
        Label lbl_Value;
        BackgroundWorker backgroundWorker1;
        Label lbl_Progress;
        DataGridView objView;
        BELLARIAComboBox cb_Category;
        TextBox txt_SearchScope;
        TextBox txt_SearchValue;
        Button btn_OK;
        Button btn_Cancel;
        Button btn_Search;
        Button btn_Scope;
        Button btn_Stop;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        ///<summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel_Category = new System.Windows.Forms.Panel();
            this.cb_Category = new ValriRix.BELLARIAComboBox();
            this.lbl_Category = new System.Windows.Forms.Label();
            this.panel_Scope = new System.Windows.Forms.Panel();
            this.btn_Scope = new System.Windows.Forms.Button();
            this.txt_SearchScope = new System.Windows.Forms.TextBox();
            this.lbl_Scope = new System.Windows.Forms.Label();
            this.panel_Value = new System.Windows.Forms.Panel();
            this.btn_Stop = new System.Windows.Forms.Button();
            this.lbl_Progress = new System.Windows.Forms.Label();
            this.btn_Search = new System.Windows.Forms.Button();
            this.txt_SearchValue = new System.Windows.Forms.TextBox();
            this.lbl_Value = new System.Windows.Forms.Label();
            this.objView = new System.Windows.Forms.DataGridView();
            this.panel_Button = new System.Windows.Forms.Panel();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.progBar_Search = new ValriRix.BELLARIAProgressBar();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel_Category.SuspendLayout();
            this.panel_Scope.SuspendLayout();
            this.panel_Value.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.objView)).BeginInit();
            this.panel_Button.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel_Category, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel_Scope, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel_Value, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.objView, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel_Button, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.progBar_Search, 0, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(528, 355);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel_Category
            // 
            this.panel_Category.Controls.Add(this.cb_Category);
            this.panel_Category.Controls.Add(this.lbl_Category);
            this.panel_Category.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Category.Location = new System.Drawing.Point(0, 0);
            this.panel_Category.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Category.Name = "panel_Category";
            this.panel_Category.Size = new System.Drawing.Size(528, 25);
            this.panel_Category.TabIndex = 0;
            // 
            // cb_Category
            // 
            this.cb_Category.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_Category.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Category.FormattingEnabled = true;
            this.cb_Category.Location = new System.Drawing.Point(116, 3);
            this.cb_Category.Name = "cb_Category";
            this.cb_Category.Size = new System.Drawing.Size(205, 21);
            this.cb_Category.TabIndex = 1;
            // 
            // lbl_Category
            // 
            this.lbl_Category.AutoSize = true;
            this.lbl_Category.Location = new System.Drawing.Point(4, 6);
            this.lbl_Category.Name = "lbl_Category";
            this.lbl_Category.Size = new System.Drawing.Size(82, 13);
            this.lbl_Category.TabIndex = 0;
            this.lbl_Category.Text = "&Select a category";
            // 
            // panel_Scope
            // 
            this.panel_Scope.Controls.Add(this.btn_Scope);
            this.panel_Scope.Controls.Add(this.txt_SearchScope);
            this.panel_Scope.Controls.Add(this.lbl_Scope);
            this.panel_Scope.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Scope.Location = new System.Drawing.Point(0, 25);
            this.panel_Scope.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Scope.Name = "panel_Scope";
            this.panel_Scope.Size = new System.Drawing.Size(528, 25);
            this.panel_Scope.TabIndex = 1;
            this.panel_Scope.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Paint);
            // 
            // btn_Scope
            // 
            this.btn_Scope.Location = new System.Drawing.Point(327, 1);
            this.btn_Scope.Name = "btn_Scope";
            this.btn_Scope.Size = new System.Drawing.Size(118, 23);
            this.btn_Scope.TabIndex = 2;
            this.btn_Scope.Text = "Select Scope";
            this.btn_Scope.UseVisualStyleBackColor = true;
            this.btn_Scope.Click += new System.EventHandler(this.btn_Scope_Click);
            // 
            // txt_SearchScope
            // 
            this.txt_SearchScope.Location = new System.Drawing.Point(116, 3);
            this.txt_SearchScope.Name = "txt_SearchScope";
            this.txt_SearchScope.ReadOnly = true;
            this.txt_SearchScope.Size = new System.Drawing.Size(205, 20);
            this.txt_SearchScope.TabIndex = 1;
            // 
            // lbl_Scope
            // 
            this.lbl_Scope.AutoSize = true;
            this.lbl_Scope.Location = new System.Drawing.Point(4, 6);
            this.lbl_Scope.Name = "lbl_Scope";
            this.lbl_Scope.Size = new System.Drawing.Size(38, 13);
            this.lbl_Scope.TabIndex = 0;
            this.lbl_Scope.Text = "Search &Scope";
            // 
            // panel_Value
            // 
            this.panel_Value.Controls.Add(this.btn_Stop);
            this.panel_Value.Controls.Add(this.lbl_Progress);
            this.panel_Value.Controls.Add(this.btn_Search);
            this.panel_Value.Controls.Add(this.txt_SearchValue);
            this.panel_Value.Controls.Add(this.lbl_Value);
            this.panel_Value.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Value.Location = new System.Drawing.Point(0, 50);
            this.panel_Value.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Value.Name = "panel_Value";
            this.panel_Value.Size = new System.Drawing.Size(528, 50);
            this.panel_Value.TabIndex = 2;
            this.panel_Value.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Paint);
            // 
            // btn_Stop
            // 
            this.btn_Stop.Location = new System.Drawing.Point(451, 2);
            this.btn_Stop.Name = "btn_Stop";
            this.btn_Stop.Size = new System.Drawing.Size(75, 23);
            this.btn_Stop.TabIndex = 4;
            this.btn_Stop.Text = "Stop";
            this.btn_Stop.UseVisualStyleBackColor = true;
            this.btn_Stop.Visible = false;
            this.btn_Stop.Click += new System.EventHandler(this.btn_Stop_Click);
            // 
            // lbl_Progress
            // 
            this.lbl_Progress.AutoSize = true;
            this.lbl_Progress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Progress.Location = new System.Drawing.Point(4, 33);
            this.lbl_Progress.Name = "lbl_Progress";
            this.lbl_Progress.Size = new System.Drawing.Size(91, 13);
            this.lbl_Progress.TabIndex = 3;
            this.lbl_Progress.Text = "";
            // 
            // btn_Search
            // 
            this.btn_Search.Location = new System.Drawing.Point(327, 2);
            this.btn_Search.Name = "btn_Search";
            this.btn_Search.Size = new System.Drawing.Size(118, 23);
            this.btn_Search.TabIndex = 2;
            this.btn_Search.Text = "&Search";
            this.btn_Search.UseVisualStyleBackColor = true;
            this.btn_Search.Click += new System.EventHandler(this.btn_Search_Click);
            // 
            // txt_SearchValue
            // 
            this.txt_SearchValue.Location = new System.Drawing.Point(116, 4);
            this.txt_SearchValue.Name = "txt_SearchValue";
            this.txt_SearchValue.Size = new System.Drawing.Size(205, 20);
            this.txt_SearchValue.TabIndex = 1;
            // 
            // lbl_Value
            // 
            this.lbl_Value.AutoSize = true;
            this.lbl_Value.Location = new System.Drawing.Point(4, 7);
            this.lbl_Value.Name = "lbl_Value";
            this.lbl_Value.Size = new System.Drawing.Size(84, 13);
            this.lbl_Value.TabIndex = 0;
            this.lbl_Value.Text = "Search V&alue for";
            // 
            // objView
            // 
            this.objView.AllowUserToAddRows = false;
            this.objView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.objView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.objView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objView.Location = new System.Drawing.Point(0, 120);
            this.objView.Margin = new System.Windows.Forms.Padding(0);
            this.objView.Name = "objView";
            this.objView.ReadOnly = true;
            this.objView.RowHeadersVisible = false;
            this.objView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.objView.Size = new System.Drawing.Size(528, 210);
            this.objView.TabIndex = 3;
            // 
            // panel_Button
            // 
            this.panel_Button.Controls.Add(this.btn_OK);
            this.panel_Button.Controls.Add(this.btn_Cancel);
            this.panel_Button.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_Button.Location = new System.Drawing.Point(328, 330);
            this.panel_Button.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Button.Name = "panel_Button";
            this.panel_Button.Size = new System.Drawing.Size(200, 25);
            this.panel_Button.TabIndex = 4;
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(42, 1);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 1;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(123, 1);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 0;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // progBar_Search
            // 
            this.progBar_Search.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progBar_Search.Location = new System.Drawing.Point(3, 103);
            this.progBar_Search.Name = "progBar_Search";
            this.progBar_Search.Size = new System.Drawing.Size(522, 14);
            this.progBar_Search.Step = 1;
            this.progBar_Search.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progBar_Search.TabIndex = 6;
            this.progBar_Search.Visible = false;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // FormObjectPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(528, 355);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormObjectPicker";
            this.Text = "Object Picker";
            this.Load += new System.EventHandler(this.FormObjectPicker_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel_Category.ResumeLayout(false);
            this.panel_Category.PerformLayout();
            this.panel_Scope.ResumeLayout(false);
            this.panel_Scope.PerformLayout();
            this.panel_Value.ResumeLayout(false);
            this.panel_Value.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.objView)).EndInit();
            this.panel_Button.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
