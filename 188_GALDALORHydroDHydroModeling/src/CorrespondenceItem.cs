/*
 * Holds one row of the correspondence table. The Morison side is given by an element number with
 * an optional sub-element number, or by a reference to a pressure area element or a Morison 3D
 * element. The panel side is given by a hierarchy reference number and a panel element number.
 * Each setter marks the change as affecting results.
 */
namespace GALDALOR.HydroD.HydroModeling
{
	using GALDALOR.Sesam.Commons.ConceptCore;
	using GALDALOR.Commons.ModelCore;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System;
	using System.Runtime.Serialization;

	[RequiredParent(typeof(Correspondence))]
	public class CorrespondenceItem : WorkspaceObjectSlimAttachDetachNotifications
	{
		private int morisonModelElementNumber;
		/// <summary>
		/// Null means no sub-element, and Correspondence then uses 0.
		/// </summary>
		private int? morisonModelSubElementNumber;
		private Reference<PressureAreaElement> pressureAreaElement;
		private Reference<Morison3DElement> morison3DElement;
		private int hierarchyReferenceNumber;
		private int panelModelElementNumber;

		public CorrespondenceItem()
		{
		}

		/// <summary>
		/// Correspondence checks the pressure area reference first, so a row that has both
		/// references is handled as a pressure area row.
		/// </summary>
		public bool IsDefinedByPressureAreaElement => PressureAreaElement.HasValue;

		public bool IsDefinedByMorison3DElement => Morison3DElement.HasValue;

		/// <summary>
		/// Gives the choices for the reference pickers, and is empty while the item is not in a
		/// workspace.
		/// </summary>
		[Browsable(false)]
		public IEnumerable<Reference<PressureAreaElement>> PressureAreaElements => GetWorkspace() == null
					? Array.Empty<Reference<PressureAreaElement>>()
					: GetWorkspace()!.CreateReferenceList<PressureAreaElement>(true);

		[Browsable(false)]
		public IEnumerable<Reference<Morison3DElement>> Morison3DElements => GetWorkspace() == null
					? Array.Empty<Reference<Morison3DElement>>()
					: GetWorkspace()!.CreateReferenceList<Morison3DElement>(true);

		[DataMember]
		[Scriptable(true)]
		public int MorisonModelElementNumber
		{
			get => morisonModelElementNumber;
			set => SetValue(ref morisonModelElementNumber, value, PropertyChangedFlags.AffectsResults, nameof(MorisonModelElementNumber));
		}

		[DataMember]
		[Scriptable(true)]
		public int? MorisonModelSubElementNumber
		{
			get => morisonModelSubElementNumber;
			set => SetValue(ref morisonModelSubElementNumber, value, PropertyChangedFlags.AffectsResults, nameof(MorisonModelSubElementNumber));
		}

		[DataMember]
		[Scriptable(true)]
		[ItemsSourceProperty(nameof(PressureAreaElements))]
		public Reference<PressureAreaElement> PressureAreaElement
		{
			get
			{
				// The reference is resolved before it is returned, so callers get its current
				// target.
				ResolveReference(ref pressureAreaElement);
				return pressureAreaElement;
			}
			set => SetReference(ref pressureAreaElement, value, PropertyChangedFlags.AffectsResults, nameof(PressureAreaElement));
		}

		[DataMember]
		[Scriptable(true)]
		[ItemsSourceProperty(nameof(Morison3DElements))]
		public Reference<Morison3DElement> Morison3DElement
		{
			get
			{
				ResolveReference(ref morison3DElement);
				return morison3DElement;
			}
			set => SetReference(ref morison3DElement, value, PropertyChangedFlags.AffectsResults, nameof(Morison3DElement));
		}

		[DataMember]
		[Scriptable(true)]
		public int HierarchyReferenceNumber
		{
			get => hierarchyReferenceNumber;
			set => SetValue(ref hierarchyReferenceNumber, value, PropertyChangedFlags.AffectsResults, nameof(HierarchyReferenceNumber));
		}

		[DataMember]
		[Scriptable(true)]
		public int PanelModelElementNumber
		{
			get => panelModelElementNumber;
			set => SetValue(ref panelModelElementNumber, value, PropertyChangedFlags.AffectsResults, nameof(PanelModelElementNumber));
		}
	}
}
