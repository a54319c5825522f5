using System.Drawing;

namespace ValriRix
{
    public partial class BELLARIAComboBox
    {
        private void SetDefaultSize()
        {
            Size = new Size(121, 21);
        }
    }
}
