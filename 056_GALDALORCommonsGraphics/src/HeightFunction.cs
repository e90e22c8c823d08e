namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Represents everything of a mathematical function that can take x and y values, and give a result
    /// </summary>
    /// <param name="x">x value</param>
    /// <param name="y">y value</param>
    /// <returns>Z value</returns>
    public delegate double HeightFunction(double x, double y);
}
