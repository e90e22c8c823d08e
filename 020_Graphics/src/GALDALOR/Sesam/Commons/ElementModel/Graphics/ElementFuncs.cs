namespace GALDALOR.Sesam.Commons.ElementModel.Graphics
{
    /// <summary>
    /// Value of an element placed on the ElementStyle.ColorMap range.
    /// </summary>
    public delegate double ElementColorFunc(Element element);

    /// <summary>
    /// Key of an element looked up in the ElementStyle.IndexedColorMap.
    /// </summary>
    public delegate object ElementIndexedColorFunc(Element element);

    /// <summary>
    /// Label text of an element; null means no label.
    /// </summary>
    public delegate string ElementLabelFunc(Element element);
}
