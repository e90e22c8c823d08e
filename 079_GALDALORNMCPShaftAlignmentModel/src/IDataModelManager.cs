using GALDALOR.NMCP.Common.Core.Interface;


namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Gives the shared data model host access to the shaft alignment data.
    /// </summary>
    public interface IDataModelManager : INmcpDataModel
    {
        /// <summary>
        /// Get or set data model instance.
        /// </summary>
        DataModel Data { get; set; }

        /// <summary>
        /// When fitInWindow is true the view is expected to fit the whole model in the window after
        /// the refresh.
        /// </summary>
        void RefreshModel(bool fitInWindow);
    }
}
