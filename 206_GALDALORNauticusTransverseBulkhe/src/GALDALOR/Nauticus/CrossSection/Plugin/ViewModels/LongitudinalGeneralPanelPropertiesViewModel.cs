/*
 * Backs the property grid for panels owned by a transverse bulkhead part, exposing their
 * continuity, nodes and segments. Continuity is read from and written to the owning part, one
 * value per panel surface, and a multi-panel selection is merged into one shared value or none.
 * Nodes and segments are shown only when a single panel is selected. The base class calls the
 * overridden hooks after collection edits, actions and undo or redo, and each hook re-raises
 * change notifications so the grid reloads these values.
 */
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
	public class LongitudinalGeneralPanelPropertiesViewModel : GeneralPanelPropertiesViewModelBase
	{
		#region Private properties

		/// <summary>
		/// Null when the current part is not a transverse bulkhead part; the Continuity getter
		/// checks this before any call on it.
		/// </summary>
		private TransverseBulkheadPart _trvBhdPart => Part as TransverseBulkheadPart;


		#endregion

		#region Public properties

		[Category("Geometry")]
		[ReadOnly(false)]
		[Description("The continuity")]
		[TypeConverter(typeof(EnumDescriptionTypeConverter))]
		[Editor(typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.LimitedStringPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
		public ContinuityProperties? Continuity
		{
			get
			{

				// With no panel or no bulkhead part there is nothing to query, so the grid shows
				// OneSide as a default.
				if (GeneralPanel3DBase == null || _trvBhdPart == null) return ContinuityProperties.OneSide;

				// For a multi-selection, each panel's continuity is collected once; a single
				// shared value is shown, and mixed values give null so the grid shows no value.
				// For example, two panels with one value and a third with another give two
				// entries, so null is returned.
				if (SelectedPanels?.Count > 1)
				{
					List<ContinuityProperties> distinctedPanels = new List<ContinuityProperties>();
					foreach (GeneralPanel generalPanel in SelectedPanels)
					{
						var cp = _trvBhdPart.GetContinuity(generalPanel.NodeSurface);
						if (!distinctedPanels.Contains(cp))
						{
							distinctedPanels.Add(cp);
						}
					}
					if (distinctedPanels.Count == 1)
					{
						return distinctedPanels[0];
					}
					return null;
				}


				return _trvBhdPart.GetContinuity(GeneralPanel3DBase);
			}
			set
			{
				// A null value, as shown for a mixed selection, is ignored, so writing it back
				// leaves every panel unchanged.
				if (value.HasValue)
				{
					if (SelectedPanels?.Count > 1)
					{
						// Distinct surfaces mean a surface shared by several selected panels is
						// passed only once.
						var distinctedPanels = SelectedPanels.Select(p => p.NodeSurface).Distinct();
						_trvBhdPart.SetContinuity(distinctedPanels, value.Value, true);
					}
					else
					{
						_trvBhdPart.SetContinuity(GeneralPanel3DBase, value.Value, true);
					}
					// Listeners are notified once, after all panels have been updated.
					_trvBhdPart.PublishMessageOnModelChanges();
				}
			}
		}

		[Category("Geometry")]
		[Description("The panel nodes.")]
		[TypeConverter(typeof(CustomNodeListConverter))]
		[DisplayName("Nodes")]
		[Browsable(true)]
		public ObservableCollection<UVNode> UVNodes
		{
			get
			{
				// An empty collection for no panel or several panels keeps the grid from showing
				// one panel's nodes for the whole selection.
				if (GeneralPanel == null || SelectedPanels?.Count > 1)
				{
					return new ObservableCollection<UVNode>();
				}
				return GeneralPanel.UVNodes;
			}
		}

		[Category("Geometry")]
		[Description("The panel segments.")]
		[TypeConverter(typeof(ExpandableCollectionConverter))]
		[ReadOnly(true)]
		[DisplayName("Segments")]
		[Browsable(true)]
		public ReadOnlyCollection<UVSegment> UVSegments
		{
			get
			{
				if (GeneralPanel == null || SelectedPanels?.Count > 1)
				{
					return new ReadOnlyCollection<UVSegment>(new List<UVSegment>());
				}
				// The wrapper is read-only, so the grid cannot add or remove segments through it.
				return new ReadOnlyCollection<UVSegment>(GeneralPanel.UVSegments);
			}
		}

		public Visibility ParametersVisibility
		{
			get { return Visibility.Collapsed; }
		}

		#endregion

		#region Overridden
		protected override void UVNodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			RaisePropertyChanged("UVNodes");
		}

		protected override void UVSegments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			RaisePropertyChanged("UVSegments");
		}

		protected override void OnPerformAction()
		{
			RaisePropertyChanged("UVNodes");
			RaisePropertyChanged("UVSegments");
		}

		protected override void OnUndoAndRedo()
		{
			RaiseTypeSpecificPropertiesChanged();
		}

		/// <summary>
		/// A selection matches when every object, or one of its ancestors, is a 3D panel and none
		/// is or belongs to a girder or stringer.
		/// </summary>
		protected override bool IsMatchingSelection(ICollection<IRelationalObject> obj)
		{
			return AllObjectOrAncestorIsOfType<GeneralPanel3DBase>(obj) && !AnyObjectOrAncestorIsOfType<GirderStringer3D>(obj);
		}

		/// <summary>
		/// Continuity is included here because undo or redo can change it without any node or
		/// segment edit.
		/// </summary>
		protected override void RaiseTypeSpecificPropertiesChanged()
		{
			RaisePropertyChanged("UVNodes");
			RaisePropertyChanged("UVSegments");
			RaisePropertyChanged("Continuity");
		}

		protected override bool IsPanelOk(GeneralPanel panel)
		{
			// Only panels whose parent is a transverse bulkhead part qualify; a null panel yields
			// false.
			return panel?.ParentPart is TransverseBulkheadPart;
		}
		#endregion
	}
}
