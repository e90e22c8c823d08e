/*
 * Backs an editor for one UV node's position: two coordinate expressions, their coordinate types,
 * optional snap panels and a knuckle flag. EditNode copies these values from the node, or fills
 * defaults when the node is null or belongs to a part other than the workspace's current item, and
 * then clears the change flag. Each editable setter marks the model as changed and raises
 * CanCommit again; CanCommit forbids mixing a chosen snap panel with a specified coordinate type.
 * CommitChangesToUVNode checks for a duplicate node and for a snap intersection, then writes
 * through UVNodeUpdater and publishes a model-change message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
	public class UVNodePositionViewModel : Observable
	{
		/// <summary>
		/// Coordinate types the editor may offer. Unspecified is always first; XYZ and
		/// FrameAndDistance are added only when the loaded node accepts them.
		/// </summary>
		public List<EnumCoordinateType> CoordinateEnumTypes { get; } = new List<EnumCoordinateType>();

		private UVNode _currentUVNode = null;

		private string _uGUIExpression;

		private string _vGUIExpression;

		private EnumCoordinateType _coordinateTypeUGUIExpression = EnumCoordinateType.Unspecified;

		private EnumCoordinateType _coordinateTypeVGUIExpression = EnumCoordinateType.Unspecified;

		private List<SnapPanelComboBoxItem> _intersectingPanels;

		private SnapPanelComboBoxItem _snapPanelUGUIExpression;

		private SnapPanelComboBoxItem _snapPanelVGUIExpression;

		private bool _isKnuckle = false;

		/// <summary>
		/// Set by every editable setter when its value changes and cleared at the end of EditNode;
		/// CommitChangesToUVNode does nothing while it is false.
		/// </summary>
		private bool _hasChanges = false;

		public UVNodePositionViewModel(UVNode node)
		{
			EditNode(node);
		}

		public void EditNode(UVNode node)
		{
			// The list is rebuilt on each call so options from a previous node do not linger.
			CoordinateEnumTypes.Clear();
			CoordinateEnumTypes.Add(EnumCoordinateType.Unspecified);
			this._currentUVNode = node;
			// Only a node inside the workspace's current item has its values loaded; otherwise the
			// fields get empty defaults, though the node itself is still kept.
			if (this._currentUVNode != null && this._currentUVNode.AncestorPart == PluginWorkspace.CurrentInstance().CurrentItem)
			{
				if (node.CanSetCoordinateType(EnumCoordinateType.XYZ))
				{
					CoordinateEnumTypes.Add(EnumCoordinateType.XYZ);
				}
				if (node.CanSetCoordinateType(EnumCoordinateType.FrameAndDistance))
				{
					CoordinateEnumTypes.Add(EnumCoordinateType.FrameAndDistance);
				}
				IntersectingPanels = this._currentUVNode.IntersectingPanels;
				this.UGUIExpression = this._currentUVNode.UGUIExpression;
				this.VGUIExpression = this._currentUVNode.VGUIExpression;
				this.CoordinateTypeUGUIExpression = this._currentUVNode.CoordinateTypeUGUIExpression;
				this.CoordinateTypeVGUIExpression = this._currentUVNode.CoordinateTypeVGUIExpression;
				this.SnapPanelUGUIExpression = this._currentUVNode.SnapPanelUGUIExpression;
				this.SnapPanelVGUIExpression = this._currentUVNode.SnapPanelVGUIExpression;
				this.IsKnuckle = this._currentUVNode.IsKnuckle.Value;
			}
			else
			{
				IntersectingPanels = new List<SnapPanelComboBoxItem>(1) { SnapPanelComboBoxItem.CreateDefaultItem() };
				this.UGUIExpression = string.Empty;
				this.VGUIExpression = string.Empty;
				this.CoordinateTypeUGUIExpression = EnumCoordinateType.Unspecified;
				this.CoordinateTypeVGUIExpression = EnumCoordinateType.Unspecified;
				this.SnapPanelUGUIExpression = new SnapPanelComboBoxItem((IObjectSnappableTo)null, false);
				this.SnapPanelVGUIExpression = new SnapPanelComboBoxItem((IObjectSnappableTo)null, false);
			}
			RaisePropertyChanged("CanModifyCoordinateType");
			RaisePropertyChanged("CanModifyIntersectingPanels");
			// Reset last, because the setters called above set the flag while loading.
			_hasChanges = false;
		}

		/// <summary>
		/// Returns "X" for a node on a general cross-section part, otherwise the parent panel's U
		/// axis name in upper case, so "y" becomes "Y"; with no node the result is empty.
		/// </summary>
		public string UAxis
		{
			get
			{
				if (this._currentUVNode == null)
				{
					return "";
				}
				return GetUAxis();
				string GetUAxis()
				{
					var part = this._currentUVNode.ParentPanel3D?.ParentPart as ICrossSectionPart;
					if (part != null && part.IsGeneralCrossSection)
					{
						return "X";
					}
					return this._currentUVNode.ParentPanel.UAxisName.ToUpper();
				}
			}
		}

		/// <summary>
		/// Mirrors UAxis: "Y" for a general cross section, otherwise the panel's V axis name in
		/// upper case.
		/// </summary>
		public string VAxis
		{
			get
			{
				if (this._currentUVNode == null)
				{
					return "";
				}
				return GetVAxis();
				string GetVAxis()
				{
					var part = this._currentUVNode.ParentPanel3D?.ParentPart as ICrossSectionPart;
					if (part != null && part.IsGeneralCrossSection)
					{
						return "Y";
					}
					return this._currentUVNode.ParentPanel.VAxisName.ToUpper();
				}
			}
		}

		public string UGUIExpression
		{
			get => this._uGUIExpression;
			set
			{
				// An equal string returns early, so rebinding the same text does not mark the
				// model as changed.
				if (this._uGUIExpression == value)
				{
					return;
				}
				this._uGUIExpression = value;
				RaisePropertyChanged("UGUIExpression");
				this._hasChanges = true;
				RaisePropertyChanged("CanCommit");
			}
		}

		public string VGUIExpression
		{
			get => this._vGUIExpression;
			set
			{
				if (this._vGUIExpression == value)
				{
					return;
				}
				this._vGUIExpression = value;
				RaisePropertyChanged("VGUIExpression");
				this._hasChanges = true;
				RaisePropertyChanged("CanCommit");
			}
		}

		public EnumCoordinateType CoordinateTypeUGUIExpression
		{
			get => this._coordinateTypeUGUIExpression;
			set
			{
				if (this._coordinateTypeUGUIExpression == value)
				{
					return;
				}
				// A type the node refuses is not stored. The notice is still raised so a bound
				// control reads back the previous type. With no node, any value is accepted.
				if (this._currentUVNode != null && !this._currentUVNode.CanSetCoordinateType(value))
				{
					RaisePropertyChanged("CoordinateTypeUGUIExpression");
					return;
				}
				this._coordinateTypeUGUIExpression = value;
				RaisePropertyChanged("CoordinateTypeUGUIExpression");
				this._hasChanges = true;
				RaisePropertyChanged("CanCommit");
			}
		}

		public EnumCoordinateType CoordinateTypeVGUIExpression
		{
			get => this._coordinateTypeVGUIExpression;
			set
			{
				if (this._coordinateTypeVGUIExpression == value)
				{
					return;
				}
				if (this._currentUVNode != null && !this._currentUVNode.CanSetCoordinateType(value))
				{
					RaisePropertyChanged("CoordinateTypeVGUIExpression");
					return;
				}
				this._coordinateTypeVGUIExpression = value;
				RaisePropertyChanged("CoordinateTypeVGUIExpression");
				this._hasChanges = true;
				RaisePropertyChanged("CanCommit");
			}
		}

		/// <summary>
		/// True only when the node's ancestor part is a cross-section part that is not a general
		/// cross section; false when there is no node.
		/// </summary>
		public bool CanModifyCoordinateType => (this._currentUVNode?.AncestorPart as ICrossSectionPart) == null ? false : !(this._currentUVNode.AncestorPart as ICrossSectionPart).IsGeneralCrossSection;

		public List<SnapPanelComboBoxItem> IntersectingPanels
		{
			get => this._intersectingPanels;
			private set
			{
				if (this._intersectingPanels == value)
				{
					return;
				}
				this._intersectingPanels = value;
				RaisePropertyChanged("IntersectingPanels");
			}
		}

		/// <summary>
		/// Unlike CanModifyCoordinateType, this is also true for general cross sections.
		/// </summary>
		public bool CanModifyIntersectingPanels => this._currentUVNode?.AncestorPart is ICrossSectionPart;

		public SnapPanelComboBoxItem SnapPanelUGUIExpression
		{
			get => this._snapPanelUGUIExpression;
			set
			{
				if (this._snapPanelUGUIExpression == value)
				{
					return;
				}
				this._snapPanelUGUIExpression = value;
				RaisePropertyChanged("SnapPanelUGUIExpression");
				this._hasChanges = true;
				RaisePropertyChanged("CanCommit");
			}
		}

		public SnapPanelComboBoxItem SnapPanelVGUIExpression
		{
			get => this._snapPanelVGUIExpression;
			set
			{
				if (this._snapPanelVGUIExpression == value)
				{
					return;
				}
				this._snapPanelVGUIExpression = value;
				RaisePropertyChanged("SnapPanelVGUIExpression");
				this._hasChanges = true;
				RaisePropertyChanged("CanCommit");
			}
		}

		public bool IsKnuckle
		{
			get => this._isKnuckle;
			set
			{
				if (this._isKnuckle == value)
				{
					return;
				}
				this._isKnuckle = value;
				RaisePropertyChanged("IsKnuckle");
				this._hasChanges = true;
				RaisePropertyChanged("CanCommit");
			}
		}

		public bool HasChanged
		{
			get => this._hasChanges;
			// Lets callers clear or force the change flag without touching any value.
			set => this._hasChanges = value;
		}

		public bool CanCommit
		{
			get
			{
				// If either snap item is null, both checks are skipped and commit is allowed.
				if (this.SnapPanelUGUIExpression != null && this.SnapPanelVGUIExpression != null)
				{
					// Example: U snaps to a named panel while V is set to XYZ. The snap name
					// differs from the default and a type is specified, so commit is refused.
					if (this.SnapPanelUGUIExpression.SnapObjectName != UVNode.SnapPanelDefault &&
					    (this.CoordinateTypeUGUIExpression != EnumCoordinateType.Unspecified ||
					     this.CoordinateTypeVGUIExpression != EnumCoordinateType.Unspecified))
					{
						return false;
					}
					if (this.SnapPanelVGUIExpression.SnapObjectName != UVNode.SnapPanelDefault &&
					    (this.CoordinateTypeUGUIExpression != EnumCoordinateType.Unspecified ||
					     this.CoordinateTypeVGUIExpression != EnumCoordinateType.Unspecified))
					{
						return false;
					}
				}
				return true;
			}
		}

		public void CommitChangesToUVNode(bool showMessageBoxes = true)
		{
			// Nothing is written without a node or without a pending change.
			if (this._currentUVNode == null || !this._hasChanges)
			{
				return;
			}
			// A failed check returns without writing. Message boxes appear only when
			// showMessageBoxes is true, so callers can commit silently.
			if (IsEqualToOtherNodeOnPanel())
			{
				if (showMessageBoxes)
				{
					ShowNodeModellingMessageBox.EqualNodeOnSamePanelExists();
				}
				return;
			}
			if (!this._currentUVNode.SnapPanelIntersectionVerified(this._uGUIExpression, this._coordinateTypeUGUIExpression, this._vGUIExpression, this._coordinateTypeVGUIExpression, true, this._snapPanelUGUIExpression, this._snapPanelVGUIExpression))
			{
				if (showMessageBoxes)
				{
					ShowNodeModellingMessageBox.IntersectionWithSnapPanelNotFound();
				}
				return;
			}
			// Snap data is built when either snap item has a defined snap object; otherwise plain
			// coordinate data is used. The knuckle flag is added to either kind.
			UVNodeInputData inputs = (IsSnapObjectDefined()) ? new UVNodeSnapData(this._uGUIExpression, this._vGUIExpression, this._coordinateTypeUGUIExpression, this._coordinateTypeVGUIExpression, this._snapPanelUGUIExpression?.SnapObject, this._snapPanelVGUIExpression?.SnapObject)
				: new UVNodeCoordinateInputData(this._uGUIExpression, this._vGUIExpression, this._coordinateTypeUGUIExpression, this._coordinateTypeVGUIExpression, false);
			inputs.IsKnuckle = IsKnuckle;
			UVNodeUpdater.Update(new[] { new UVNodeUpdater(this._currentUVNode, inputs) });
			// The change is published for the node's geometry part, with the mode chosen by
			// GetChangeMode.
			PluginWorkspace.PublishModelChangedMessage(this._currentUVNode?.GeometryPart, GetChangeMode(), null, null);
			if (this._currentUVNode != null)
			{
				// The node's text fields are cleared while SuspendTextBindingUpdateFromTarget is
				// on, and the flag is switched off again afterwards.
				this._currentUVNode.SuspendTextBindingUpdateFromTarget = true;
				this._currentUVNode.Text = "";
				this._currentUVNode.TextWithMessageBox = "";
				this._currentUVNode.SuspendTextBindingUpdateFromTarget = false;
			}
		}

		private bool IsSnapObjectDefined()
		{
			// A null snap item counts as not defined.
			return (this.SnapPanelUGUIExpression?.IsDefined() ?? false) || (this.SnapPanelVGUIExpression?.IsDefined() ?? false);
		}

		private bool IsEqualToOtherNodeOnPanel()
		{
			var panel = this._currentUVNode?.ParentPanel;
			if (panel == null)
			{
				return false;
			}
			// The edited node is left out. Each other node's X and Y are compared with the U and V
			// entries converted to metres, and a squared distance below Tolerance.SnapSquared
			// counts as equal. Example: another node at (2, 3) and entries giving 2 m and 3 m have
			// distance 0, so the commit is refused.
			return panel.UVNodes.Where(n => n != this._currentUVNode)
				.Select(n => new Point2D(n.X,n.Y))
				.Any(p => p.DistanceToSquared(new Point2D(new LengthParameter(this.UGUIExpression).ValueInMeter,
				new LengthParameter(this.VGUIExpression).ValueInMeter)) < Tolerance.SnapSquared);
		}

		private ModelChangeMode GetChangeMode()
		{
			// A node without a 3D parent panel reports a Property change; any other node reports a
			// UVNodeEdit change.
			if (this._currentUVNode?.ParentPanel3D == null)
			{
				return ModelChangeMode.Property;
			}

			return ModelChangeMode.UVNodeEdit;
		}
	}
}
