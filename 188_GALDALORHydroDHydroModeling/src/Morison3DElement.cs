/*
 * Describes a node-based Morison element that takes its coefficients from a referenced
 * Morison3DProperty. It also stores a node number, an optional guide node and a drag-only flag.
 * The guide node is checked only when UseGuideNode is set, and the property reference must be
 * present. HasCorrespondence reports whether the parent model's correspondence table has a row
 * pointing at this element.
 */
namespace GALDALOR.HydroD.HydroModeling
{
	using System.Collections.Generic;
	using GALDALOR.Sesam.Commons.ApplicationCore;
	using GALDALOR.Sesam.Commons.ConceptCore;
	using System.Linq;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using GALDALOR.Sesam.Commons.ElementModel;
	using System.Runtime.Serialization;
	using GALDALOR.Commons.ModelCore;

	[RequiredParent(typeof(MorisonModel))]
	[InvisibleChild]
	public class Morison3DElement : MorisonNodeBasedElement
	{
		private int nodeNumber;
		private bool useGuideNode;
		private int guideNodeNumber;
		private bool dragOnly;

		private Reference<Morison3DProperty> morison3DProperty;

		public Morison3DElement()
		{
		}

		public Morison3DElement(CompositeConcept parent, string name) : base(parent, name)
		{
		}

		protected override IEnumerable<object> GetDependencies()
		{
			// Declares the referenced property as a dependency, so changes to it are tracked for
			// this element.
			yield return Morison3DProperty.Value;
		}

		[Browsable(false)]
		public IEnumerable<Reference<Morison3DProperty>> Morison3DPropertyList => GetWorkspace() == null
			? new Reference<Morison3DProperty>[0]
			: GetWorkspace()!.CreateReferenceList<Morison3DProperty>(true);

		public override void OnReferenceStateChanged(WorkspaceObject source)
		{
			base.OnReferenceStateChanged(source);
			// Whenever the source is a Morison3DProperty, the reference is set again from that
			// property's Id through the setter, which raises the usual change notice.
			if (source is Morison3DProperty property)
				Morison3DProperty = Reference<Morison3DProperty>.Parse(property.Id);
		}

		public ValidationResult? ValidateGuideNodeNumber(string propertyName, int nodeNumber)
		{
			// With the guide node off, any number passes, so a stale guide node number never
			// blocks validation.
			return useGuideNode ? ValidateNodeNumber(propertyName, nodeNumber) : ValidationResult.Success;
		}

		public ValidationResult? ValidateMorison3DProperty(string propertyName, object value)
		{
			// A missing reference produces the localized required-reference error.
			if (!Morison3DProperty.HasValue)
				return this.CreateLocalizedValidationResult(LocalizationKeys.RequiredReference);

			return ValidationResult.Success;
		}

		public bool HasCorrespondence()
		{
			var morisonModel = this.GetMorisonModel();

			// Returns false without searching when there is no Morison model or it reports no
			// correspondence.
			if (morisonModel == null || !morisonModel.HasCorrespondence) return false;
			var  correspondence = morisonModel.GetCorrespondence();
			// Looks for a row whose Morison3DElement reference has a value equal to this element,
			// and ignores rows defined in other ways.
			return correspondence?.CorrespondenceTable.FirstOrDefault(x => x.Morison3DElement.HasValue && x.Morison3DElement.Value == this) != null;
		}

		private enum LocalizationKeys
		{
			RequiredReference
		}

		[DataMember]
		[Scriptable(true)]
		[ValidationMethod(nameof(ValidateNodeNumber))]
		public int NodeNumber
		{
			get => nodeNumber;
			set => SetValue(ref nodeNumber, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults, nameof(NodeNumber));
		}

		[DataMember]
		[Scriptable(true)]
		public bool UseGuideNode
		{
			get => useGuideNode;
			set => SetValue(ref useGuideNode, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults, nameof(UseGuideNode));
		}

		[DataMember]
		[EnableBy(nameof(UseGuideNode))]
		[Scriptable(true)]
		[ValidationMethod(nameof(ValidateGuideNodeNumber))]
		public int GuideNodeNumber
		{
			get => guideNodeNumber;
			set => SetValue(ref guideNodeNumber, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults, nameof(GuideNodeNumber));
		}

		[DataMember]
		[Scriptable(true)]
		public bool DragOnly
		{
			get => dragOnly;
			set => SetValue(ref dragOnly, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults, nameof(DragOnly));
		}

		[DataMember]
		[ItemsSourceProperty(nameof(Morison3DPropertyList))]
		[Scriptable]
		[ValidationMethod(nameof(ValidateMorison3DProperty))]
		public Reference<Morison3DProperty> Morison3DProperty
		{
			get
			{
				ResolveReference(ref morison3DProperty);
				return morison3DProperty;
			}
			set => SetReference(ref morison3DProperty, value,
				PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults, nameof(Morison3DProperty));
		}
	}
}
