using System.Collections.Generic;

using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;

using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Defines one seam between two points, each point given by a pair of end limits.
    /// </summary>
    public class AddPlateSeamPathByTwoPointsViewModel : AddScantlingsPath_TwoPoints_ViewModel, IAddPlateSeamPathViewModel
    {
        public AddPlateSeamPathByTwoPointsViewModel(AddScantlingsObjectsViewModelBase parentViewModel, Commands commands) : base(parentViewModel, commands)
        { }

        protected override void CreateNewObject()
        {
            _commands.NewPlateSeam3D();
        }

        protected override bool CanPickSurfaceByReference => false;    //Forbid adding references in this step, as they may be wrongly created with plates and stiffeners limits

        protected override bool CanPickStiffenerByReference => false;  //Forbid adding references in this step, as they may be wrongly created with plates and stiffeners limits

        protected override bool CanPickSeamByReference => true;

        /// <summary>
        /// Always returns a single-item list; each end point is defined by two limits, one for each
        /// coordinate.
        /// </summary>
        public List<ResultItem> CreateModelObjects()
        {
            PlateSeamLimitObject e11Limit = GetEnd11Limit<PlateSeamLimitObject>();
            PlateSeamLimitObject e12Limit = GetEnd12Limit<PlateSeamLimitObject>();
            PlateSeamLimitObject e21Limit = GetEnd21Limit<PlateSeamLimitObject>();
            PlateSeamLimitObject e22Limit = GetEnd22Limit<PlateSeamLimitObject>();

            ResultItem result = CreateGeneralPlateSeamHelper.AddPlateSeam_BetweenTwoPoints(_panel, e11Limit, e12Limit, e21Limit, e22Limit);
            return new List<ResultItem>() { result };
        }

        /// <summary>
        /// The first coordinate of each point uses the direction the panel normal does not fix: Y
        /// for X-normal panels and X for all other panels.
        /// </summary>
        public override List<KeyValuePair<EndReference, string>> EndReferenceOptions_FirstCoordinate
        {
            get
            {
                if (_panelOrientation == EnumCoordinate.X)
                {
                    return Utilities.EnumEndReferenceSeam_Y_WithoutBoundary;   //only Seams in y direction
                }
                return Utilities.EnumEndReferenceSeam_X_WithoutBoundary;            //only Seams in x direction
            }
        }

        /// <summary>
        /// A Z-normal panel takes Y limits, an undefined orientation takes Y or Z, and any other
        /// panel takes Z.
        /// </summary>
        public override List<KeyValuePair<EndReference, string>> EndReferenceOptions_SecondCoordinate
        {
            get
            {
                if (_panelOrientation == EnumCoordinate.Z)
                {
                    return Utilities.EnumEndReferenceSeam_Y_WithoutBoundary;   //only limits along y
                }
                if (_panelOrientation == EnumCoordinate.Undefined)
                {
                    return Utilities.EnumEndReferenceSeam_YZ_ObjectAnyCoordinate;          //only limits along y, z
                }
                return Utilities.EnumEndReferenceSeam_Z_WithoutBoundary;                   //only limits along z
            }
        }
    }
}
