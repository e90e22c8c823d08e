/*
 * Describes the surface on one side of a curve segment: the segment, the surface, two levels of
 * function type and a watertight flag. Under binary serialization the segment and surface fields
 * are skipped, so they are null after deserialization. The function types and the flag's backing
 * field are kept.
 */
using System;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class CurveSegmentSurfaceInfo
    {
        [NonSerialized]
        private CurveSegment _segment;
        [NonSerialized]
        private Surface _surface;
        private EnumSurfaceFunctionType _functionType;
        private EnumSurfaceFunctionTypeLevel2 _functionTypeLevel2;
        
        public CurveSegment Segment
        {
            get { return _segment; }
            set { _segment = value; }
        }

        public Surface Surface
        {
            get { return _surface; }
            set { _surface = value; }
        }

        public EnumSurfaceFunctionType FunctionType
        {
            get { return _functionType; }
            set { _functionType = value; }
        }

        public EnumSurfaceFunctionTypeLevel2 FunctionTypeLevel2
        {
            get { return _functionTypeLevel2; }
            set { _functionTypeLevel2 = value; }
        }

        public bool IsWaterTight { get; set; }

        /// <summary>
        /// Compares only the two function types and the watertight flag. Segment and surface are
        /// ignored, so infos from different surfaces with equal properties are equal. A null
        /// otherInfo throws a NullReferenceException.
        /// </summary>
        public bool PropertiesEqual(CurveSegmentSurfaceInfo otherInfo)
        {
            if (ReferenceEquals(this, otherInfo))
                return true;

            return (FunctionType == otherInfo.FunctionType
                && FunctionTypeLevel2 == otherInfo.FunctionTypeLevel2
                && IsWaterTight == otherInfo.IsWaterTight);
        }
    }
}
