namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// Geometric box sorting of elements; GeoBoxSort does its work in static methods.
    /// </summary>
    public interface IGeoBoxSort
    {
    }
}
