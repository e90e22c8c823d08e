namespace OBBEBEX.Sesam.SifApi.DataTypes
{

    /// <summary>
    /// Contains the result point data for one element. Aggregates the RDPOINTS and RDIELCOR cards of the element.
    /// </summary>
    public class ElementResultPointData : IElementResultPointData
    {
        private readonly IElementResultPointDefinition _elementResultPointDefinition;
        private readonly IElementResultPointCoordinates _elementResultPointCoordinates;

        /// <summary>
        /// The definition record is read first because its element type and dimension are needed to
        /// parse the coordinate record.
        /// </summary>
        public ElementResultPointData(double[] rdpointsData, double[] rdielcorData)
        {
            _elementResultPointDefinition = ElementResultPointDefinitionFactory.Create(rdpointsData);
            _elementResultPointCoordinates = ElementResultPointCoordinatesFactory.Create(rdielcorData,
                _elementResultPointDefinition.Ieltyp, _elementResultPointDefinition.Ijkdim);
        }
    }
}
