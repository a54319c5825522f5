/*
 * Shows an image attribute in a WinForms user control and returns it as a key/value pair.
 * LoadAttribute fills the control and must run first, because it sets AttrPar, which GetAttribute
 * and GetAttributeAsTemp read. The image buttons stay disabled until the Edit checkbox is ticked.
 * PictureFoto.Tag records the imported file path, or null after a delete or when nothing was
 * imported.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GeneralLib;
using GeneralLib.DesktopControls;

namespace ValriRix;

public class UCImage : AttributeBase
{

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Button btn_Delete;

    private System.Windows.Forms.Button btn_Import;

    private System.Windows.Forms.CheckBox cb_CheckEdit;

    private System.Windows.Forms.Label lbl_DisplayName;

    private System.Windows.Forms.PictureBox PictureFoto;

    private System.Windows.Forms.PictureBox pic_Info;

    private System.Windows.Forms.Panel panelButtons;

    private System.Windows.Forms.ToolTip tip_Help;

    /// <summary>
    /// Filled by find_form on every GetAttribute call while editing; it holds the FormADProperties
    /// ancestor or the topmost ancestor reached.
    /// </summary>
    private System.Windows.Forms.Control parentFormControl;

    //UserControl überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    //Für den Windows Form-Designer ist die folgende Prozedur erforderlich.
    //Sie kann mit dem Windows Form-Designer modifiziert werden.
    //Verwenden Sie nicht den Code-Editor zur Bearbeitung.
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        btn_Delete = new System.Windows.Forms.Button();
        btn_Import = new System.Windows.Forms.Button();
        cb_CheckEdit = new System.Windows.Forms.CheckBox();
        lbl_DisplayName = new System.Windows.Forms.Label();
        PictureFoto = new System.Windows.Forms.PictureBox();
        pic_Info = new System.Windows.Forms.PictureBox();
        panelButtons = new System.Windows.Forms.Panel();
        tip_Help = new System.Windows.Forms.ToolTip(components);
        ((System.ComponentModel.ISupportInitialize)PictureFoto).BeginInit();
        ((System.ComponentModel.ISupportInitialize)pic_Info).BeginInit();
        panelButtons.SuspendLayout();
        SuspendLayout();
        //
        //btn_Delete
        //
        btn_Delete.Location = new System.Drawing.Point(105, 33);
        btn_Delete.Name = "btn_Delete";
        btn_Delete.Size = new System.Drawing.Size(110, 23);
        btn_Delete.TabIndex = 21;
        btn_Delete.Text = "löschen";
        btn_Delete.UseVisualStyleBackColor = true;
        btn_Delete.Click += btn_Delete_Click;
        //
        //btn_Import
        //
        btn_Import.Location = new System.Drawing.Point(105, 4);
        btn_Import.Name = "btn_Import";
        btn_Import.Size = new System.Drawing.Size(110, 23);
        btn_Import.TabIndex = 20;
        btn_Import.Text = "importieren";
        btn_Import.UseVisualStyleBackColor = true;
        btn_Import.Click += btn_Import_Click;
        //
        //cb_CheckEdit
        //
        cb_CheckEdit.AutoSize = true;
        cb_CheckEdit.Location = new System.Drawing.Point(405, 11);
        cb_CheckEdit.Name = "cb_CheckEdit";
        cb_CheckEdit.Size = new System.Drawing.Size(44, 17);
        cb_CheckEdit.TabIndex = 19;
        cb_CheckEdit.Text = "Edit";
        cb_CheckEdit.UseVisualStyleBackColor = true;
        cb_CheckEdit.CheckedChanged += cb_CheckEdit_CheckedChanged;
        //
        //lbl_DisplayName
        //
        lbl_DisplayName.AutoSize = true;
        lbl_DisplayName.Location = new System.Drawing.Point(28, 12);
        lbl_DisplayName.Name = "lbl_DisplayName";
        lbl_DisplayName.Size = new System.Drawing.Size(46, 13);
        lbl_DisplayName.TabIndex = 17;
        lbl_DisplayName.Text = "Display";
        //
        //PictureFoto
        //
        PictureFoto.BackColor = System.Drawing.Color.White;
        PictureFoto.Location = new System.Drawing.Point(3, 4);
        PictureFoto.Name = "PictureFoto";
        PictureFoto.Size = new System.Drawing.Size(96, 96);
        PictureFoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
        PictureFoto.TabIndex = 22;
        PictureFoto.TabStop = false;
        //
        //pic_Info
        //
        pic_Info.Image = (System.Drawing.Image)new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ValriRix.icons8-fragezeichen.png"));
        pic_Info.Location = new System.Drawing.Point(3, 6);
        pic_Info.Name = "pic_Info";
        pic_Info.Size = new System.Drawing.Size(19, 20);
        pic_Info.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        pic_Info.TabIndex = 23;
        pic_Info.TabStop = false;
        pic_Info.Visible = false;
        //
        //panelButtons
        //
        panelButtons.Controls.Add(PictureFoto);
        panelButtons.Controls.Add(btn_Import);
        panelButtons.Controls.Add(btn_Delete);
        panelButtons.Location = new System.Drawing.Point(151, 3);
        panelButtons.Name = "panelButtons";
        panelButtons.Size = new System.Drawing.Size(229, 106);
        panelButtons.TabIndex = 24;
        //
        //tip_Help
        //
        tip_Help.IsBalloon = true;
        tip_Help.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
        //
        //UCImage
        //
        AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(panelButtons);
        Controls.Add(pic_Info);
        Controls.Add(cb_CheckEdit);
        Controls.Add(lbl_DisplayName);
        Name = "UCImage";
        Size = new System.Drawing.Size(471, 112);
        ((System.ComponentModel.ISupportInitialize)PictureFoto).EndInit();
        ((System.ComponentModel.ISupportInitialize)pic_Info).EndInit();
        panelButtons.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();

    }
    /// <summary>
    /// Locks the image panel on every load, so a reload also needs the checkbox ticked again before
    /// editing.
    /// </summary>
    public override void LoadAttribute(ADPropertyParameters attr)
    {
        cb_CheckEdit.Visible = attr.Editable;
        panelButtons.Enabled = false;
        lbl_DisplayName.Text = attr.DisplayName;
        pic_Info.Visible = !String.IsNullOrWhiteSpace(attr.HelpInfo);
        tip_Help.SetToolTip(pic_Info, attr.HelpInfo);
        // The literal "System.Byte[]" is what an unconverted byte array's ToString produces, so it
        // is handled like a missing value and shows the placeholder image.
        if ((attr.Value is null) || object.Equals("System.Byte[]", attr.Value) || String.IsNullOrEmpty(attr.Value.ToString()))
        {
            PictureFoto.Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ValriRix.ucimage.png"));
        }
        else
        {
            byte[] data = null;
            if (attr.Value is string)
            {
                data = Convert.FromBase64String(attr.Value.ToString());
            }
            else if (attr.Value is byte[])
            {
                data = attr.Value as byte[];
            }
            MemoryStream ms = new MemoryStream(data);
            // Failures to decode are swallowed, and the image already in PictureFoto stays shown.
            try
            {
                PictureFoto.Image = Image.FromStream(ms);
            }
            catch
            {
            }
            finally
            {
                ms.Dispose();
            }
        }
        AttrPar = attr;
    }
    /// <summary>
    /// Returns an empty value unless Edit is checked. When editing, the value is base64 JPEG text
    /// if the owning FormADProperties has okClicked set, otherwise the imported file path. Either
    /// way, a null Tag gives an empty value.
    /// </summary>
    public override KeyValuePair<string, object> GetAttribute()
    {
        string value;
        value = String.Empty;
        if (cb_CheckEdit.Checked)
        {
            find_form(this);
            if ((parentFormControl is not null) && ((parentFormControl as FormADProperties).okClicked is not null))
            {
                value = PictureFoto.Tag is null ? String.Empty : _GetImageBaseString(PictureFoto);
            }
            else
            {
                value = PictureFoto.Tag is null ? String.Empty : PictureFoto.Tag.ToString();
            }
        }
        // An empty key when not editing tells the caller there is nothing to write.
        return new KeyValuePair<string, object>(NeedUpdate() ? AttrPar.LdapName : String.Empty, value);

    }

    public override bool NeedUpdate()
    {
        return cb_CheckEdit.Checked;
    }
    /// <summary>
    /// Stores the current value back into AttrPar, so AttrPar must already be set by LoadAttribute.
    /// </summary>
    public override ADPropertyParameters GetAttributeAsTemp()
    {
        AttrPar.Value = GetAttribute().Value;
        return AttrPar;

    }
    private void btn_Delete_Click(object sender, EventArgs e)
    {
        // Clearing Tag makes GetAttribute return an empty value, which is how a delete is
        // reported.
        PictureFoto.Tag = null;
        PictureFoto.Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ValriRix.ucimage.png"));
    }
    private void btn_Import_Click(object sender, EventArgs e)
    {
        OpenFileDialog openFileDialog1;
        openFileDialog1 = new System.Windows.Forms.OpenFileDialog();

        openFileDialog1.Filter = "Alle Bilddateien|*.Bmp;*.Jpg;*.Jpeg;*.Png;*.Gif|" +

                 " Bitmaps (*.bmp)|*.Bmp|" +
                 "Jpeg (*.Jpg;*.Jpeg)|*.Jpg;*.Jpeg|" +
                 "Portable Network Graphics (*.Png)|*.Png|" +
                 "Tag Image File Format (*.Tif)|*.Tif|" +
                 "Graphics Interchange Format (*.Gif)|*.Gif";

        if (System.Windows.Forms.DialogResult.OK == openFileDialog1.ShowDialog())
        {
            PictureFoto.Image = Image.FromFile(openFileDialog1.FileName);
            // The path is kept so GetAttribute can return it, or know that an image was chosen.
            PictureFoto.Tag = openFileDialog1.FileName;
            PictureFoto.BackColor = System.Drawing.Color.Transparent;
        }
    }
    /// <summary>
    /// Re-encodes whatever image is shown as JPEG, whatever its source format, and returns the
    /// bytes as base64.
    /// </summary>
    private string _GetImageBaseString(PictureBox source)
    {
        MemoryStream s = new MemoryStream();
        source.Image.Save(s, System.Drawing.Imaging.ImageFormat.Jpeg);
        return Convert.ToBase64String(s.ToArray());
    }
    private void cb_CheckEdit_CheckedChanged(object sender, EventArgs e)
    {
        panelButtons.Enabled = cb_CheckEdit.Checked;
    }
    /// <summary>
    /// Walks up the parents recursively. At a UserControl it stops only if that control is a
    /// FormADProperties. At any other control it stops once that control has no parent.
    /// </summary>
    private void find_form(System.Windows.Forms.Control c)
    {
        parentFormControl = (Control)c.Parent;
        if (parentFormControl is UserControl)
        {
            if (parentFormControl is FormADProperties)
            {
                return;
            }
            find_form(parentFormControl);
            return;
        }
        if (parentFormControl.Parent is null)
        {
            return;
        }
        find_form(parentFormControl);
    }
}
