namespace GALDALOR.Commons.Plugin.Interfaces
{
    /// <summary>
    /// This interface will be used for model to know if copy "string" type is a valid
    /// copy type that the model can paste. Used "cliptext" for this method's parameter
    /// because some model want to check text they have copied earlier (not string type).
    /// However, they need the "cliptext" to perform their "canpaste" action. Examples are
    /// WorkspaceItem, SingleBaseCurveData and PreProcessorShipGeometry.
    /// </summary>
    public interface ICanPaste
    {
        #region Public Methods and Operators

        /// <summary>
        /// Check if "cliptext" is valid for pasting
        /// </summary>
        /// <param name="cliptext">
        /// The clip text.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        bool CanPaste(string cliptext);

        #endregion
    }
}
