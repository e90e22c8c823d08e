/*
 * Places a pressure area on a Morison model at a structural node, oriented by a guide node and
 * sized by a diameter of zero or more. The inherited superelement lookup checks both node numbers.
 * The guide node must also differ from the main node.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(MorisonModel))]
    [InvisibleChild]
    public class PressureAreaElement : MorisonNodeBasedElement
    {
        private int nodeNumber;
        private int guideNodeNumber;
        private Length diameter;

        public PressureAreaElement()
        { }
        public PressureAreaElement(CompositeConcept parent, string name) : base(parent, name)
        { }

        [DataMember]
        [Scriptable(true)]
        [ValidationMethod(nameof(ValidateNodeNumber))]
        public int NodeNumber
        {
            get => nodeNumber;
            set
            {
                // A real change to the node also announces GuideNodeNumber, because the guide node
                // is valid only while it differs from this value.
                if (SetValue(ref nodeNumber, value, PropertyChangedFlags.AffectsResults))
                {
                    RaisePropertyChanged(nameof(GuideNodeNumber));
                }
            }
        }

        [DataMember]
        [Scriptable(true)]
        [ValidationMethod(nameof(ValidateGuideNodeNumber))]
        public int GuideNodeNumber
        {
            get => guideNodeNumber;
            set => SetValue(ref guideNodeNumber, value, PropertyChangedFlags.AffectsResults);
        }

        [DataMember]
        [Scriptable(true)]
        [GreaterThanOrEqualTo(0.0)]
        [ValidNumber]
        public Length Diameter
        {
            get => diameter;
            set => SetValue(ref diameter, value, PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Compares the current properties first. With node 7 and guide 7 it fails with the
        /// same-node message before the node lookup runs. With guide 8 it goes on to check the
        /// passed number against the superelements.
        /// </summary>
        public ValidationResult ValidateGuideNodeNumber(string propertyName, int nodeNumber)
        {
            if (GuideNodeNumber == NodeNumber)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.GuideNodeNumberSameNodeNumber,
                    "The guide node number is the same as the node number.");
            }
            return ValidateNodeNumber(propertyName, nodeNumber);
        }

        #region localized ValidationResult message

        enum LocalizationKeys
        {
            GuideNodeNumberSameNodeNumber
        }

        #endregion
    }
}
