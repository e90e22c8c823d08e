namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using System;

    /// <summary>
    /// Crank throw stiffness between two cylinder masses of a diesel engine.
    /// </summary>
    [Serializable]
    public partial class Crankthrow : Stiffness
    {
    }
}
