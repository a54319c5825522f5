namespace GeneralLib.FormUtil
{
    /// <summary>
    /// A list / combo box item: the text shown and the object it stands for.
    /// </summary>
    public class ListItemExtender
    {
        public string Text { get; set; }
        public object Value { get; set; }

        public ListItemExtender(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
