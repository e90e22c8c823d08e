/*
 * Shifts an element model by a stored direction vector. GetTransform builds the translation in the
 * referenced model's length unit, falling back to metres when no model is set, and returns the
 * inverse of that matrix, which is a translation by the negated vector. GetModelInfo joins the
 * model info and the vector text with a semicolon.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Translation transformation.
    /// </summary>
    public class ModelTranslation : ModelTransformation
    {
        public ModelTranslation()
        {
        }

        public ModelTranslation(CompositeConcept parent, string name)
         : base(parent, name)
        {
            // Only this constructor starts with a zero vector; the parameterless one leaves
            // translation null until it is set or deserialized.
            translation = new Direction3D(0, 0, 0, QuantityTypes.Length.Metre);
        }
        
        /// <summary>
        /// Extra translation distanced specified as Direction3D object. Positive direction is the direction away from the origo.
        /// </summary>
        [OptionalAttribute]
        [Scriptable]
        [DataMember]
        public Direction3D? Translation
        {
            get { return translation; }
            set { SetValue(ref translation, value, "Translation"); }
        }

        protected override IEnumerable<object> GetDependencies()
        {
            yield return ElementModel.Value;
        }

        public override Matrix3D GetTransform()
        {
            QuantityTypes.Length lengthUnit = ElementModel.HasValue ? ElementModel.Value.GetLengthUnit() : QuantityTypes.Length.Metre;

            // For example, a stored vector of (2, 0, 0) in metres gives a matrix that translates
            // by (-2, 0, 0).
            return translation.ToTranslationMatrix3D(lengthUnit).Inverse();
        }

        public override string GetModelInfo()
        {
            string infoPrefix = ElementModel.HasValue ? ElementModel.Value.GetModelInfo() : string.Empty;
            // With no vector set, the summary ends at the separator.
            string directionInfo = Translation != null ? translation.Value.ToString() : string.Empty;
            return infoPrefix + ';' + directionInfo;
        }

        #region Fields
        private Direction3D? translation;
        #endregion
    }
}
