namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>The button a message box was closed with; a dialog view model ends Accepted or Canceled.</summary>
    public enum DialogResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No,
        Accepted,
        Canceled
    }
}
