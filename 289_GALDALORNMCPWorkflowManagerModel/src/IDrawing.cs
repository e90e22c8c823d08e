/*
 * An attachment that also carries a drawing name, number, revision and orientation.
 */
namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IDrawing : IAttachment
    {
        string DrawingName { get; set; }
        DrawingOrientation DrawingOrientation { get; set; }
        string DrawingNumber { get; set; }
        string DrawingRevision { get; set; }
    }
}
