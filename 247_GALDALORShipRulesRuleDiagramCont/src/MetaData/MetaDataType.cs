namespace GALDALOR.ShipRules.RuleDiagram.Controls.MetaData
{
    /// <summary>
    /// Kind of value a Meta Data field holds.
    /// </summary>
    public enum MetaDataType
    {
        /// <summary>
        /// Text stores the value as given; Enum stores an index into AvailableValues.
        /// </summary>
        Text,
        Enum
    }
}
