namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// One text of a <see cref="TextModel"/>; the implementor tells the kinds apart by their type.
    /// </summary>
    public abstract class TextItem
    {
    }
}
