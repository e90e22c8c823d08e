/*
 * Wraps an element reference record whose layout depends on the element type, which the Gelref1
 * base receives along with the array and the format flag. The factory defaults isSifData to false,
 * and GeometryNumbers builds a new list from Geono on each read.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    public static class ReferenceToElementDataFactory
    {
        public static IReferenceToElementData Create(int elementType, double[] data, bool isSifData = false)
        {
            return new ReferenceToElementData(elementType, data, isSifData);
        }
    }

    [DebuggerDisplay("Nfield = {Nfield}   MaterialNumber = {MaterialNumber}")]
    public class ReferenceToElementData : Gelref1, IReferenceToElementData
    {
        public ReferenceToElementData(int elementType, double[] data, bool isSifData) : base(elementType, data,
            isSifData)
        {
        }

        /// <inheritdoc />
        public int MaterialNumber => Matno;

        /// <inheritdoc />
        public List<int> GeometryNumbers => Geono.ToList();
    }
}
