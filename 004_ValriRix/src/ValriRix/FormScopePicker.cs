using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GeneralLib.ADUtil;
using SelfServiceComman;

namespace ValriRix
{
    /// <summary>
    /// Picks a search base (an OU or container) under the current scope for FormObjectPicker.
    /// Nodes are expanded through Scope_Expand, or straight from the directory when it is null.
    /// </summary>
    public class FormScopePicker : FormBase
    {
        public ExpandEventHandler Scope_Expand;
        public string SelectedScope;

        private TreeView treeScopes = new TreeView();
        private Button btn_OK = new Button();
        private Button btn_Cancel = new Button();

        public FormScopePicker()
        {
            treeScopes.Dock = DockStyle.Fill;
            treeScopes.BeforeExpand += treeScopes_BeforeExpand;
            btn_OK.Text = "OK";
            btn_OK.Dock = DockStyle.Bottom;
            btn_OK.Click += btn_OK_Click;
            btn_Cancel.Text = "Cancel";
            btn_Cancel.Dock = DockStyle.Bottom;
            btn_Cancel.DialogResult = DialogResult.Cancel;
            Controls.Add(treeScopes);
            Controls.Add(btn_OK);
            Controls.Add(btn_Cancel);
            CancelButton = btn_Cancel;
            Text = "Select scope";
            AddNode(treeScopes.Nodes, CurrentDomainScope);
        }

        private void AddNode(TreeNodeCollection nodes, string distinguishedName)
        {
            TreeNode node = nodes.Add(distinguishedName, distinguishedName);
            node.Nodes.Add(string.Empty);
        }

        private void treeScopes_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Text != string.Empty)
                return;
            e.Node.Nodes.Clear();
            List<string> children = Scope_Expand != null
                ? Scope_Expand(e.Node.Name, CurrentDomainScope)
                : ObjectPickerUtil.GetOUAndContainerObjPropertiesFromDN(e.Node.Name, SSCommonMethods.GetScopeMgmt(CurrentDomainScope));
            foreach (string child in children)
                AddNode(e.Node.Nodes, child);
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            if (treeScopes.SelectedNode == null)
                return;
            SelectedScope = treeScopes.SelectedNode.Name;
            DialogResult = DialogResult.OK;
        }
    }
}
