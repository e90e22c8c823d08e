/*
 * Stores a table of correspondence items that link Morison-model elements to panel-model elements,
 * and turns it into grouped data and red arrows between the two models. The parent is always the
 * owning MorisonModel, while the panel model and loading condition are the first ones found under
 * the nearest HydroModel ancestor. GetCorrespondenceData groups panel element numbers under one
 * key per Morison element and super element. Render draws one arrow per table row from the panel
 * element midpoint to the Morison element midpoint.
 */
namespace GALDALOR.HydroD.HydroModeling
{
	using OBBEBEX.One.Geometry;
	using GALDALOR.Commons.Graphics;
	using GALDALOR.Sesam.Commons.ConceptCore;
	using GALDALOR.Commons.ModelCore;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	[RequiredParent(typeof(MorisonModel))]
	[ConceptMultiplicity(0, 1)]
	[HideFromAddConceptContextMenu]
	public class Correspondence : CompositeConcept, IRenderable
	{
		private RelationalList<CorrespondenceItem>? correspondenceTable;

		public Correspondence(CompositeConcept parent, string name) : base(parent, name)
		{
		}

		public Correspondence()
		{
		}

		[Scriptable(true)]
		public RelationalList<CorrespondenceItem> CorrespondenceTable => correspondenceTable ??= new(this, nameof(CorrespondenceTable), true);

		public PanelModel? GetPanelModel()
		{
			HydroModel? hydroModel = this.GetAncestor<HydroModel>();
			return hydroModel?.FindFirst<PanelModel>();
		}

		public MorisonModel? GetMorisonModel() => GetParent() as MorisonModel;

		/// <summary>
		/// A record compares by value, so table rows that give the same four numbers share one
		/// dictionary key.
		/// </summary>
		public record CorrespondenceRecord(int MorisonElementNumber, int MorisonSubElementNumber, int SuperElementNumber, int SuperElementIndex);

		public LoadingCondition? GetLoadingCondition()
		{
			HydroModel? hydroModel = this.GetAncestor<HydroModel>();
			return hydroModel?.FindFirst<LoadingCondition>();
		}

		/// <summary>
		/// Returns an empty dictionary when there is no panel model data or no Morison parent. A
		/// row is skipped when its hierarchy reference finds no super element or hierarchy node, or
		/// when its pressure area element is not among the model's pressure areas.
		/// </summary>
		public Dictionary<CorrespondenceRecord, List<int>> GetCorrespondenceData()
		{
			PanelModel? panelModel = this.GetPanelModel();
			var panelModelModel = panelModel?.GetModel();

			if (panelModelModel == null)
			{
				return new Dictionary<CorrespondenceRecord, List<int>>();
			}

			MorisonModel? morisonModelInCorrespondence = this.GetMorisonModel();
			if (morisonModelInCorrespondence == null)
			{
				return new Dictionary<CorrespondenceRecord, List<int>>();
			}

			var correspondences = new Dictionary<CorrespondenceRecord, List<int>>();
			// With no loading condition, the identity transform is used. Only node ids are kept,
			// and they are matched against the row's element Id as a string.
			var paAreaIds = morisonModelInCorrespondence.GetPressureAreaElementDataList(this.GetLoadingCondition()?.GetInputToGlobalTransform() ?? OBBEBEX.One.Geometry.Matrix3D.Identity).Select(pa => pa.NodeId).ToList();

			foreach (var correspondenceItem in this.CorrespondenceTable)
			{
				var (hierarchyNode, superElement, transform) = panelModelModel.GetSuperElementAndTransform(correspondenceItem.HierarchyReferenceNumber);

				int? superElementType = superElement?.SuperElementTypeNumber;
				int? superElementIndex = hierarchyNode?.SuperElementIndex;

				if (superElementType == null || superElementIndex == null)
				{
					continue;
				}

				if (correspondenceItem.IsDefinedByPressureAreaElement)
				{
					if (!paAreaIds.Contains(correspondenceItem.PressureAreaElement!.Id.ToString()))
					{
						continue;
					}
				}

				// Rows defined by a pressure area or 3D element always get sub-element 0, and
				// other rows use their sub-element number or 0 when it is null. For example,
				// element 12 with a null sub-element, super element type 3 and index 1 gives the
				// key (12, 0, 3, 1).
				var currentCorrespondenceData = correspondenceItem.IsDefinedByPressureAreaElement || correspondenceItem.IsDefinedByMorison3DElement
					? new CorrespondenceRecord(correspondenceItem.MorisonModelElementNumber, 0, superElementType.Value, superElementIndex.Value)
					: new CorrespondenceRecord(correspondenceItem.MorisonModelElementNumber, correspondenceItem.MorisonModelSubElementNumber ?? 0,
										superElementType.Value, superElementIndex.Value);

				// Duplicate keys collect into one list: two rows with the key above and panel
				// elements 5 and 7 give [5, 7].
				if (!correspondences.TryGetValue(currentCorrespondenceData, out List<int>? existingData))
				{
					existingData = new List<int>();
					correspondences[currentCorrespondenceData] = existingData;
				}
				existingData.Add(correspondenceItem.PanelModelElementNumber);
			}

			return correspondences;
		}

		public void Render(IGraphicsFactory factory, GALDALOR.Sesam.Commons.ConceptCore.RenderContext context, RenderOptions options)
		{
			var morisonModel = this.GetMorisonModel();
			var morisonModelModel = morisonModel?.GetModel();

			var panelModel = this.GetPanelModel();
			var panelModelModel = panelModel?.GetModel();

			if (panelModelModel == null || morisonModelModel == null)
			{
				return;
			}

			// The index is passed to context.Create, one per row in table order.
			var ix = 0;

			foreach (var correspondenceItem in this.CorrespondenceTable)
			{
				int panelModelElementNumber = correspondenceItem.PanelModelElementNumber;

				var arrow = context.Create<ArrowModel>(factory, ix);
				arrow.BeginInit();
				arrow.Material = new ColorMaterial(factory, Colors.Red);
				arrow.Diameter = 0.2;
				// Either endpoint falls back to the origin when no midpoint is found.
				arrow.Start = panelModel?.GetMidPointCoordinateOfElement(panelModelElementNumber, correspondenceItem.HierarchyReferenceNumber) ?? new Point3D(0, 0, 0);
				arrow.End = morisonModel?.GetMidPointCoordinateOfElementInCorrespondence(correspondenceItem) ?? new Point3D(0, 0, 0);
				arrow.Divisions = 5;
				arrow.EndInit();

				context.AddModel(arrow, false);
				ix++;
			}
		}
		protected override IEnumerable<object> GetDependencies()
		{
			// Yields the panel model even when it is null.
			yield return GetPanelModel();
		}
	}
}
