namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    /// Message carrying whether all compartments are to be shown.
    /// </summary>
    public class ShowAllCompartmentsChanged
    {
        public bool ShowAllCompartmentsStatus
        {
            get;
            set;
        }
    }
}
