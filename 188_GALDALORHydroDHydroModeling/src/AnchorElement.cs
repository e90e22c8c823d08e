/*
 * Describes an anchor on a Morison model: two integer node numbers, an x-axis angle and a
 * reference to an AnchorProperty picked from the workspace. Each setter goes through SetValue or
 * SetReference with render and results flags, so a change marks both the drawing and the computed
 * results as out of date. The reference is resolved when it is read. When the referenced
 * AnchorProperty reports a state change, OnReferenceStateChanged rebuilds the reference from that
 * object's Id.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(MorisonModel))]
    [InvisibleChild]
    public class AnchorElement : MorisonNodeBasedElement
    {
        private int fairleadNode;
        private int windlassNode;
        private Angle xaxisAngle;
        private Reference<AnchorProperty> anchorProperty;

        public AnchorElement()
        {
        }

        public AnchorElement(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        [Browsable(false)]
        public IEnumerable<Reference<AnchorProperty>> AnchorPropertyList
        {
            get
            {
                // With no workspace, the picker bound through ItemsSourceProperty gets an empty
                // array instead of null.
                return GetWorkspace()?.CreateReferenceList<AnchorProperty>(true) ?? new Reference<AnchorProperty>[0];
            }
        }


        protected override IEnumerable<object> GetDependencies()
        {
            // Only the referenced AnchorProperty is reported as a dependency. Reading it through
            // the property getter resolves the reference first.
            yield return AnchorProperty.Value;
        }

        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);

            // Only AnchorProperty sources rebuild the reference; any other source is handled by
            // the base call alone. The new reference goes through the setter, so it raises the
            // same render and results flags as a user edit.
            if (source is AnchorProperty anchorProperty)
            {
                AnchorProperty = Reference<AnchorProperty>.Parse(anchorProperty.Id);
            }
        }

        [DataMember]
        [Scriptable(true)]
        [ValidationMethod(nameof(ValidateNodeNumber))]
        public int FairleadNode
        {
            get
            {
                return fairleadNode;
            }
            set
            {
                // Both node properties use ValidateNodeNumber, and a change to either one flags
                // both rendering and results.
                SetValue(ref fairleadNode, value, PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults, nameof(FairleadNode));
            }
        }

        [DataMember]
        [Scriptable(true)]
        [ValidationMethod(nameof(ValidateNodeNumber))]
        public int WindlassNode
        {
            get
            {
                return windlassNode;
            }
            set
            {
                SetValue(ref windlassNode, value, PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults, nameof(WindlassNode));
            }
        }

        [ValidationMethod(nameof(ValidateXAxisAngle))]
        [DataMember]
        [Scriptable(true)]
        public Angle XaxisAngle
        {
            get
            {
                return xaxisAngle;
            }
            set
            {
                SetValue(ref xaxisAngle, value, PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults, nameof(XaxisAngle));
            }
        }

        [ItemsSourceProperty(nameof(AnchorPropertyList))]
        [ValidationMethod(nameof(ValidateAnchorProperty))]
        [DataMember]
        [Scriptable(true)]
        public Reference<AnchorProperty> AnchorProperty
        {
            get
            {
                // The field is passed by ref so ResolveReference can update the stored reference
                // before it is returned.
                ResolveReference(ref anchorProperty);
                return anchorProperty;
            }
            set
            {
                SetReference(ref anchorProperty, value, PropertyChangedFlags.AffectsRender | PropertyChangedFlags.AffectsResults, nameof(AnchorProperty));
            }
        }

        public ValidationResult ValidateXAxisAngle(string propertyName, object value)
        {
            // This checks the stored XaxisAngle, not the value argument. The bounds are inclusive:
            // 0 deg and 360 deg pass, while -1 deg or 361 deg fail.
            if (XaxisAngle < 0.0 * Angle.Degree || XaxisAngle > 360 * Angle.Degree)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidXAxisAngle, "The X axis angle should be in the range of 0 deg to 360 deg.");
            }
            return ValidationResult.Success;
        }

        public ValidationResult ValidateAnchorProperty(string propertyName, object value)
        {
            // An unset reference fails with the required-reference message. The fields of the
            // referenced AnchorProperty are not checked here.
            if (!AnchorProperty.HasValue)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.RequiredReference);
            }
            return ValidationResult.Success;
        }
        /// <summary>
        /// These are the keys for localized messages; only InvalidXAxisAngle is passed an English
        /// fallback text.
        /// </summary>
        private enum LocalizationKeys
        {
            InvalidXAxisAngle,
            RequiredReference
        }
    }
}
