namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// A combo box item: the text shown and the value it stands for.
    /// </summary>
    public class ComboItemWrapper
    {
        public ComboItemWrapper(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; }

        public object Value { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
