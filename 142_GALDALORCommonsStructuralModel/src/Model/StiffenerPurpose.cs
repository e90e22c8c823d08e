namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum StiffenerPurpose
    {
        /// <summary>
        /// Stiffener is the default purpose.
        /// </summary>
        Stiffener,
        Floor,
        Bulkhead,
        // names the cross-section plugin (269) uses
        Tie,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        DeckSide,
        // names the hull geometry figures (176) use
        FalseStiffener,
        TankTop,
        Virtual,
        // names the FE analysis plugin's exporters (162) use
        Single, FlatBar
        // the scantlings editor (189): a transverse stiffener the user made a primary supporting member
        , UserDefinedPSM
    }
}
