/*
 * Keeps DataModel.PauseGeometryChanged true for the span of a using block: the constructor sets it
 * and Dispose clears it. Nesting is not counted, so an inner Dispose clears the flag early for an
 * outer scope.
 */
using System;


namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public class PauseGeometryChangedScope : IDisposable
    {

        private readonly DataModel _dataModel;

        public PauseGeometryChangedScope(DataModel dataModel)
        {
            _dataModel = dataModel;
            _dataModel.PauseGeometryChanged = true;
        }

        ///<summary>
        ///Called when the instance is being disposed.
        ///</summary>
        public void Dispose()
        {
            _dataModel.PauseGeometryChanged = false;
        }
    }
}
