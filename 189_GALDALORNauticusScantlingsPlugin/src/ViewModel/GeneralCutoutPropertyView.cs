/*
 * Supplies the property-grid rows for a selection of general cutouts: read-only name, opening
 * type, reference point, offset and rotation, plus editable insert point u and v. Refresh replaces
 * the held selection and re-raises every row. A row shows a value only when exactly one cutout is
 * selected and its path is a closed-loop template path; otherwise it shows an empty string. The
 * opening type comes from matching the path's shape against the ship data's opening templates,
 * which are looked up once and then cached. Editing an insert point repositions the cutout through
 * EditCutOutHelper and then publishes a workspace-modified message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Openings = GALDALOR.Nauticus.ShipData.Plugin.Model.Openings;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
	public class GeneralCutoutPropertyView : Observable, IObservableGrid
	{
		private readonly IEventAggregator				_eventAggregator;
		private readonly IWorkspaceService				_workspaceService;
		private          Openings						_openings;
		private PluginWorkspace workspace => _workspaceService?.CurrentWorkspace as PluginWorkspace;
		
		/// <summary>
		/// Returns the cutout only when exactly one is held; with none or several it is null, which
		/// makes every property below read as empty.
		/// </summary>
		private GeneralCutOut SelectedGeneral
		{
			get
			{
				if (_selectedGeneraList == null || _selectedGeneraList.Count == 0)
					return null;
				if (_selectedGeneraList.Count > 1)
					return null;
				return _selectedGeneraList[0];
			}
		}

		/// <summary>
		/// Filled only by Refresh; the list instance is kept and only its contents are replaced.
		/// </summary>
		private readonly List<GeneralCutOut> _selectedGeneraList = new List<GeneralCutOut>();

		
		public GeneralCutoutPropertyView()
		{
			_eventAggregator        = ServiceContainer.Current.Resolve<IEventAggregator>();
			_workspaceService       = ServiceContainer.Current.Resolve<IWorkspaceService>();
		}

		#region General properties

		[Display(Order = 1, GroupName = "General", ShortName = "Name", Description = "Name of opening")]
		public string Name
		{
			get
			{
				if (_selectedGeneraList != null && _selectedGeneraList.Count > 1)
					return String.Empty;

				if (SelectedGeneral == null)
					return String.Empty;
				
				return SelectedGeneral.GetName();
			}
		}

		/// <summary>
		/// Resolved lazily: the first read takes the workspace's single ShipData child and caches
		/// its opening templates for the lifetime of this view, so later reads reuse them. Throws
		/// when no workspace is open, and Single throws unless exactly one ShipData child exists.
		/// </summary>
		private Openings Openings
		{
			get
			{
				if (_openings == null)
				{
					if (workspace == null)
						throw new NullReferenceException("Workspace not found.");

					var shipData = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().Single();
					if (shipData == null)
						throw new NullReferenceException("Ship Data not found in Workspace");

					_openings = shipData.OpeningTemplates;
				}

				return _openings;
			}
		}




		/// <summary>
		/// Returns null for any other path type; each Get helper below turns that null into an
		/// empty string.
		/// </summary>
		private ClosedLoopTemplateAndReferencePointPath GetPath(GeneralCutOut generalCutOut)
		{
			if (generalCutOut.Path is ClosedLoopTemplateAndReferencePointPath path)
				return path;

			return null;
		}

		/// <summary>
		/// Reports whether the cutout has a template path; when it does not, both u and v are left
		/// null.
		/// </summary>
		private bool IsInsertPoint(GeneralCutOut generalCutOut, out LengthParameter u,  out LengthParameter v)
		{
			u = v = null;
			ClosedLoopTemplateAndReferencePointPath path = GetPath(generalCutOut);
			if (path != null)
			{
				u = path.InsertPointU;
				v = path.InsertPointV;
			}
			return path != null;
		}

		private string GetRotation(GeneralCutOut generalCutOut)
		{
			ClosedLoopTemplateAndReferencePointPath path = GetPath(generalCutOut);
			if (path != null)
				return path.RotationInDegrees.ToString(CultureInfo.InvariantCulture);
			return string.Empty;
		}

		private string GetOffset(GeneralCutOut generalCutOut)
		{
			ClosedLoopTemplateAndReferencePointPath path = GetPath(generalCutOut);
			// Example: offsets of 150 mm and 12.34 mm format as "150 mm, 12.3 mm"; the invariant
			// culture keeps the decimal point the same regardless of the user's locale.
			if (path != null)
				return path.OffsetU.ValueInMillimeter.ToString("0.# mm", CultureInfo.InvariantCulture) + ", " + path.OffsetV.ValueInMillimeter.ToString("0.# mm", CultureInfo.InvariantCulture);
			return string.Empty;
		}

		private string GetReference(GeneralCutOut generalCutOut)
		{
			ClosedLoopTemplateAndReferencePointPath path = GetPath(generalCutOut);
			if (path != null)
				return path.ReferencePointType.ToString();
			return string.Empty;
		}

		/// <summary>
		/// Matches only height/width/radius shapes, looking up the template by type and the three
		/// dimensions; any other shape, or a shape with no matching template, gives an empty
		/// string.
		/// </summary>
		private string GetOpening(GeneralCutOut generalCutOut)
		{
			ClosedLoopTemplateAndReferencePointPath path = GetPath(generalCutOut);
			if (path != null)
				if (path.Shape is HeightWidthRadiusTemplateDefinition shape)
					if (Openings != null)
					{
						OpeningTemplate template = Openings.FindOpeningTemplate(shape.Type, shape.Height, shape.Width, shape.Radius);
						if (template != null)
							return template.mName;
					}

			return string.Empty;
		}

		[Display(Order = 2, GroupName = "General", ShortName = "Type", Description = "Type of opening")]
		public string Type
		{
			get
			{
				if (SelectedGeneral == null)
					return String.Empty;

				// Reading Openings here throws when no workspace is open, before GetOpening is
				// ever reached.
				if (Openings == null)
					return String.Empty;

				return GetOpening(SelectedGeneral);
			}
		}
		
		[Display(Order = 3, GroupName = "General", ShortName = "Reference point", Description = "Reference point of opening")]
		public string Reference
		{
			get
			{
				if (SelectedGeneral == null)
					return String.Empty;

				return GetReference(SelectedGeneral);
			}
		}

		[Display(Order = 4, GroupName = "General", ShortName = "Offset u/v", Description = "Offset of opening [mm]")]
		public string Offset
		{
			get
			{
				if (SelectedGeneral == null)
					return String.Empty;

				return GetOffset(SelectedGeneral);
			}
		}

		[Display(Order = 11, GroupName = "Insert point", ShortName = "u [mm]", Description = "Insert point u [mm]")]
		[Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
		public string InsertPointU
		{
			get
			{
				if (SelectedGeneral == null)
					return String.Empty;
				// The helper is created on the first read and reused. Initialize runs again on
				// every read so the row reflects the current selection; because SelectedGeneral is
				// non-null only for a single cutout, the list passed in holds one element.
				if (_insertPointU == null)
					_insertPointU = new LengthParameterMultiProperty();

				// Initialised only when the cutout has a template path; otherwise the field is
				// shown empty.
				if (IsInsertPoint(SelectedGeneral, out var u, out _))
					_insertPointU.Initialize(this, u, _selectedGeneraList.Select(s => GetPath(s).InsertPointU).ToList());
				else
					return String.Empty;
				return _insertPointU.GetExpression();
			}
			set
			{
				if (SelectedGeneral != null)
				{
					// Keeps the reference point type, v, both offsets and the rotation from the
					// current path, and replaces only u with a LengthParameter built from the
					// entered text.
					ClosedLoopTemplateAndReferencePointPath path = GetPath(SelectedGeneral);
					if (path != null)
						EditCutOutHelper.SetPosition(SelectedGeneral, path.ReferencePointType, new LengthParameter(value), path.InsertPointV, path.OffsetU, path.OffsetV, path.RotationInDegrees);
				}
				// Runs whether or not a cutout was repositioned.
				PublishModelModified();
			}
		}
		private LengthParameterMultiProperty _insertPointU;

		[Display(Order = 12, GroupName = "Insert point", ShortName = "v [mm]", Description = "Insert point v [mm]")]
		[Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
		public string InsertPointV
		{
			get
			{
				if (SelectedGeneral == null)
					return String.Empty;
				if (_insertPointV == null)
					_insertPointV = new LengthParameterMultiProperty();
				
				if (IsInsertPoint(SelectedGeneral, out _, out var v))
					_insertPointV.Initialize(this, v, _selectedGeneraList.Select(s => GetPath(s).InsertPointV).ToList());
				else
					return String.Empty;
				return _insertPointV.GetExpression();
			}
			set
			{
				if (SelectedGeneral != null)
				{
					// Same as the u setter, except that only v is replaced.
					ClosedLoopTemplateAndReferencePointPath path = GetPath(SelectedGeneral);
					if (path != null)
						EditCutOutHelper.SetPosition(SelectedGeneral, path.ReferencePointType, path.InsertPointU, new LengthParameter(value), path.OffsetU, path.OffsetV, path.RotationInDegrees);
				}
				PublishModelModified();
			}
		}
		private LengthParameterMultiProperty _insertPointV;
		/// <summary>
		/// Tags the message with ChangeIncidents.All for the current workspace; subscribers decide
		/// what to refresh from ChangeInfo.
		/// </summary>
		private void PublishModelModified()
		{
			_eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, workspace)
			{
				ChangeInfo = ChangeIncidents.All
			});
		}

		[Display(Order = 5, GroupName = "General", ShortName = "Rotation", Description = "Rotation of opening")]
		public string Rotation
		{
			get
			{
				if (SelectedGeneral == null)
					return String.Empty;
				return GetRotation(SelectedGeneral);
			}
		}
		#endregion 


		/// <summary>
		/// Single-cutout overload; it has the same effect as the list overload with one element.
		/// </summary>
		public void Refresh(GeneralCutOut cutout)
		{
			_selectedGeneraList.Clear();
			_selectedGeneraList.Add(cutout);
			RaisePropertyChange();
		}

		public void Refresh(List<GeneralCutOut> cutouts)
		{
			_selectedGeneraList.Clear();
			_selectedGeneraList.AddRange(cutouts);
			RaisePropertyChange();
		}


		/// <summary>
		/// PropagateChange is false while the seven notifications are raised and is set to true
		/// afterwards. Because it starts false, it stays false until the first refresh.
		/// </summary>
		public void RaisePropertyChange()
		{
			PropagateChange = false;
			RaisePropertyChanged(nameof(Name));
			RaisePropertyChanged(nameof(Type));
			RaisePropertyChanged(nameof(Reference));
			RaisePropertyChanged(nameof(Offset));
			RaisePropertyChanged(nameof(InsertPointU));
			RaisePropertyChanged(nameof(InsertPointV));
			RaisePropertyChanged(nameof(Rotation));
			PropagateChange = true;
		}

		public bool PropagateChange = false;

	}
}
