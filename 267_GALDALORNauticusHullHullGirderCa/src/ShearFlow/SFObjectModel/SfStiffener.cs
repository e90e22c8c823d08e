/*
 * Plain data holder for one stiffener on a panel: root and centroid positions, top position, curve
 * distance from the panel start, area, web thickness, height and moments of inertia. SfPoint uses
 * the root position and the area when a point is marked as a stiffener point.
 */
namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfStiffener
    {
        public SfLengthValue RootPositionY = 0.0;
        public SfLengthValue RootPositionZ = 0.0;
        public SfLengthValue CentroidPosYm = 0.0;
        public SfLengthValue CentroidPosZm = 0.0;
        public SfLengthValue PositionYtop = 0.0;
        public SfLengthValue PositionZtop = 0.0;
        /// <summary>
        /// Measured from the start of the panel, the same reference as the segments' curve
        /// distances.
        /// </summary>
        public SfLengthValue CurveDistance = 0.0;
        public SfAreaValue StiffArea = 0.0;
        public SfLengthValue EffWebThick = 0.0;
        public SfLengthValue StiffHeight = 0.0;
        public SfInertiaValue InertiaMomentIy = 0.0;
        public SfInertiaValue InertiaMomentIz = 0.0;
        public SfInertiaValue InertiaMomentIyz = 0.0;

        public SfStiffener()
        {
        }

        /// <summary>
        /// Only sets the curve distance; every other value stays at its default of 0.
        /// </summary>
        public SfStiffener(SfLengthValue curveDistPositionFromPanelStart)
        {
            CurveDistance = curveDistPositionFromPanelStart;
        }

        /// <summary>
        /// Sets the positions, curve distance and area; the top position, web thickness, height and
        /// inertia values stay 0 until assigned.
        /// </summary>
        public SfStiffener(SfLengthValue yRootPosition, SfLengthValue zRootPosition, 
            SfLengthValue yCentroidPosition, SfLengthValue zCentroidPosition, 
            SfLengthValue curveDistPositionFromPanelStart, SfAreaValue area)
        {
            RootPositionY = yRootPosition;
            RootPositionZ = zRootPosition;
            CentroidPosYm = yCentroidPosition;
            CentroidPosZm = zCentroidPosition;
            CurveDistance = curveDistPositionFromPanelStart;
            StiffArea = area;
        }

        public override string ToString()
        {
            return $"SfStiffener, curve dist = {(string)CurveDistance}, Y = {(string)RootPositionY}, Z = {(string)RootPositionZ}, Area = {StiffArea}";
        }
    }
}
