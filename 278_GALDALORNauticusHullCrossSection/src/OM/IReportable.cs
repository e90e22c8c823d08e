namespace GALDALOR.Nauticus.Hull.CrossSection.OM
{
    /// <summary>
    /// IReportable interface use in Cross Section component
    /// </summary>
    public interface IReportable
    {      
        /// <summary>
        /// Gets or sets the Reportable property.
        /// </summary>
        /// <value>True if reportable, otherwise false</value>
        bool Reportable { get; set; }
    }
}
