namespace GALDALOR.Commons.Plugin.Interfaces
{
    using GALDALOR.Commons.DataFlow;
    using GALDALOR.Commons.ModelCore;

    public interface ICrossSectionCalculationPart : ICrossSectionPart, IGeometryPart, IRelationalObject,
        IScriptableObject, IDataFlowObject, ISupportLocalCacheJson, ISupportLocalCache
    {
        #region Public Methods and Operators

        /// <summary>
        /// This should only be called from the calculationpart parent. 
        /// It will recreate new low/high level shapes/roomarrangement and set dirty bits. WorkFlow calculation and output will also be called from this
        /// The partWasRecreated is true if the part was detroyed and recreated.
        /// </summary>
        void Update(out bool partWasRecreated);

        /// <summary>
        /// Sets the part name.
        /// </summary>
        void SetName(string name);
        #endregion
    }
}
