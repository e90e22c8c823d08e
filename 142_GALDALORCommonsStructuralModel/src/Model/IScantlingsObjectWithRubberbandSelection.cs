namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// A scantlings object that a rubber band in the 2D view can select (plates, seams, cut-outs and
    /// the objects with a path).
    /// </summary>
    public interface IScantlingsObjectWithRubberbandSelection
    {
    }
}
