using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    /// <summary>
    /// Interface for viewContent data
    /// </summary>
    public interface IViewData
    {
        /// <summary>
        /// Gets or sets drawing data
        /// </summary>
        Element Data { get; set; }
    }
}
