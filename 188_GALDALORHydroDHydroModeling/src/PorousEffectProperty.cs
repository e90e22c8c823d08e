/*
 * Stores one porous effect as two scriptable doubles, a real part A and an imaginary part B, under
 * a PorousEffectProperties parent. Both setters go through SetValue.
 */
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(PorousEffectProperties))]
    public class PorousEffectProperty : Concept
    {
        #region fields

        private double realPartA;
        private double imaginaryPartB;

        #endregion fields

        #region constructors

        public PorousEffectProperty() { }

        public PorousEffectProperty(CompositeConcept parent, string name)
            : base(parent, name) { }

        #endregion constructors

        #region properties
        /// <summary>
        /// Has no range attribute, so any value, including a negative one, passes validation.
        /// </summary>
        [DataMember]
        [Scriptable]
        public double RealPartA
        {
            get
            {
                return this.realPartA;
            }
            set
            {
                SetValue(ref this.realPartA, value);
            }
        }

        /// <summary>
        /// Only B carries a lower bound; values below 0 fail validation, while 0 itself is
        /// accepted.
        /// </summary>
        [DataMember]
        [Scriptable]
        [GreaterThanOrEqualTo(0.0)]
        public double ImaginaryPartB
        {
            get
            {
                return this.imaginaryPartB;
            }
            set
            {
                SetValue(ref this.imaginaryPartB, value);
            }
        }


        #endregion properties
    }
}
