using System;
using System.Collections.Generic;

namespace ValriRix
{
    using GeneralLib.DesktopControls;

    public partial class UCDropDown : AttributeBase
    {
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            comboBox.Enabled = checkBox.Checked;
        }

        /// <summary>
        /// Загрузка атрибута.
        /// </summary>
        /// <param name="attr">Отображаемый атрибут.</param>
        public override void LoadAttribute(ADPropertyParameters attr)
        {
            labelHelp.Text = attr.HelpInfo;
            labelTitle.Text = attr.DisplayName;
            checkBox.Visible = attr.Editable;
            foreach (string str in attr.Options)
            {
                if (string.IsNullOrWhiteSpace(str))
                    continue;
                comboBox.Items.Add(str);
            }
            comboBox.Text = Convert.ToString(attr.Value);
            AttrPar = attr;
        }

        /// <summary>
        /// Возвращает атрибут которий должен быть изменен в AD.
        /// </summary>
        /// <returns>Атрибут</returns>
        public override KeyValuePair<string, object> GetAttribute()
        {
            return new KeyValuePair<string, object>(NeedUpdate() ? AttrPar.LdapName : string.Empty, comboBox.Text);
        }

        /// <summary>
        /// Проверяет необходимо ли обновлять атрибут в AD.
        /// </summary>
        /// <returns>Необходимо ли обновлять атрибут в AD.</returns>
        public override bool NeedUpdate()
        {
            return checkBox.Checked;
        }

        /// <summary>
        /// Получения экземпляра атрибута.
        /// </summary>
        public override ADPropertyParameters GetAttributeAsTemp()
        {
            AttrPar.Value = GetAttribute().Value;
            return AttrPar;
        }
    }
}
