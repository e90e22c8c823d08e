namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Data for deciding whether an edited grid cell value is committed or cancelled
    /// </summary>
    public class CommitOrCancelCellEditEventArgs
    {
        private object _value;

        public bool Cancel { get; set; }

        public object EditedFormattedValue { get; internal set; }

        public object Value
        {
            // Subscribers can set Value but cannot read it. The grid reads it after the event to
            // decide the new cell value.
            internal get { return _value; }
            set { _value = value; }
        }

        public int CellColumnIndex { get; internal set; }

        public int CellRowIndex { get; internal set; }
    }
}
