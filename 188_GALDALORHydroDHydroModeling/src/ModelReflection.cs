/*
 * Mirrors an element model through any combination of the three coordinate planes. Three boolean
 * flags, each stored through SetValue so that a change raises a notification under the property
 * name, select which axes flip. GetTransform turns the flags into a diagonal scaling matrix.
 * GetModelInfo builds a semicolon-separated summary that starts with the referenced model's own
 * info.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using OBBEBEX.One.Geometry;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Reflection transformation.
    /// </summary>
    public class ModelReflection : ModelTransformation
    {
        public ModelReflection()
        {
        }

        public ModelReflection(CompositeConcept parent, string name)
         : base(parent, name)
        {
        }

        /// <summary>
        /// Reflect in XZ plane (yes/no).
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool ReflectXZ
        {
            get
            {
                return reflectXZ;
            }
            set
            {
                SetValue(ref reflectXZ, value, "ReflectXZ");
            }
        }

        /// <summary>
        /// Reflect in YZ plane (yes/no).
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool ReflectYZ
        {
            get
            {
                return reflectYZ;
            }
            set
            {
                SetValue(ref reflectYZ, value, "ReflectYZ");
            }
        }

        /// <summary>
        /// Reflect in XY plane (yes/no).
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool ReflectXY
        {
            get
            {
                return reflectXY;
            }
            set
            {
                SetValue(ref reflectXY, value, "ReflectXY");
            }
        }

        /// <summary>
        /// Replaces the base dependency on the parent combined model with the referenced element
        /// model.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            yield return ElementModel.Value;
        }

        /// <summary>
        /// Each plane flips the axis normal to it: YZ negates X, XZ negates Y and XY negates Z. For
        /// example, ReflectYZ and ReflectXY set with ReflectXZ clear give Scaling(-1, 1, -1).
        /// </summary>
        public override Matrix3D GetTransform()
        {
            double reflectValueYZ = (ReflectYZ) ? -1.0d : 1.0d;
            double reflectValueXZ = (ReflectXZ) ? -1.0d : 1.0d;
            double reflectValueXY = (ReflectXY) ? -1.0d : 1.0d;

            return Matrix3D.Scaling(reflectValueYZ, reflectValueXZ, reflectValueXY);
        }

        /// <summary>
        /// The flags appear in the order XY, XZ, YZ, not in property order. With no element model
        /// the string starts with the separator, e.g. ";True;False;False".
        /// </summary>
        public override string GetModelInfo()
        {
            string infoPrefix = ElementModel.HasValue ? ElementModel.Value.GetModelInfo() : string.Empty;
            return infoPrefix + ';' + ReflectXY.ToString() + ";" + ReflectXZ.ToString() + ";" + ReflectYZ.ToString();
        }

        #region Fields

        private bool reflectXZ;
        private bool reflectYZ;
        private bool reflectXY;

        #endregion
    }
}
