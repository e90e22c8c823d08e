/*
 * Records an opening's insert point in meters from a cut-out and compares two such records within
 * Tolerance.Default.
 */
using System;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class OpeningModelProperties
    {
        private double _insertValueU;
        private double _insertValueV;

        /// <summary>
        /// Only a GeneralCutOut with a ClosedLoopTemplateAndReferencePointPath supplies values; a
        /// null or any other cut-out leaves both coordinates at 0.
        /// </summary>
        public OpeningModelProperties(CutOut cutOut)
        {
            using(new Plugin.Service.Model.InitializationScope(false, false))
            {
                if(cutOut is GeneralCutOut)
                {
                    var generalCutOut = cutOut as GeneralCutOut;
                    if(generalCutOut.Path is ClosedLoopTemplateAndReferencePointPath)
                    {
                        var path = generalCutOut.Path as ClosedLoopTemplateAndReferencePointPath;
                        _insertValueU = path.InsertPointU.ValueInMeter;
                        _insertValueV = path.InsertPointV.ValueInMeter;
                    }
                }
            }
        }

        public bool Equals(OpeningModelProperties otherOpening)
        {
            if(otherOpening == null)
                return false;

            // The check is strictly less-than on each axis, so a difference exactly equal to the
            // tolerance counts as unequal.
            return Math.Abs(otherOpening._insertValueU - _insertValueU) < Tolerance.Default
                && Math.Abs(otherOpening._insertValueV - _insertValueV) < Tolerance.Default;
        }
    }
}
