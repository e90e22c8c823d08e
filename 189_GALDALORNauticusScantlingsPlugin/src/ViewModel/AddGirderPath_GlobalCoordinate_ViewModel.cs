/*
 * Input form for a girder placed on a global coordinate plane: the distance reference picks the
 * axis, the Spacing expression gives its value, and two end references bound the girder. Creation
 * and web-orientation updates are handed to the parent girder view model. The axes offered depend
 * on the panel orientation. The web orientations offered depend on the chosen axis and on whether
 * the panel belongs to the outer shell.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Utilities = GALDALOR.Commons.StructuralModel.Helpers.Utilities;
using Applicationcore = GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class AddGirderPath_GlobalCoordinate_ViewModel : AddScantlingsPathWithCountAndSpacing_ViewModel, IAddGirderPathViewModel
    {
        private readonly GirderViewModel _parentGirderViewModel;

        public AddGirderPath_GlobalCoordinate_ViewModel(GirderViewModel parentViewModel, Commands commands) 
            : base(parentViewModel, commands)
        {
            _parentGirderViewModel = parentViewModel;
            SetPanelViewModel = _parentViewModel.SetPanelViewModel;
            // GLOBALX is the starting axis, so WebOrientationsList first offers the transverse
            // orientation.
            DistanceReference = EnumDistRef.GLOBALX;
        }

        protected override void CreateNewObject()
        {
            _parentGirderViewModel.CreateNewObject();
        }

        /// <summary>
        /// The Spacing expression here holds the plane's coordinate value rather than a spacing.
        /// For example, axis GLOBALZ with Spacing "2000" gives the plane Z = 2000. End1 and End2
        /// are each built from their own reference and expression.
        /// </summary>
        public SingleSkinGirderInputData_Definition CreateInputData()
        {
            return new SingleSkinGirderInputData_CoordinatePlaneDefinition
            {
                Coordinate = DistanceReference.ToEnumCoordinate(),
                CoordinateValue = new LengthParameter(Spacing.Expression),
                End1 = this.GetEndLimit<StiffenerLimitObject>(End1Ref, End1Expression.Expression),
                End2 = this.GetEndLimit<StiffenerLimitObject>(End2Ref, End2Expression.Expression)
            };
        }

        public override List<KeyValuePair<EnumDistRef, string>> DistReferences
        {
            get
            {
                // The list is picked by the panel's orientation axis: X gives the list named
                // GlobalYZ, Y gives GlobalXZ, Z gives GlobalXY, and any other orientation gives
                // GlobalXYZ.
                switch (_panelOrientation)
                {
                    case EnumCoordinate.X:
                    {
                        return Utilities.EnumDistRefList3D_GlobalYZ;
                    }
                    case EnumCoordinate.Y:
                    {
                        return Utilities.EnumDistRefList3D_GlobalXZ;
                    }
                    case EnumCoordinate.Z:
                    {
                        return Utilities.EnumDistRefList3D_GlobalXY;
                    }
                    default:
                    {
                        return Utilities.EnumDistRefList3D_GlobalXYZ;
                    }
                }
            }
        }

        protected override void OnDistanceReferenceChanged()
        {
            // The parent recomputes the web orientation, since the orientations allowed change
            // with the chosen axis.
            _parentGirderViewModel?.UpdateWebOrientation();
        }


        protected override bool CanPickSurfaceByReference => true;

        protected override bool CanPickStiffenerByReference => false;

        protected override bool CanPickSeamByReference => false;

        private bool IsInputValidRef(EndReference endReference)
        {
            // True for references to an object or to a coordinate.
            return endReference.IsObjectRef() || endReference.IsCoordinateRef();
        }

        protected override void OnPanelSetTypeSpecific(Panel panel)
        {
            // The web orientation choices depend on whether the panel is outer shell, so both
            // bindings are refreshed after the base handling.
            base.OnPanelSetTypeSpecific(panel);
            RaisePropertyChanged(nameof(WebOrientationsList));
            RaisePropertyChanged(nameof(WebOrientations));
        }

        public List<KeyValuePair<WebOrientations, string>> WebOrientationsList
        {
            get
            {
                var list = new List<KeyValuePair<WebOrientations, string>>();

                // Each axis contributes exactly one orientation. For example, GLOBALY on an inner
                // panel yields Vertical and Normal, while on the outer shell or with no panel it
                // yields Vertical only. Any reference other than the three global axes throws.
                switch (DistanceReference)
                {
                    case EnumDistRef.GLOBALX:
                        list.Add(new KeyValuePair<WebOrientations, string>(WebOrientations.InPlaneX, "Transverse"));
                        break;
                    case EnumDistRef.GLOBALY:
                        list.Add(new KeyValuePair<WebOrientations, string>(WebOrientations.Vertical, "Vertical"));
                        break;
                    case EnumDistRef.GLOBALZ:
                        list.Add(new KeyValuePair<WebOrientations, string>(WebOrientations.Horizontal, "Horizontal"));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                if (_panel != null && !_panel.IsOuterShell)
                {
                    list.Add(new KeyValuePair<WebOrientations, string>(WebOrientations.Normal, "Normal"));
                }

                return list;
            }
        }



        public string WebOrientations_ReadOnly
        {
            // Always empty for this definition, because the orientation is chosen from
            // WebOrientationsList.
            get { return ""; }
        }
    }
}
