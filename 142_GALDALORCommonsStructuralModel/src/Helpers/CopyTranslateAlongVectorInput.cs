/*
 * Describes one copy of scantlings objects shifted by a vector of three length parameters. It
 * serves both as data, through TranslationVector in meters, and as a script generator through
 * GetCopyTranslateScriptCommand. Copy is fixed to true and NumberOfCopies to 1.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// One copy of the scantlings objects moved along a 3D vector whose components are lengths
    /// (script expressions), as CopyAndTranslateAlongVector takes them.
    /// </summary>
    public class CopyTranslateAlongVectorInput : ICopyTranslate3DInput
    {
        private readonly LengthParameter _dX;
        private readonly LengthParameter _dY;
        private readonly LengthParameter _dZ;

        public CopyTranslateAlongVectorInput(LengthParameter dX, LengthParameter dY, LengthParameter dZ)
        {
            _dX = dX;
            _dY = dY;
            _dZ = dZ;
        }

        public bool Copy => true;

        public int NumberOfCopies => 1;

        /// <summary>
        /// Rebuilt on every read from the parameters' current meter values, so later edits to the
        /// parameters show up here.
        /// </summary>
        public Vector3D TranslationVector => new Vector3D(_dX.ValueInMeter, _dY.ValueInMeter, _dZ.ValueInMeter);

        public string GetCopyTranslateScriptCommand(IReadOnlyCollection<IScantlingsObjectWithPathDefinition> scantlingsObjects)
        {
            // Passes each component's expression script rather than its number, so the command
            // keeps any formula the length was given. The components follow the objects in X, Y, Z
            // order.
            return GeometryScriptCommandsBase.GetScriptCommand("CopyAndTranslateAlongVector", null, scantlingsObjects,
                _dX.GetExpressionScript(), _dY.GetExpressionScript(), _dZ.GetExpressionScript());
        }
    }
}
