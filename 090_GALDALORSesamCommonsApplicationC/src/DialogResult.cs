namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>The button a message box was closed with.</summary>
    public enum DialogResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }
}
