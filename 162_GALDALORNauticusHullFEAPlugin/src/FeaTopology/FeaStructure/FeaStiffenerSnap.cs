/*
 * Records that one end of a stiffener snaps onto another stiffener, together with the reference
 * point and which end is involved. The constructor classifies the pair at once and reads both
 * stiffeners' ParentPlate, so SetJsCode must already have run on both. FromStiffenerNewName starts
 * as the source's own name and may later be set to a split piece's name.
 */
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology.FeaStructure
{  
    public class FeaStiffenerSnap
    {
        public FeaStiffenerSnap(FeaStiffener fromStiff, FeaStiffener toStiff, bool isSnapFromFirstPoint, FeaPoint snapFromRefPoint)
        {
            FromStiffener = fromStiff;
            ToStiffener = toStiff;
            IsFromStiffenerPoint1 = isSnapFromFirstPoint;
            FromStiffenerRefPoint = snapFromRefPoint;
            AreStiffenersOnSamePlane = CheckIfStiffenersAreOnSamePlane();
            FromStiffenerNewName = fromStiff.JsName;
        }

        public FeaPoint FromStiffenerRefPoint { get; set; }
        public FeaStiffener FromStiffener { get; set; }
        public FeaStiffener ToStiffener { get; set; }
        public bool IsFromStiffenerPoint1 { get; set; }
        public bool AreStiffenersOnSamePlane { get; set; }
        public string FromStiffenerNewName { get; set; }

        /// <summary>
        /// Stiffeners on plates with the same name are on the same plane. Otherwise the pair counts
        /// as one plane when AngleBetween of the two parent plate plane normals is below 30.
        /// </summary>
        private bool CheckIfStiffenersAreOnSamePlane()
        {
            if (FromStiffener.ParentPlate.JsName == ToStiffener.ParentPlate.JsName)
            {
                return true;
            }
            else
            {
                var fromParentNormal = FromStiffener.GetParentPlatePlane();
                var toParentNormal = ToStiffener.GetParentPlatePlane();
                return OBBEBEX.One.Geometry.Vector3D.AngleBetween(fromParentNormal.NhPlane.Normal, toParentNormal.NhPlane.Normal) < 30;
            }
        }
    }
}
