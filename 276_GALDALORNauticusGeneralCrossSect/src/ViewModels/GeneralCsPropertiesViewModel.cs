/*
 * Computes section properties for the selected cross-section part and exposes them as read-only,
 * notifying properties grouped into plate-and-stiffener results and enclosed-area results.
 * Messages from an event aggregator drive the work. A selection stores the part, while workspace
 * changes, symmetry and highlight toggles, and method changes each trigger a fresh calculation.
 * Each recalculation that finds a part builds a new calculation object from the chosen method,
 * copies both result sets into backing fields with unit scaling, publishes a show or hide message
 * for the enclosed-area contour, and then raises change notifications in one batch. Nothing is
 * calculated until a CrossSectionPart has been selected, because every recalculation returns early
 * while _csPart is null.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations;
using GALDALOR.Sesam.Commons.ApplicationCore;

#endregion

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Observable supplies RaisePropertyChanged with expression selectors. The
    /// System.ComponentModel attributes on each property give a grid view its category, label,
    /// description and read-only state. TypeConverter routes the doubles through
    /// XSectPropertyConverter.
    /// </summary>
    public class GeneralCsPropertiesViewModel : Observable
    {
        /// <summary>
        /// Used only to publish the show and hide messages for the enclosed area. The constructor
        /// resolves its own local copy to subscribe with.
        /// </summary>
        private readonly IEventAggregator _eventAggregator =
            ServiceContainer.Current.Resolve<IEventAggregator>();

        /// <summary>
        /// Set by SelectionChanged, and null when the selected item is not a CrossSectionPart.
        /// While it is null, RecalculateCrossSection does nothing and CrossSectionChanged ignores
        /// its messages.
        /// </summary>
        private CrossSectionPart _csPart;
        /// <summary>
        /// Built only by a recalculation that runs with highlighting on and has usable segments. A
        /// later recalculation that hides the area leaves it in place, and ViewCaseChanged2D
        /// republishes whatever it holds.
        /// </summary>
        private IList<ISegment2D> _enclosedSegmentList;
        private bool _isSymmetric;

        /// <summary>
        /// Starts as Quick because that is the enum's first member and so its default value. It
        /// picks which calculation flags RecalculateCrossSection sets.
        /// </summary>
        private CalculationMethod _calculationMethod;

        /// <summary>
        /// Subscriptions are made only when the service container returns an aggregator. Without
        /// one, the view model never receives selection or workspace messages, so no part is ever
        /// stored and nothing is recalculated by message.
        /// </summary>
        public GeneralCsPropertiesViewModel()
        {
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (eventAggregator == null)
                return;

            eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
            eventAggregator.Subscribe<CrossSectionChanged>(CrossSectionChanged);
            eventAggregator.Subscribe<ViewCaseChanged2D>(ViewCaseChanged2D);
            eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
        }

        /// <summary>
        /// Workspace messages with any other ChangeInfo are ignored, so only a general
        /// cross-section change forces the displayed values to be recomputed.
        /// </summary>
        public void WorkspaceChanged(WorkspaceChanged message)
        {
            if (message.ChangeInfo == ChangeIncidents.GeneralCrossSectionChanged)
            {
                RecalculateCrossSection();
            }
        }

        #region Tasks & Options

        /// <summary>
        /// The setter has no equality check, so assigning the current value still notifies and
        /// recalculates. The stored flag is passed as the last argument to Calculate, so the
        /// results switch between the section as drawn and its mirrored form.
        /// </summary>
        [Category("Calculate for mirrored section")]
        [Description("Show properties for a section that is mirrored about the vertical axis")]
        [ReadOnly(false)]
        [DisplayName("Mirror about vertical axis:")]
        public bool IsSymmetric
        {
            get { return _isSymmetric; }
            set
            {
                _isSymmetric = value;
                RaisePropertyChanged(() => IsSymmetric);
                RecalculateCrossSection();
            }
        }

        /// <summary>
        /// Stores the method and recomputes at once, so the grid reflects the new flags without
        /// waiting for another message.
        /// </summary>
        public void SetCalculationMethod(CalculationMethod method)
        {
            _calculationMethod = method;
            RecalculateCrossSection();
        }

        /// <summary>
        /// RecalculateCrossSection maps these as follows: Quick clears both calculation flags,
        /// Better sets only TryProfileLibraryCalculation, and Advanced sets only
        /// TryCreateMCrossSectionObject.
        /// </summary>
        public enum CalculationMethod { Quick, Better, Advanced }

        #endregion

        #region PlateStiffenerProperties

        /// <summary>
        /// Holds the value already scaled by RecalculateCrossSection (result × 100). A result of
        /// 12.5 is stored and shown as 1250, and the getter returns it unchanged.
        /// </summary>
        private double sumCrossArea03;
        [Category("Plates and stiffeners")]
        [Description("Total gross section area")]
        [ReadOnly(true)]
        [DisplayName("Total Gross area [mm^2]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double AreaGrossInMM2
        {
            get { return sumCrossArea03; }
            set
            {
                sumCrossArea03 = value;
                RaisePropertyChanged(() => AreaGrossInMM2);
            }
        }

        /// <summary>
        /// Like the other shear area, this is written directly as the result × 100, so its
        /// notification comes from the batch in RaisePropertiesChanged rather than from this
        /// setter.
        /// </summary>
        private double horShearArea17;
        [Category("Plates and stiffeners")]
        [Description("Horizontal shear area (SIN projection)")]
        [ReadOnly(true)]
        [DisplayName("Hor. shear area, Ay: [mm^2]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double HorShearAreaInMM2
        {
            get { return horShearArea17; }
            set
            {
                horShearArea17 = value;
                RaisePropertyChanged(() => HorShearAreaInMM2);
            }
        }

        private double verShearArea16;
        [Category("Plates and stiffeners")]
        [Description("Vertical shear area (COS projection)")]
        [ReadOnly(true)]
        [DisplayName("Vert. shear area, Az: [mm^2]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double VertShearAreaInMM2
        {
            get { return verShearArea16; }
            set
            {
                verShearArea16 = value;
                RaisePropertyChanged(() => VertShearAreaInMM2);
            }
        }

        /// <summary>
        /// Copied from StVenantsMod12 without scaling, as are the inertias, centres of gravity,
        /// angle and plate-group section moduli.
        /// </summary>
        private double stVenantsMod12;
        [Category("Plates and stiffeners")]
        [Description("St. Venant's torsion modulus (s*t^3/3), Torsional moment of inertia for open profiles")]
        [ReadOnly(true)]
        [DisplayName("St. Venant's torsion [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double StVenantTorsionInCM4
        {
            get { return stVenantsMod12; }
            set
            {
                stVenantsMod12 = value;
                RaisePropertyChanged(() => StVenantTorsionInCM4);
            }
        }

        private double inertiaIxxNa06;
        [Category("Plates and stiffeners")]
        [Description("Mom. of inertia about horizontal Neutral Axis.")]
        [ReadOnly(true)]
        [DisplayName("Moment of inertia, Ixx: [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double IxxInCM4
        {
            get { return inertiaIxxNa06; }
            set
            {
                inertiaIxxNa06 = value;
                RaisePropertyChanged(() => IxxInCM4);
            }
        }

        private double inertiaIyyNa07;
        [Category("Plates and stiffeners")]
        [Description("Moment of inertia about vertical Neutral Axis.")]
        [ReadOnly(true)]
        [DisplayName("Moment of inertia, Iyy: [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double IyyInCM4
        {
            get { return inertiaIyyNa07; }
            set
            {
                inertiaIyyNa07 = value;
                RaisePropertyChanged(() => IyyInCM4);
            }
        }

        /// <summary>
        /// RecalculateCrossSection assigns this through the property, so its own setter raises the
        /// notification. It is not part of the batch in RaisePropertiesChanged.
        /// </summary>
        private double sectModTorsion;
        [Category("Plates and stiffeners")]
        [Description("Section modulus for torsion in open profiles, (Not for closed profiles)")]
        [ReadOnly(true)]
        [DisplayName("W_Torsion, open profile [cm^3]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double SectModTorsion
        {
            get { return sectModTorsion; }
            set
            {
                sectModTorsion = value;
                RaisePropertyChanged(() => SectModTorsion);
            }
        }

        private double secModulMaxY19;
        [Category("Plates and stiffeners")]
        [Description("Section modulus Wxx (at Y maximum)")]
        [ReadOnly(true)]
        [DisplayName("Wxx at Y-maximum [cm^3]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double WxxYMaxInCM3
        {
            get { return secModulMaxY19; }
            set
            {
                secModulMaxY19 = value;
                RaisePropertyChanged(() => WxxYMaxInCM3);
            }
        }

        /// <summary>
        /// RecalculateCrossSection writes this and the other three extreme coordinates through
        /// their property setters rather than their fields. Each raises a notification at
        /// assignment and again in the batch.
        /// </summary>
        private double maximumCoorY23;
        [Category("Plates and stiffeners")]
        [Description("Y maximum coordinate for Wxx")]
        [ReadOnly(true)]
        [DisplayName("At Y-maximum [mm]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double YMaxForWxxInMM
        {
            get { return maximumCoorY23; }
            set
            {
                maximumCoorY23 = value;
                RaisePropertyChanged(() => YMaxForWxxInMM);
            }
        }

        private double secModulMinY18;
        [Category("Plates and stiffeners")]
        [Description("Section modulus Wxx (at Y minimum)")]
        [ReadOnly(true)]
        [DisplayName("Wxx at Y-minimum [cm^3]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double WxxYMinInCM3
        {
            get { return secModulMinY18; }
            set
            {
                secModulMinY18 = value;
                RaisePropertyChanged(() => WxxYMinInCM3);
            }
        }

        private double minimumCoorY22;
        [Category("Plates and stiffeners")]
        [Description("Y minimum coordinate for Wxx")]
        [ReadOnly(true)]
        [DisplayName("At Y-minimum [mm]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double YMinForWxxInMM
        {
            get { return minimumCoorY22; }
            set
            {
                minimumCoorY22 = value;
                RaisePropertyChanged(() => YMinForWxxInMM);
            }
        }

        private double secModulMaxX21;
        [Category("Plates and stiffeners")]
        [Description("Section modulus Wyy (at X maximum)")]
        [ReadOnly(true)]
        [DisplayName("Wyy at X-maximum [cm^3]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double WyyXMaxInCM3
        {
            get { return secModulMaxX21; }
            set
            {
                secModulMaxX21 = value;
                RaisePropertyChanged(() => WyyXMaxInCM3);
            }
        }

        private double maximumCoorX25;
        [Category("Plates and stiffeners")]
        [Description("X maximum coordinate for Wyy")]
        [ReadOnly(true)]
        [DisplayName("At X-maximum [mm]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double XMaxForWyyInMM
        {
            get { return maximumCoorX25; }
            set
            {
                maximumCoorX25 = value;
                RaisePropertyChanged(() => XMaxForWyyInMM);
            }
        }

        private double secModulMinX20;
        [Category("Plates and stiffeners")]
        [Description("Section modulus Wyy (at X minimum)")]
        [ReadOnly(true)]
        [DisplayName("Wyy at X-minimum [cm^3]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double WyyXMinInCM3
        {
            get { return secModulMinX20; }
            set
            {
                secModulMinX20 = value;
                RaisePropertyChanged(() => WyyXMinInCM3);
            }
        }

        private double minimumCoorX24;
        [Category("Plates and stiffeners")]
        [Description("X minimum coordinate for Wyy")]
        [ReadOnly(true)]
        [DisplayName("At X-minimum [mm]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double XMinForWyyInMM
        {
            get { return minimumCoorX24; }
            set
            {
                minimumCoorX24 = value;
                RaisePropertyChanged(() => XMinForWyyInMM);
            }
        }

        /// <summary>
        /// This and the rest of the Advanced group are filled unscaled from the plate result in
        /// each recalculation.
        /// </summary>
        private double staticMoment09;
        [Category("Plates and stiffeners, Advanced")]
        [Description("Static moment about horizontal Neutral Axis.")]
        [ReadOnly(true)]
        [DisplayName("S [cm^3]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double SInCM3
        {
            get { return staticMoment09; }
            set
            {
                staticMoment09 = value;
                RaisePropertyChanged(() => SInCM3);
            }
        }

        private double inertiaOnMom10;
        [Category("Plates and stiffeners, Advanced")]
        [Description("I/S")]
        [ReadOnly(true)]
        [DisplayName("I/S [cm]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double IDivSInCM
        {
            get { return inertiaOnMom10; }
            set
            {
                inertiaOnMom10 = value;
                RaisePropertyChanged(() => IDivSInCM);
            }
        }

        private double gyrationRadi11;
        [Category("Plates and stiffeners, Advanced")]
        [Description("Radius of gyration (minimum)")]
        [ReadOnly(true)]
        [DisplayName("Radius of gyration [mm]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double RadiusGyrationInMM
        {
            get { return gyrationRadi11; }
            set
            {
                gyrationRadi11 = value;
                RaisePropertyChanged(() => RadiusGyrationInMM);
            }
        }

        private double inertiaIxyNa08;
        [Category("Plates and stiffeners, Advanced")]
        [Description("Product of inertia about the neutral axes")]
        [ReadOnly(true)]
        [DisplayName("Moment of inertia,  Ixy: [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double IxyInCM4
        {
            get { return inertiaIxyNa08; }
            set
            {
                inertiaIxyNa08 = value;
                RaisePropertyChanged(() => IxyInCM4);
            }
        }

        private double horisontCogX05;
        [Category("Plates and stiffeners, Advanced")]
        [Description("Horizontal centre of gravity")]
        [ReadOnly(true)]
        [DisplayName("Xcg [mm]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double XcgInMM
        {
            get { return horisontCogX05; }
            set
            {
                horisontCogX05 = value;
                RaisePropertyChanged(() => XcgInMM);
            }
        }

        private double verticalCogY04;
        [Category("Plates and stiffeners, Advanced")]
        [Description("Vertical centre of gravity")]
        [ReadOnly(true)]
        [DisplayName("Ycg [mm]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double YcgInMM
        {
            get { return verticalCogY04; }
            set
            {
                verticalCogY04 = value;
                RaisePropertyChanged(() => YcgInMM);
            }
        }

        private double anglePriAxis13;
        [Category("Plates and stiffeners, Advanced")]
        [Description("Angle from x-axis to principal axis")]
        [ReadOnly(true)]
        [DisplayName("Angle from x-axis [deg]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double AngleXToPrincipalInDeg
        {
            get { return anglePriAxis13; }
            set
            {
                anglePriAxis13 = value;
                RaisePropertyChanged(() => AngleXToPrincipalInDeg);
            }
        }

        private double inertia1Prim14;
        [Category("Plates and stiffeners, Advanced")]
        [Description("Moment of inertia about 1st principal axis")]
        [ReadOnly(true)]
        [DisplayName("I principal 1st [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double IPrincipal1InCM4
        {
            get { return inertia1Prim14; }
            set
            {
                inertia1Prim14 = value;
                RaisePropertyChanged(() => IPrincipal1InCM4);
            }
        }

        private double inertia2Prim15;
        [Category("Plates and stiffeners, Advanced")]
        [Description("Moment of inertia about 2nd principal axis")]
        [ReadOnly(true)]
        [DisplayName("I principal 2nd [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double IPrincipal2InCM4
        {
            get { return inertia2Prim15; }
            set
            {
                inertia2Prim15 = value;
                RaisePropertyChanged(() => IPrincipal2InCM4);
            }
        }

        /// <summary>
        /// Stored as SumPlateArea01 × 100. Together with the stiffener area it comes from the same
        /// result as the gross area, which is scaled the same way.
        /// </summary>
        private double sumPlateArea01;
        [Category("Plates and stiffeners, Advanced")]
        [Description("Area of plate elements")]
        [ReadOnly(true)]
        [DisplayName("Area plates [mm^2]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double AreaPlatesInMM2
        {
            get { return sumPlateArea01; }
            set
            {
                sumPlateArea01 = value;
                RaisePropertyChanged(() => AreaPlatesInMM2);
            }
        }

        private double sumStiffArea02;
        [Category("Plates and stiffeners, Advanced")]
        [Description("Area of stiffeners ")]
        [ReadOnly(true)]
        [DisplayName("Area stiffeners [mm^2]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double AreaStiffenersInMM2
        {
            get { return sumStiffArea02; }
            set
            {
                sumStiffArea02 = value;
                RaisePropertyChanged(() => AreaStiffenersInMM2);
            }
        }
        #endregion

        #region EnclosedAreaProperties

        /// <summary>
        /// Besides notifying, the setter recalculates. That recalculation decides whether the
        /// contour is rebuilt and shown or a hide message is published, so turning this off always
        /// hides the highlighted area.
        /// </summary>
        private bool _highlightArea;
        [Category("Enclosed area")]
        [Description("Show area and geometry used in the enclosed area calculation")]
        [ReadOnly(false)]
        [DisplayName("Highlight area:")]
        public bool HighlightArea
        {
            get { return _highlightArea; }
            set
            {
                _highlightArea = value;
                RaisePropertyChanged(() => HighlightArea);
                RecalculateCrossSection();
            }
        }

        /// <summary>
        /// The only enclosed-area value copied without scaling. The first area moments are divided
        /// by 1000, the second moments by 10000 and the section moduli by 1000.
        /// </summary>
        private double encEnclosedArea01;
        [Category("Enclosed area")]
        [Description("Enclosed area")]
        [ReadOnly(true)]
        [DisplayName("Enclosed area [mm^2]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncAreaEnclosedInSqMM
        {
            get { return encEnclosedArea01; }
            set
            {
                encEnclosedArea01 = value;
                RaisePropertyChanged(() => EncAreaEnclosedInSqMM);
            }
        }

        /// <summary>
        /// Filled with InertiaNaIox10 / 10000. For example, a result of 2,500,000 is stored and
        /// shown as 250.
        /// </summary>
        private double encInertiaNaIox10;
        [Category("Enclosed area")]
        [Description("Area moment of inertia about horizontal Neutral Axis through COG.")]
        [ReadOnly(true)]
        [DisplayName("Iox [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncIoxInCM4
        {
            get { return encInertiaNaIox10; }
            set
            {
                encInertiaNaIox10 = value;
                RaisePropertyChanged(() => EncIoxInCM4);
            }
        }

        private double encInertiaNaIoy11;
        [Category("Enclosed area")]
        [Description("Area moment of inertia about vertical Neutral Axis through COG.")]
        [ReadOnly(true)]
        [DisplayName("Ioy [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncIoyInCM4
        {
            get { return encInertiaNaIoy11; }
            set
            {
                encInertiaNaIoy11 = value;
                RaisePropertyChanged(() => EncIoyInCM4);
            }
        }

        private double encSecModulMaxY19;
        [Category("Enclosed area")]
        [Description("Section modulus Wxx (at Y maximum)")]
        [ReadOnly(true)]
        [DisplayName("Wxx Y-maximum [cm^3]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncWxxYMaxInCM3
        {
            get { return encSecModulMaxY19; }
            set
            {
                encSecModulMaxY19 = value;
                RaisePropertyChanged(() => EncWxxYMaxInCM3);
            }
        }

        private double encSecModulMinY18;
        [Category("Enclosed area")]
        [Description("Section modulus Wxx (at Y minimum)")]
        [ReadOnly(true)]
        [DisplayName("Wxx Y-minimum [cm^3]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncWxxYMinInCM3
        {
            get { return encSecModulMinY18; }
            set
            {
                encSecModulMinY18 = value;
                RaisePropertyChanged(() => EncWxxYMinInCM3);
            }
        }

        /// <summary>
        /// Despite the InMM suffix in its name, the value is scaled by 1000 like the other enclosed
        /// section moduli and labelled cm^3.
        /// </summary>
        private double encSecModulMaxX21;
        [Category("Enclosed area")]
        [Description("Section modulus Wyy (at X maximum)")]
        [ReadOnly(true)]
        [DisplayName("Wyy X-maximum [cm^3]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncWyyXMaxInMM
        {
            get { return encSecModulMaxX21; }
            set
            {
                encSecModulMaxX21 = value;
                RaisePropertyChanged(() => EncWyyXMaxInMM);
            }
        }

        private double encSecModulMinX20;
        [Category("Enclosed area")]
        [Description("Section modulus Wyy (at X minimum)")]
        [ReadOnly(true)]
        [DisplayName("Wyy X-minimum [cm^3]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncWyyXMinInCM3
        {
            get { return encSecModulMinX20; }
            set
            {
                encSecModulMinX20 = value;
                RaisePropertyChanged(() => EncWyyXMinInCM3);
            }
        }

        private double encInertiaIxxNa06;
        [Category("Enclosed area")]
        [Description("Area moment of inertia about global x-axis")]
        [ReadOnly(true)]
        [DisplayName("Ixx [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncIxxInCM4
        {
            get { return encInertiaIxxNa06; }
            set
            {
                encInertiaIxxNa06 = value;
                RaisePropertyChanged(() => EncIxxInCM4);
            }
        }

        private double encInertiaIyyNa07;
        [Category("Enclosed area")]
        [Description("Area moment of inertia global about y-axis")]
        [ReadOnly(true)]
        [DisplayName("Iyy [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncIyyInCM4
        {
            get { return encInertiaIyyNa07; }
            set
            {
                encInertiaIyyNa07 = value;
                RaisePropertyChanged(() => EncIyyInCM4);
            }
        }

        private double encInertiaIxyNa08;
        [Category("Enclosed area")]
        [Description("Centrifugal moment about origin")]
        [ReadOnly(true)]
        [DisplayName("Ixy [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncIxyInCM4
        {
            get { return encInertiaIxyNa08; }
            set
            {
                encInertiaIxyNa08 = value;
                RaisePropertyChanged(() => EncIxyInCM4);
            }
        }

        /// <summary>
        /// Holds PolarInMomIp09 / 10000. It is taken from the result and not summed here from the
        /// Ixx and Iyy fields.
        /// </summary>
        private double encPolarInMomIp09;
        [Category("Enclosed area")]
        [Description("Ip = Ixx + Iyy")]
        [ReadOnly(true)]
        [DisplayName("Ip [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncIpInCM4
        {
            get { return encPolarInMomIp09; }
            set
            {
                encPolarInMomIp09 = value;
                RaisePropertyChanged(() => EncIpInCM4);
            }
        }

        private double encCentrMomIoxy12;
        [Category("Enclosed area")]
        [Description("Centrifugal moment about CoG")]
        [ReadOnly(true)]
        [DisplayName("Ioxy [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncIoxyInCM4
        {
            get { return encCentrMomIoxy12; }
            set
            {
                encCentrMomIoxy12 = value;
                RaisePropertyChanged(() => EncIoxyInCM4);
            }
        }

        private double encPolarInMoIop13;
        [Category("Enclosed area")]
        [Description("Iop = Iox + Ioy")]
        [ReadOnly(true)]
        [DisplayName("Iop [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncIopInCM4
        {
            get { return encPolarInMoIop13; }
            set
            {
                encPolarInMoIop13 = value;
                RaisePropertyChanged(() => EncIopInCM4);
            }
        }

        private double encAreaMomentSx02;
        [Category("Enclosed area")]
        [Description("1st area moment about x-axis ")]
        [ReadOnly(true)]
        [DisplayName("Sx [cm^3]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncSxInCM3
        {
            get { return encAreaMomentSx02; }
            set
            {
                encAreaMomentSx02 = value;
                RaisePropertyChanged(() => EncSxInCM3);
            }
        }

        private double encAreaMomentSy03;
        [Category("Enclosed area")]
        [Description("1st area moment about y-axis ")]
        [ReadOnly(true)]
        [DisplayName("Sy [cm^3]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncSyInCM3
        {
            get { return encAreaMomentSy03; }
            set
            {
                encAreaMomentSy03 = value;
                RaisePropertyChanged(() => EncSyInCM3);
            }
        }

        private double encHorisontCogX05;
        [Category("Enclosed area")]
        [Description("Horizontal centre of gravity")]
        [ReadOnly(true)]
        [DisplayName("Xcg [mm]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncXcgInMM
        {
            get { return encHorisontCogX05; }
            set
            {
                encHorisontCogX05 = value;
                RaisePropertyChanged(() => EncXcgInMM);
            }
        }

        private double encVerticalCogY04;
        [Category("Enclosed area")]
        [Description("Vertical centre of gravity")]
        [ReadOnly(true)]
        [DisplayName("Ycg [mm]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncYcgInMM
        {
            get { return encVerticalCogY04; }
            set
            {
                encVerticalCogY04 = value;
                RaisePropertyChanged(() => EncYcgInMM);
            }
        }

        private double encAngleTo1Prim16;
        [Category("Enclosed area")]
        [Description("Angle from x-axis to principal axis")]
        [ReadOnly(true)]
        [DisplayName("Angle from x-axis [deg]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncAngleXToPrincipalInDeg
        {
            get { return encAngleTo1Prim16; }
            set
            {
                encAngleTo1Prim16 = value;
                RaisePropertyChanged(() => EncAngleXToPrincipalInDeg);
            }
        }

        private double encInertia1Prim14;
        [Category("Enclosed area")]
        [Description("Moment of inertia about principal axis")]
        [ReadOnly(true)]
        [DisplayName("I1 [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncI1CM4
        {
            get { return encInertia1Prim14; }
            set
            {
                encInertia1Prim14 = value;
                RaisePropertyChanged(() => EncI1CM4);
            }
        }

        private double encInertia2Prim15;
        [Category("Enclosed area")]
        [Description("Moment of inertia about principal axis")]
        [ReadOnly(true)]
        [DisplayName("I2 [cm^4]")]
        [TypeConverter(typeof (XSectPropertyConverter))]
        public double EncI2InCM4
        {
            get { return encInertia2Prim15; }
            set
            {
                encInertia2Prim15 = value;
                RaisePropertyChanged(() => EncI2InCM4);
            }
        }

        /// <summary>
        /// Filled by an int cast of NoOfSegments17. The uncast value also decides how many contour
        /// segments are copied for highlighting.
        /// </summary>
        private int encNoOfSegments17;
        [Category("Enclosed area")]
        [Description("Number of segments considered")]
        [ReadOnly(true)]
        [DisplayName("Number of segments")]
        public int EncNumSeg
        {
            get { return encNoOfSegments17; }
            set
            {
                encNoOfSegments17 = value;
                RaisePropertyChanged(() => EncNumSeg);
            }
        }
        #endregion

        /// <summary>
        /// Does not change _isSymmetric. It recomputes with whatever IsSymmetric currently holds,
        /// so it only helps if the bound value was already updated.
        /// </summary>
        public void IsSymmetricClicked(object sender, RoutedEventArgs e)
        {
            RecalculateCrossSection();
        }

        #region Calculation methods

        /// <summary>
        /// A selection that is not a CrossSectionPart leaves _csPart null, and later recalculations
        /// then return without doing anything. A selected part is recalculated at once, and
        /// notifications are then raised for the grid.
        /// </summary>
        public virtual void SelectionChanged(SelectionChanged selMessage)
        {
            _csPart = selMessage.Item as CrossSectionPart;
            RecalculateCrossSection();
            // Runs even when the recalculation returned early because the selection was not a
            // cross-section part, so the grid rereads the values left in the fields.
            RaisePropertiesChanged();
        }

        /// <summary>
        /// Acts only when the stored part is a general cross section and is the part named in the
        /// message. Resetting HighlightArea through its setter recalculates, and with highlighting
        /// off that run publishes the hide message.
        /// </summary>
        private void CrossSectionChanged(CrossSectionChanged action)
        {
            if (_csPart == null)
                return;

            if (!_csPart.IsGeneralCrossSection)
                return;

            if (_csPart != action.CrossSectionPart)
                return;
            HighlightArea = false;
        }

        /// <summary>
        /// Republishes the stored contour without recalculating, so a new 2D view case shows the
        /// highlighted area again. It does nothing while highlighting is off.
        /// </summary>
        private void ViewCaseChanged2D(ViewCaseChanged2D action)
        {
            if (HighlightArea)
            {
                _eventAggregator.Publish(new GeneralCrossSectionShowEnclosedArea(_enclosedSegmentList));
            }
        }

        /// <summary>
        /// Recomputes everything from the stored part, symmetry flag and method. Property setters,
        /// message handlers and the click handler all funnel into this method.
        /// </summary>
        private void RecalculateCrossSection()
        {
            if (_csPart == null)
                return;

            // A new calculation object is created each time, so no flag or result carries over
            // between runs.
            var calc = new CrossSectionPropertiesCalculation();
            if (_calculationMethod == CalculationMethod.Quick)
            {
                calc.TryCreateMCrossSectionObject = false;
                calc.TryProfileLibraryCalculation = false;
            }
            else if (_calculationMethod == CalculationMethod.Better)
            {
                calc.TryCreateMCrossSectionObject = false;
                calc.TryProfileLibraryCalculation = true;
            }
            else
            {
                calc.TryCreateMCrossSectionObject = true;
                calc.TryProfileLibraryCalculation = false;
            }

            // All three outputs are assigned by Calculate. The contour list supplies the segments
            // used for highlighting.
            Nv5012PlateAndAreaResults resultOut;
            Nv5012EnclosedAreaResults resultEnclosedArea;
            IList<ISegment2D> enclosedAreaContour;
            // The symmetry flag is read through the property at call time, so a change made just
            // before this call is included.
            calc.Calculate(_csPart, out resultOut, out resultEnclosedArea, out enclosedAreaContour,
                false, IsSymmetric);

            #region PlateAndStiffenerProperties
            // Plates and stiffeners
            sumPlateArea01 = resultOut.SumPlateArea01 * 100;      // cm^2 -> mm^2
            sumStiffArea02 = resultOut.SumStiffArea02 * 100;      // cm^2 -> mm^2
            sumCrossArea03 = resultOut.SumCrossArea03 * 100;      // cm^2 -> mm^2
            // Centres of gravity and inertias from the plate result are copied as returned. Only
            // the plain and shear areas in this block are scaled.
            verticalCogY04 = resultOut.VerticalCogY04;
            horisontCogX05 = resultOut.HorisontCogX05;
            inertiaIxxNa06 = resultOut.InertiaIxxNa06;
            inertiaIyyNa07 = resultOut.InertiaIyyNa07;
            inertiaIxyNa08 = resultOut.InertiaIxyNa08;
            staticMoment09 = resultOut.StaticMoment09;
            inertiaOnMom10 = resultOut.InertiaOnMom10;
            gyrationRadi11 = resultOut.GyrationRadi11;
            stVenantsMod12 = resultOut.StVenantsMod12;
            anglePriAxis13 = resultOut.AnglePriAxis13;
            inertia1Prim14 = resultOut.Inertia1Prim14;
            inertia2Prim15 = resultOut.Inertia2Prim15;
            verShearArea16 = resultOut.VerShearArea16 * 100;  // cm^2 -> mm^2
            horShearArea17 = resultOut.HorShearArea17 * 100;  // cm^2 -> mm^2

            // The plate-group section moduli are copied unscaled, whereas the enclosed-area moduli
            // further down are divided by 1000.
            secModulMinY18 = resultOut.SecModulMinY18;
            secModulMaxY19 = resultOut.SecModulMaxY19;
            secModulMinX20 = resultOut.SecModulMinX20;
            secModulMaxX21 = resultOut.SecModulMaxX21;
            // These go through the setters, so each raises its notification immediately rather
            // than only in the closing batch.
            YMinForWxxInMM = resultOut.MinimumCoorY22;
            YMaxForWxxInMM = resultOut.MaximumCoorY23;
            XMinForWyyInMM = resultOut.MinimumCoorX24;
            XMaxForWyyInMM = resultOut.MaximumCoorX25;
            SectModTorsion = resultOut.TorsionSectMod;
            #endregion

            #region EnclosedAreaProperties
            //Enclosed area
            encEnclosedArea01 = resultEnclosedArea.EnclosedArea01;

            // First area moments are divided by 1000 before storage. For example, 3,000,000
            // becomes 3000.
            encAreaMomentSx02 = resultEnclosedArea.AreaMomentSx02 / 1000;
            encAreaMomentSy03 = resultEnclosedArea.AreaMomentSy03 / 1000;

            encVerticalCogY04 = resultEnclosedArea.VerticalCogY04;
            encHorisontCogX05 = resultEnclosedArea.HorisontCogX05;

            // Every second moment of the enclosed area, including products and polar moments, is
            // divided by 10000. For example, 1,200,000 becomes 120.
            encInertiaIxxNa06 = resultEnclosedArea.InertiaIxxNa06 / 10000;
            encInertiaIyyNa07 = resultEnclosedArea.InertiaIyyNa07 / 10000;
            encInertiaIxyNa08 = resultEnclosedArea.InertiaIxyNa08 / 10000;
            encPolarInMomIp09 = resultEnclosedArea.PolarInMomIp09 / 10000;
            encInertiaNaIox10 = resultEnclosedArea.InertiaNaIox10 / 10000;
            encInertiaNaIoy11 = resultEnclosedArea.InertiaNaIoy11 / 10000;
            encCentrMomIoxy12 = resultEnclosedArea.CentrMomIoxy12 / 10000;
            encPolarInMoIop13 = resultEnclosedArea.PolarInMoIop13 / 10000;
            encInertia1Prim14 = resultEnclosedArea.Inertia1Prim14 / 10000;
            encInertia2Prim15 = resultEnclosedArea.Inertia2Prim15 / 10000;
            // The angle to the principal axis is copied unscaled, like the centre-of-gravity
            // coordinates above.
            encAngleTo1Prim16 = resultEnclosedArea.AngleTo1Prim16;

            // The cast result feeds only the displayed segment count. The loop below compares
            // against the uncast value.
            encNoOfSegments17 = (int)resultEnclosedArea.NoOfSegments17;
            encSecModulMinY18 = resultEnclosedArea.SecModulMinY18 / 1000;
            encSecModulMaxY19 = resultEnclosedArea.SecModulMaxY19 / 1000;
            encSecModulMinX20 = resultEnclosedArea.SecModulMinX20 / 1000;
            encSecModulMaxX21 = resultEnclosedArea.SecModulMaxX21 / 1000;

            // To closed contour
            if ((resultEnclosedArea.NoOfSegments17 > 0) &&
                this._highlightArea &&
                (resultEnclosedArea.NoOfSegments17 <= enclosedAreaContour.Count))
            {
                // Reached only with at least one segment, highlighting on, and a count no larger
                // than the contour list, so the copy below never indexes past enclosedAreaContour.
                // A new list replaces the previous one.
                _enclosedSegmentList = new List<ISegment2D>();
                // Only the first NoOfSegments17 contour entries are copied. With a count of 4 and
                // a contour of 6 segments, the last 2 are left out.
                for (var i = 0; i < resultEnclosedArea.NoOfSegments17; i++)
                {
                    _enclosedSegmentList.Add(enclosedAreaContour[i]);
                }

                // The start is the first curve point of the first copied segment, and the end is
                // the last curve point of the last copied segment. Both are compared to see
                // whether the contour already closes.
                var enclosedSegment2DStart = _enclosedSegmentList[0].CurvePoints[0];
                var enclosedSegment2DEnd = _enclosedSegmentList[(int)resultEnclosedArea.NoOfSegments17 - 1];
                var enclosedSegment2DEndX =
                    enclosedSegment2DEnd.CurvePoints[enclosedSegment2DEnd.CurvePoints.Count - 1];

                // Uses the summed absolute X and Y differences. For a start at (0, 0), an end at
                // (0.0005, 0.0004) sums to 0.0009 and counts as closed, while an end at (0.002, 0)
                // exceeds 0.001 and gets a closing segment.
                if ((Math.Abs(enclosedSegment2DEndX.X - enclosedSegment2DStart.X) +
                    Math.Abs(enclosedSegment2DEndX.Y - enclosedSegment2DStart.Y)) >
                    0.001)
                {
                    // A two-point segment from the last end point back to the first start point
                    // makes the published outline a closed loop.
                    var closedContourSegment = new Segment2D();
                    closedContourSegment.CurvePoints.Add(enclosedSegment2DEndX);
                    closedContourSegment.CurvePoints.Add(enclosedSegment2DStart);
                    _enclosedSegmentList.Add(closedContourSegment);
                }

                // Sends the copied segments, plus the closing segment when one was added, for
                // display of the enclosed area.
                _eventAggregator.Publish(new GeneralCrossSectionShowEnclosedArea(_enclosedSegmentList));
            }
            else
            {
                // Published whenever highlighting is off or no usable segments came back.
                // _enclosedSegmentList keeps its earlier contents.
                _eventAggregator.Publish(new GeneralCrossSectionHideEnclosedArea());
            }
            #endregion

            // Most fields above were written directly, bypassing their setters, so this batch is
            // what tells the grid to refresh them.
            RaisePropertiesChanged();
        }

        #endregion

        #region Raise property changed

        /// <summary>
        /// Notifies IsSymmetric and each result property. SectModTorsion and HighlightArea are not
        /// listed; the first is notified by its setter during recalculation and the second by its
        /// own setter.
        /// </summary>
        private void RaisePropertiesChanged()
        {
            RaisePropertyChanged(() => IsSymmetric);
            RaisePropertyChanged(() => AreaPlatesInMM2);
            RaisePropertyChanged(() => AreaStiffenersInMM2);
            RaisePropertyChanged(() => AreaGrossInMM2);
            RaisePropertyChanged(() => YcgInMM);
            RaisePropertyChanged(() => XcgInMM);
            RaisePropertyChanged(() => IxxInCM4);
            RaisePropertyChanged(() => IyyInCM4);
            RaisePropertyChanged(() => IxyInCM4);
            RaisePropertyChanged(() => SInCM3);
            RaisePropertyChanged(() => IDivSInCM);
            RaisePropertyChanged(() => RadiusGyrationInMM);
            RaisePropertyChanged(() => StVenantTorsionInCM4);
            RaisePropertyChanged(() => AngleXToPrincipalInDeg);
            RaisePropertyChanged(() => IPrincipal1InCM4);
            RaisePropertyChanged(() => IPrincipal2InCM4);

            // The extreme-coordinate properties in this group were already notified by their
            // setters, so they receive a second notification here.
            RaisePropertyChanged(() => VertShearAreaInMM2);
            RaisePropertyChanged(() => HorShearAreaInMM2);
            RaisePropertyChanged(() => WxxYMinInCM3);
            RaisePropertyChanged(() => WxxYMaxInCM3);
            RaisePropertyChanged(() => WyyXMinInCM3);
            RaisePropertyChanged(() => WyyXMaxInCM3);
            RaisePropertyChanged(() => YMinForWxxInMM);
            RaisePropertyChanged(() => YMaxForWxxInMM);
            RaisePropertyChanged(() => XMinForWyyInMM);
            RaisePropertyChanged(() => XMaxForWyyInMM);

            // Enclosed area
            RaisePropertyChanged(() => EncAreaEnclosedInSqMM);
            // The enclosed-area fields are all written directly during recalculation, so these
            // notifications are the only ones they receive.
            RaisePropertyChanged(() => EncSxInCM3);
            RaisePropertyChanged(() => EncSyInCM3);
            RaisePropertyChanged(() => EncYcgInMM);
            RaisePropertyChanged(() => EncXcgInMM);
            RaisePropertyChanged(() => EncIxxInCM4);
            RaisePropertyChanged(() => EncIyyInCM4);
            RaisePropertyChanged(() => EncIxyInCM4);
            RaisePropertyChanged(() => EncIpInCM4);
            RaisePropertyChanged(() => EncIoxInCM4);
            RaisePropertyChanged(() => EncIoyInCM4);
            RaisePropertyChanged(() => EncIoxyInCM4);
            RaisePropertyChanged(() => EncIopInCM4);
            RaisePropertyChanged(() => EncI1CM4);
            RaisePropertyChanged(() => EncI2InCM4);
            RaisePropertyChanged(() => EncAngleXToPrincipalInDeg);
            RaisePropertyChanged(() => EncNumSeg);
            RaisePropertyChanged(() => EncWxxYMinInCM3);
            RaisePropertyChanged(() => EncWxxYMaxInCM3);
            RaisePropertyChanged(() => EncWyyXMinInCM3);
            RaisePropertyChanged(() => EncWyyXMaxInMM);
        }
        #endregion
    }
}
