/*
 * Supplies the property-grid rows for one or more selected simplified cutouts, and Refresh
 * replaces the selection and re-raises every row. When several cutouts are selected, the name,
 * panel and segment rows list one entry per cutout. Breadth and distance from reference are edited
 * for the whole selection through LengthParameterMultiProperty helpers. The insertion rows are
 * filled only for a single cutout. The watertight flag reads true only when every selected cutout
 * is watertight, and a write applies it to all of them at once.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Commons.StructuralModel.Helpers;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
	public class SimplifiedCutoutPropertyView : Observable, IObservableGrid
	{
		/// <summary>
		/// The current selection; its contents are replaced only by Refresh.
		/// </summary>
		private readonly List<SimplifiedCutout> _selectedSimplified = new List<SimplifiedCutout>();
		/// <summary>
		/// Created lazily by the breadth getter; until that getter has run once, the setter does
		/// nothing.
		/// </summary>
		private LengthParameterMultiProperty _breadthParameter;
		private LengthParameterMultiProperty _distanceFromReferenceParameter;
		public bool PropagateChange = false;

		#region General properties

		[Display(Order = 1, GroupName = "General", ShortName = "Name", Description = "Name of cutout.")]
		public string Name
		{
			get
			{
				if (_selectedSimplified == null)
					return string.Empty;

				if (_selectedSimplified.Count == 0)
					return string.Empty;

				// Lists each cutout's index within its parent's cutout list, so cutouts at 0 and 3
				// give "Openings 0 3 " with a trailing space.
				if (_selectedSimplified.Count > 1)
				{
					var sb = new StringBuilder();
					sb.Append("Openings ");
					foreach (var simpl in _selectedSimplified)
						sb.Append(simpl.Parent.CutOuts.IndexOf(simpl) + " ");
					return sb.ToString();
				}

				// For example, a cutout at index 2 in its parent gives "Opening 2".
				if (_selectedSimplified.Count == 1)
					return "Opening " + _selectedSimplified[0].Parent.CutOuts.IndexOf(_selectedSimplified[0]);

				return string.Empty;
			}
		}

		[Display(Order = 2, GroupName = "General", ShortName = "Panel name", Description = "Name of panel.")]
		public string PanelName
		{
			get
			{
				if (_selectedSimplified == null)
					return string.Empty;

				if (_selectedSimplified.Count == 0)
					return string.Empty;

				// One panel name per cutout, reached through its reference segment and followed by
				// a space.
				if (_selectedSimplified.Count > 1)
				{
					var sb = new StringBuilder();
					foreach (var simpl in _selectedSimplified)
						sb.Append(simpl.ReferenceSegment.Value.ParentPanel.Name + " ");
					return sb.ToString();
				}

				if (_selectedSimplified.Count == 1)
					return _selectedSimplified[0].Parent.Name;

				return string.Empty;
			}
		}

		[Display(Order = 3, GroupName = "General", ShortName = "Segment name", Description = "Name of segment.")]
		public string SegmentName
		{
			get
			{
				if (_selectedSimplified == null)
					return string.Empty;

				if (_selectedSimplified.Count == 0)
					return string.Empty;

				if (_selectedSimplified.Count > 1)
				{
					var sb = new StringBuilder();
					// Each entry is formatted by PrepareSegmentName and separated from the next by
					// a space.
					foreach (var simpl in _selectedSimplified)
						sb.Append(PrepareSegmentName(simpl.ReferenceSegment.Value) + " ");
					return sb.ToString();
				}

				if (_selectedSimplified.Count == 1)
					return PrepareSegmentName(_selectedSimplified[0].ReferenceSegment.Value);

				return string.Empty;
			}
		}

		[Display(Order = 4, GroupName = "General", ShortName = "Breadth [mm]", Description = "Breadth of cutout.")]
		[Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
		public string BreadthString
		{
			get
			{
				if (_selectedSimplified == null || _selectedSimplified.Count == 0)
					return string.Empty;

				if (_breadthParameter == null)
					_breadthParameter = new LengthParameterMultiProperty();
				// Passes the first cutout's breadth as the primary value and every breadth as the
				// list, so the helper sees the whole selection.
				_breadthParameter.Initialize(this, _selectedSimplified[0].Breadth, _selectedSimplified.Select(s => s.Breadth).ToList());
				return _breadthParameter.GetExpression();
			}
			set
			{
				// Null-conditional: a value entered before the first get has created the helper is
				// dropped.
				_breadthParameter?.SetExpression(value);
			}
		}

		#endregion

		#region Insertion mode
		[Display(Order = 51, GroupName = "Insertion mode", ShortName = "Insertion mode", Description = "Insertion mode")]
		public string InsertionMode
		{
			get
			{
				if (_selectedSimplified == null)
					return string.Empty;

				if (_selectedSimplified.Count == 0)
					return string.Empty;

				// A selection of several cutouts leaves the mode row blank.
				if (_selectedSimplified.Count == 1)
					return PrepareInsertionName(_selectedSimplified[0].OpeningMode.Value);

				return string.Empty;
			}
		}

		[Display(Order = 52, GroupName = "Insertion mode", ShortName = "Insertion reference name", Description = "Insertion reference name")]
		public string InsertionReferenceName
		{
			get
			{
				if (_selectedSimplified == null)
					return string.Empty;

				if (_selectedSimplified.Count == 0)
					return string.Empty;

				// The reference text depends on the mode. A node gives "Node" plus its index in
				// the panel's node list with no space, such as "Node3". A stiffener gives its
				// display name. Centred and any other mode give an empty string.
				if (_selectedSimplified.Count == 1)
					switch (_selectedSimplified[0].OpeningMode.Value)
					{
						case OpeningMode.DistanceFromNode:
							{
								return "Node" + _selectedSimplified[0].ReferenceNode.Value.ParentPanel.UVNodes.IndexOf(
											_selectedSimplified[0].ReferenceNode.Value);
							}
						case OpeningMode.DistanceFromStiffener:
							return _selectedSimplified[0].ReferenceStiffener.Value.DisplayName;
						case OpeningMode.SegmentCentered:
							return string.Empty;
					}
				return string.Empty;
			}
		}

		[Display(Order = 53, GroupName = "Insertion mode", ShortName = "Distance from reference [mm]", Description = "Distance from insertion reference")]
		[Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
		public string DistanceFromReferenceString
		{
			get
			{
				if (_selectedSimplified == null || _selectedSimplified.Count == 0)
					return string.Empty;

				if (_distanceFromReferenceParameter == null)
					_distanceFromReferenceParameter = new LengthParameterMultiProperty();
				// Same pattern as breadth: the first cutout's distance is the primary value, and
				// all selected distances are passed as the list.
				_distanceFromReferenceParameter.Initialize(this, _selectedSimplified[0].DistanceFromReference,
					_selectedSimplified.Select(s => s.DistanceFromReference).ToList());
				return _distanceFromReferenceParameter.GetExpression();
			}
			set
			{
				_distanceFromReferenceParameter?.SetExpression(value);
			}
		}

		#endregion


		#region Edit properties

		[Display(Order = 5, GroupName = "General", ShortName = "Watertight", Description = "Watertight of cutout.")]
		public bool Watertight
		{
			get
			{
				// All makes a mixed selection read as false; an empty selection also reads false.
				if (_selectedSimplified?.Count > 0)
					return _selectedSimplified.All(s => s.IsWaterTight);
				return false;
			}
			set
			{
				// Applies the value to every selected cutout in one call, then re-raises only this
				// row.
				CreateCutOutHelper.SetWatertightOnCutouts(_selectedSimplified?.OfType<CutOut>().ToList(), value);
				RaisePropertyChanged(nameof(Watertight));
			}
		}

		/// <summary>
		/// Maps each mode to its display label; any unlisted mode shows blank.
		/// </summary>
		private string PrepareInsertionName(OpeningMode mode)
		{
			switch (mode)
			{
				case OpeningMode.SegmentCentered:
					return "Centered on segment";
				case OpeningMode.DistanceFromNode:
					return "Distance from node";
				case OpeningMode.DistanceFromStiffener:
					return "Distance from stiffener";
				default:
					return string.Empty;
			}
		}

		#endregion
		/// <summary>
		/// Formats the segment's index and the indexes of its start and end nodes within the parent
		/// panel, such as "2, between nodes 1 and 4"; a null segment shows "-".
		/// </summary>
		public string PrepareSegmentName(UVSegment segment)
		{
			if (segment == null)
				return "-";
			return
				$"{segment.ParentPanel.UVSegments.IndexOf(segment)}, between nodes {segment.ParentPanel.UVNodes.IndexOf(segment.StartNode.Value)} and {segment.ParentPanel.UVNodes.IndexOf(segment.EndNode.Value)}";
		}

		public void Refresh(SimplifiedCutout cutout)
		{
			_selectedSimplified.Clear();
			_selectedSimplified.Add(cutout);
			RaisePropertyChange();
		}

		public void Refresh(List<SimplifiedCutout> cutouts)
		{
			_selectedSimplified.Clear();
			_selectedSimplified.AddRange(cutouts);
			RaisePropertyChange();
		}


		/// <summary>
		/// PropagateChange is false while the eight notifications are raised and true afterwards.
		/// Because it starts false, it stays false until the first refresh.
		/// </summary>
		public void RaisePropertyChange()
		{
			PropagateChange = false;
			RaisePropertyChanged(nameof(Name));
			RaisePropertyChanged(nameof(BreadthString));
			RaisePropertyChanged(nameof(DistanceFromReferenceString));
			RaisePropertyChanged(nameof(SegmentName));
			RaisePropertyChanged(nameof(PanelName));
			RaisePropertyChanged(nameof(InsertionMode));
			RaisePropertyChanged(nameof(InsertionReferenceName));
			RaisePropertyChanged(nameof(Watertight));
			PropagateChange = true;
		}
	}
}
