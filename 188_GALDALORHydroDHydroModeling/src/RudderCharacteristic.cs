/*
 * Holds the coefficients K1, K2 and K3, an angular velocity and a maximum rudder angle that
 * rudders reference, with defaults of 1, 100, 0.01, 2°/s and 35°. It renders nothing itself.
 * Instead, RaiseRenderRequest finds each Rudder in the workspace that resolves to this object and
 * asks for it to be redrawn, since Rudder.Render draws its sweep from MaxAngle.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(RudderCharacteristics))]
    public class RudderCharacteristic : Concept
    {
        double k1;
        double k2;
        double k3;

        AngularFrequency angularVelocity;
        Angle maxAngle;

        public RudderCharacteristic()
        {
            SetInitialValues();
        }

        public RudderCharacteristic(CompositeConcept parent, string name)
            : base(parent, name)
        {
            SetInitialValues();
        }

        private void SetInitialValues()
        {
            k1 = 1;
            k2 = 100;
            k3 = 0.01;
            maxAngle = 35.0 * Angle.Degree;
            angularVelocity = 2.0 * AngularFrequency.DegreesPerSecond;
        }

        /// <summary>
        /// With no workspace, nothing is published. Otherwise one RenderRequestMessage goes out,
        /// with true as its second argument, for each Rudder whose resolved characteristic is this
        /// instance; if no rudder uses it, none go out.
        /// </summary>
        protected override void RaiseRenderRequest(bool isChildRequest = false)
        {
            var workspace = this.GetWorkspace();
            if (workspace != null)
            {
                var appliedList = workspace.FindAll<Rudder>().Where(r => r.RudderCharacteristic.Value == this);
                foreach (var applied in appliedList)
                {
                    this.GetEventAggregator().Publish(new RenderRequestMessage(applied, true));
                }
            }
        }

        /// <summary>
        /// Reads the number back from the quantity's text form. The part before the first space is
        /// parsed by double.TryParse under the current culture, and text that doesn't parse gives
        /// 0. The result is in whatever unit that text form shows.
        /// </summary>
        public double GetAngularVelocityInDegreesPerSecond()
        {
            var valueString = AngularVelocity.ToString().Split(' ').FirstOrDefault();
            if (valueString is null)
            {
                return 0;
            }
            if (double.TryParse(valueString, out double value))
            {
                return value;
            }
            return 0;
        }

        [DataMember]
        [Required]
        [Scriptable]
        public double K1
        {
            get
            {
                return k1;
            }
            set
            {
                SetValue(ref k1, value, PropertyChangedFlags.AffectsResults, nameof(this.K1));
            }
        }

        [DataMember]
        [Required]
        [Scriptable]
        public double K2
        {
            get
            {
                return k2;
            }
            set
            {
                SetValue(ref k2, value, PropertyChangedFlags.AffectsResults, nameof(this.K2));
            }
        }

        [DataMember]
        [Required]
        [Scriptable]
        public double K3
        {
            get
            {
                return k3;
            }
            set
            {
                SetValue(ref k3, value, PropertyChangedFlags.AffectsResults, nameof(this.K3));
            }
        }

        [DataMember]
        [Required]
        [Scriptable]
        public AngularFrequency AngularVelocity
        {
            get
            {
                return angularVelocity;
            }
            set
            {
                SetValue(ref angularVelocity, value, PropertyChangedFlags.AffectsResults, nameof(this.AngularVelocity));
            }
        }

        /// <summary>
        /// Drives the rudder drawing: the arc, the wedge corners and the arrowheads in
        /// Rudder.Render all come from this angle.
        /// </summary>
        [DataMember]
        [Required]
        [Scriptable]
        public Angle MaxAngle
        {
            get
            {
                return maxAngle;
            }
            set
            {
                SetValue(ref maxAngle, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults, nameof(this.MaxAngle));
            }
        }
    }
}
