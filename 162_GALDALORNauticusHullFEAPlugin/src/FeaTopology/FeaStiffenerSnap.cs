using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    /// <summary>
    /// Pairs a stiffener with the stiffener it may be snapped to, and records once at construction
    /// whether both lie on about the same plate plane.
    /// </summary>
    public class FeaStiffenerSnap
    {
        /// <summary>
        /// Creates a Models representing a stiffener that has a second edge point snapped to a surface.
        /// This object will contain all the necessarry to perform the snap operation.
        /// 
        /// NOTE: The two stiffeners need to be aligned, e.g the stiffener need 
        /// to be created before this operation is performed.
        /// </summary>
        /// <param name="fromStiff">The stiffener that shall be snapped to another surface.</param>
        /// <param name="toStiff">The stiffener of which the second edge of the from stiffener may be snapped to.</param>
        /// <param name="isSnapFromFirstPoint">Do we wish to snap the from-Stiffener by using first edge point(Point 1). If not, we should snap using the other point (Point 2).</param>
        /// <param name="snapFromRefPoint">The point on the stiffener that shall be snapped, e.g the endpoint of the from-stiffener.</param>
        public FeaStiffenerSnap(FeaStiffener fromStiff, FeaStiffener toStiff, bool isSnapFromFirstPoint, FeaPoint snapFromRefPoint)
        {
            this.FromStiffener = fromStiff;
            this.ToStiffener = toStiff;
            this.IsFromStiffenerPoint1 = isSnapFromFirstPoint;
            this.FromStiffenerRefPoint = snapFromRefPoint;
            // Must run after FromStiffener and ToStiffener are set, since the check reads both
            // parent plates.
            this.AreStiffenersOnSamePlane = CheckIfStiffenersAreOnSamePlane();
            // Starts as the current script name of the from-stiffener; the snap may later give it
            // a new one.
            this.FromStiffenerNewName = fromStiff.JsName;
        }

        public FeaPoint FromStiffenerRefPoint { get; set; }
        public FeaStiffener FromStiffener { get; set; }
        public FeaStiffener ToStiffener { get; set; }   
        public bool IsFromStiffenerPoint1 { get; set; }
        public bool AreStiffenersOnSamePlane { get; set; }
        public string FromStiffenerNewName { get; set; }

        /// <summary>
        /// Same parent plate always counts as the same plane; otherwise the plate normals must
        /// differ by less than 30 degrees.
        /// </summary>
        private bool CheckIfStiffenersAreOnSamePlane()
        {
            if (this.FromStiffener.ParentPlate.JsName
                    == this.ToStiffener.ParentPlate.JsName)
                return true;

            // Plates on the hullform are never compared by normal, so a pair involving one only
            // matches through the shared plate name above.
            if (this.FromStiffener.ParentPlate.IsOnHullform || this.ToStiffener.ParentPlate.IsOnHullform)
                return false;

            //Get planes on which the two stiffs are located on.
            var fromSitff_TopPlane = this.FromStiffener.GetParentPlatePlane();
            var toStiff_TopPlane = this.ToStiffener.GetParentPlatePlane();
            


            // The angle is between normals, so two planes whose normals point opposite ways (about
            // 180 degrees) count as different planes.
            return Vector3D.AngleBetween(fromSitff_TopPlane.NhPlane.Normal, toStiff_TopPlane.NhPlane.Normal) < 30;
        }
      
    }
}
