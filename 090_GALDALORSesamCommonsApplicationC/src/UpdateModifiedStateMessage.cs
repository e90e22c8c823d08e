namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Asks the views to push pending edits so that the workspace's modified state is current.
    /// </summary>
    public class UpdateModifiedStateMessage
    {
    }
}
