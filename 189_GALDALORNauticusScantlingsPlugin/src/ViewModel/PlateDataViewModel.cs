using System.Collections.Generic;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    #region PlateDataViewModel

    public class PlateDataViewModel : Observable
    {
		#region Fields

		private readonly Commands _scantlingsCommands;
		private GALDALOR.Commons.StructuralModel.Model.Panel _panel;
		private int _numberOfPlates;
		private int _materialSide;
		private EnumDistRef _alongEnum;
		private EnumStrakeDirection _strakeAlongEnum;
		private int _material = -1;

		#endregion // Fields

		#region Constructor

		public PlateDataViewModel(Commands scantlingsCommands)
		{
			_scantlingsCommands = scantlingsCommands;
			Width = new LengthParameter(4);
			// The default thickness is stored in millimetres and held here in metres, so, for
			// example, 12 mm becomes 0.012.
			Thickness = new LengthParameter(Plate.DefaultThicknessInMiilimeter / 1000d);
			_alongEnum = EnumDistRef.Frame;
			DistReferences = Utilities.EnumDistRefList;
			// The field starts at 0, so this assignment passes the equality check and raises
			// NumberOfPlates.
			NumberOfPlates = 1;
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// The distance references list.
		/// </summary>
		public List<KeyValuePair<EnumDistRef, string>> DistReferences { get; set; }

		/// <summary>
		/// Gets the name of the panel.
		/// </summary>
		public string PanelName
		{
			get { return (_panel == null) ? "-" : _panel.Name; }
		}

		/// <summary>
		/// Gets or sets the index of the current active tab.
		/// </summary>
		public int CurrentActiveTab { get; set; }

		#endregion // Properties

		#region Functions

		/// <summary>
		/// Sets the given panel as the new scantlings target.
		/// </summary>
		/// <param name="panel"></param>
		public void SetPanel(Panel panel)
        {
			// A null panel clears the selection but leaves StrakeAlongEnum and AlongEnumsFiltered
			// as they were.
			if (panel == null)
            {
				ResetPanel();
				return;
            }

			_panel = panel;

			//Updating Strake translation options according to the Panel (Plate's parent)
			StrakeAlongEnum = panel.PlateStrakeDirection;

            var crossSectionPart = panel.StructuralPart as CrossSectionPart;
            // A general cross section takes precedence over the strake direction, whatever the
            // strake direction is.
            if (crossSectionPart is { IsGeneralCrossSection: true })
			{
				AlongEnumsFiltered = Utilities.EnumDistRefList_GeneralCrossSection;
			}
			else if(StrakeAlongEnum == EnumStrakeDirection.Longitudinal)
            {
				AlongEnumsFiltered = Utilities.EnumDistRefListLong;
			}
			else if (StrakeAlongEnum == EnumStrakeDirection.Transverse)
            {
				AlongEnumsFiltered = Utilities.EnumDistRefListTrvBhdStrake;
			}
			else
            {
				AlongEnumsFiltered = DistReferences;
			}

			// AlongEnumsFiltered is a plain auto-property that raises no notification itself, so
			// the change is announced here once the list has been replaced.
			RaisePropertyChanged("AlongEnumsFiltered");

			RaisePropertyChanged("PanelName");
		}

		/// <summary>
		/// Resets the panel.
		/// </summary>
		public void ResetPanel()
		{
			_panel = null;
			RaisePropertyChanged("PanelName");
		}


		/// <summary>
		/// Width of this plate.
		/// </summary>
		public LengthParameter Width { get; }


		/// <summary>
		/// Thickness of this plate in m.
		/// </summary>
		public LengthParameter Thickness { get; }

		/// <summary>
		/// Number of plates added to this selected area.
		/// </summary>
		public int NumberOfPlates
		{
			get { return _numberOfPlates; }
			set
			{
				if (_numberOfPlates == value)
                {
					return;
                }

				// Negative input becomes 1, while zero is kept. The equality check above means
				// that assigning the current value raises nothing.
				_numberOfPlates = value >= 0 ? value : 1;
				RaisePropertyChanged("NumberOfPlates");
			}
		}

		/// <summary>
		/// Enable editing number of plates if creation plats allong local direction.
		/// </summary>
		public bool NumberOfPlatesEnabled
		{
			get
			{
				if (Utilities.IsGlobalDistRef(AlongEnum))
				{
					// This getter has a side effect: whenever a global distance reference is
					// chosen, it forces the plate count back to 1. The AlongEnum setter raises
					// this property so that the reset happens as soon as the reference changes.
					NumberOfPlates = 1;
					return false;
				}
				return true;
			}
		}

		public int Material
		{
			get => _material;
			set
			{
				_material = value;
				RaisePropertyChanged("Material");
			}
		}

		/// <summary>
		/// Material side list.
		/// </summary>
		public List<KeyValuePair<int, string>> MaterialSideList
		{
			get
			{
				return IsGeneralCrossSection ? Commands.MaterialSideList_2DRightHanded : Commands.MaterialSideList;
			}
		}

		/// <summary>
		/// Material side.
		/// </summary>
		public int MaterialSide
		{
			get { return _materialSide; }
			set
			{
				_materialSide = value;
				RaisePropertyChanged("MaterialSide");
			}
		}

		public bool ShowMaterial => !IsGeneralCrossSection;

		private bool IsGeneralCrossSection
        {
			get
			{
				// This reads the workspace's current item, not _panel, so MaterialSideList and
				// ShowMaterial follow that item. Neither property raises a change notification.
				var cs = PluginWorkspace.CurrentInstance()?.CurrentItem as ICrossSectionPart;
                return cs is { IsGeneralCrossSection: true };
			}
		}

        /// <summary>
        /// Distance reference for plate creation.
        /// </summary>
        public EnumDistRef AlongEnum
		{
			get { return _alongEnum; }
			set
			{
				if (_alongEnum == value)
                {
					return;
                }

				_alongEnum = value;
				RaisePropertyChanged("AlongEnum");
				// NumberOfPlatesEnabled is derived from AlongEnum, so it is raised here for the
				// view to re-read it.
				RaisePropertyChanged("NumberOfPlatesEnabled");
			}
		}

		
		public EnumStrakeDirection StrakeAlongEnum
        {
			get { return _strakeAlongEnum; } 
			set
            {
				_strakeAlongEnum = value;
				// This notification fires before SetPanel assigns the new list, which is why
				// SetPanel raises it again afterwards.
				RaisePropertyChanged("AlongEnumsFiltered");
			}
        }


		/// <summary>
		/// Distance enums by translating context.
		/// </summary>
		public List<KeyValuePair<EnumDistRef, string>> AlongEnumsFiltered { get; set; }

		/// <summary>
		/// Validate user input for plate.
		/// </summary>
		/// <returns>
		/// True - Valid
		/// False - Invalid
		/// </returns>
		public bool Validate()
		{
			// validate if panel has been selected.
			return _panel != null;
		}


		#endregion // Functions

		/// <summary>
		/// Creates a new plate using the <paramref name="face"/> and the new plate's <paramref name="panel"/> as container.
		/// </summary>
		/// <param name="face">Plate's scantlings face</param>
		/// <param name="panel">Plate's container</param>
		internal void CreatePlate(Face face, Panel panel)
        {
	        // Any missing argument, or a missing command object, makes this a silent no-op with no
	        // error.
	        if (_scantlingsCommands == null || face == null || panel == null)
	        {
		        return;
	        }

	        _scantlingsCommands.CreatePlate(face, panel);
		}
	}
	#endregion
}
