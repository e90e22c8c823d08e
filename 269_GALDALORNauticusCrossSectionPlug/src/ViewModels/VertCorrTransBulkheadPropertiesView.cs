/*
 * Exposes the parameters of a selected vertically corrugated transverse bulkhead to a property
 * grid, grouped by category attributes. On construction it subscribes to SelectionChanged through
 * the event aggregator from the service container. When the selected object is a
 * VerticallyCorrugatedTransverseBulkhead3D, it is stored and change notices are raised for every
 * shown property. The getters hand back the LengthParameter values held by the bulkhead's
 * parameter set, and only PanelName has a setter. RegenerateFromParameters asks the stored 3D
 * bulkhead to rebuild from its parameters, and CanRegenerate tells whether one is held.
 */
using System;
using System.ComponentModel;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class VertCorrTransBulkheadPropertiesView : Observable, IParameterProperties
    {
        #region Fields

        // for children of this transbulkhead
        private VerticallyCorrugatedTransverseBulkhead3D _bulkhead3D;
        /// <summary>
        /// Null while nothing is selected or while the selected bulkhead has no parameters, and
        /// every parameter getter returns null in that case.
        /// </summary>
        private VerticallyCorrugatedTransverseBulkhead _bulkhead
        {
            get
            {
                // this checks for _bulkhead3D, and if it doesnt exists, it doesnt exist! (bulkhead)
                return _bulkhead3D == null || _bulkhead3D.BulkheadParameters == null ? null : _bulkhead3D.BulkheadParameters;
            }
        }

        #endregion Fields

        #region Constructors

        public VertCorrTransBulkheadPropertiesView()
        {
            // If no aggregator resolves, this instance never receives a selection, so every
            // property stays null and CanRegenerate stays false.
            IEventAggregator eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
            }
        }

        #endregion Constructors


        /// <summary>
        /// The ReadOnly attribute keeps the grid from editing the name even though a setter exists,
        /// and that setter does nothing while no bulkhead is selected.
        /// </summary>
        [Category("General")]
        [DisplayName("Name")]
        [Description ("Name of Panel")]
        [ReadOnly(true)]
        public String PanelName
        {
            get
            {
                return _bulkhead3D == null ? null : _bulkhead3D.Name;
            }
            set
            {
                if (_bulkhead3D != null)
                {
                    _bulkhead3D.Name = value;
                }
            }
        }

        /// <summary>
        /// With no DisplayName attribute, the grid labels this row with the property name.
        /// </summary>
        [Category("General")]
        [Description("XPosition")]
        public LengthParameter XPosition
        {
            get
            {
                return _bulkhead == null ? null : _bulkhead.XPosition;
            }
            // no set property, because its reation with the workspace objects (connect) and command
        }

        [Category("Vertical Corrugation")]
        [DisplayName("Height")]
        [Description("Height")]
        public LengthParameter HeightCorrugation
        {
            get
            {
                // The corrugation values come from the bulkhead's VerticalCorrugation part:
                // height, flange width and projected width.
                return _bulkhead == null ? null : _bulkhead.VerticalCorrugation.Height;
            }
        }

        [Category("Vertical Corrugation")]
        [Description("Flange width")]
        public LengthParameter FlangeWidth
        {
            get
            {
                return _bulkhead == null ? null : _bulkhead.VerticalCorrugation.FlangeWidth;
            }
        }

        [Category("Vertical Corrugation")]
        [Description("Projected width")]
        public LengthParameter ProjectedWidth
        {
            get
            {
                return _bulkhead == null ? null : _bulkhead.VerticalCorrugation.WidthProj;
            }
        }

        [Category("Lower Stool")]
        [DisplayName("HeightLeft")]
        [Description("Height left")]
        public LengthParameter LowerStoolHeightLeft
        {
            get
            {
                // The lower stool is read from StoolInnerBottom, with separate left and right
                // heights and three widths.
                return _bulkhead == null ? null : _bulkhead.StoolInnerBottom.HeightLeft;
            }
        }

        [Category("Lower Stool")]
        [DisplayName("HeightRight")]
        [Description("Height right")]
        public LengthParameter LowerStoolHeightRight
        {
            get
            {
                return _bulkhead == null ? null : _bulkhead.StoolInnerBottom.HeightRight;
            }
        }

        [Category("Lower Stool")]
        [DisplayName("WidthLeft")]
        [Description("Width left")]
        public LengthParameter LowerStoolWidthLeft
        {
            get
            {
                return _bulkhead == null ? null : _bulkhead.StoolInnerBottom.WidthLeft;
            }
        }

        [Category("Lower Stool")]
        [DisplayName("WidthMiddle")]
        [Description("Width middle")]
        public LengthParameter LowerStoolWidthMid
        {
            get
            {
                return _bulkhead == null ? null : _bulkhead.StoolInnerBottom.WidthMid;
            }
        }

        [Category("Lower Stool")]
        [DisplayName("WidthRight")]
        [Description("Width right")]
        public LengthParameter LowerStoolWidthRight
        {
            get
            {
                return _bulkhead == null ? null : _bulkhead.StoolInnerBottom.WidthRight;
            }
        }

        [Category("Upper Stool")]
        [DisplayName("Height")]
        [Description("Height")]
        public LengthParameter UpperStoolHeight
        {
            get
            {
                // The upper stool shows a single height, read from StoolTop.HeightLeft.
                return _bulkhead == null ? null : _bulkhead.StoolTop.HeightLeft;
            }
        }

        [Category("Upper Stool")]
        [DisplayName("WidthLeft")]
        [Description("Width left")]
        public LengthParameter UpperStoolWidthLeft
        {
            get
            {
                return _bulkhead == null ? null : _bulkhead.StoolTop.WidthLeft;
            }
        }

        [Category("Upper Stool")]
        [DisplayName("WidthMiddle")]
        [Description("Width middle")]
        public LengthParameter UpperStoolWidthMid
        {
            get
            {
                return _bulkhead == null ? null : _bulkhead.StoolTop.WidthMid;
            }
        }

        [Category("Upper Stool")]
        [DisplayName("WidthRight")]
        [Description("Width right")]
        public LengthParameter UpperStoolWidthRight
        {
            get
            {
                return _bulkhead == null ? null : _bulkhead.StoolTop.WidthRight;
            }
        }
       
        #region IPropertyModel members

        /// <summary>
        /// True once a bulkhead has been selected. Only then may the caller call RegenerateFromParameters.
        /// </summary>
        public bool CanRegenerate
        {
            get
            {
                return _bulkhead3D != null;
            }
        }

        /// <summary>
        /// Reports true whether or not a bulkhead is selected, unlike CanRegenerate.
        /// </summary>
        public bool IsRegenerateEnabled => true;
        
        public void RegenerateFromParameters()
        {
            // Calls straight through to the stored bulkhead without a null check, so it needs a
            // prior selection.
            _bulkhead3D.RegenerateFromParameters();
        }

        public void SelectionChanged(SelectionChanged selMessage)
        {
            // A selection of any other type is ignored, so the grid keeps showing the previous
            // bulkhead.
            if (selMessage.Selected is VerticallyCorrugatedTransverseBulkhead3D)
            {
                _bulkhead3D = (VerticallyCorrugatedTransverseBulkhead3D)selMessage.Selected;
                // A notice is raised for each shown property, so the grid re-reads every value
                // from the newly selected bulkhead.
                RaisePropertyChanged(() => PanelName);
                RaisePropertyChanged(() => XPosition);
                RaisePropertyChanged(() => HeightCorrugation);
                RaisePropertyChanged(() => FlangeWidth);
                RaisePropertyChanged(() => ProjectedWidth);
                RaisePropertyChanged(() => LowerStoolHeightLeft);
                RaisePropertyChanged(() => LowerStoolHeightRight);
                RaisePropertyChanged(() => LowerStoolWidthLeft);
                RaisePropertyChanged(() => LowerStoolWidthMid);
                RaisePropertyChanged(() => LowerStoolWidthRight);
                RaisePropertyChanged(() => UpperStoolHeight);
                RaisePropertyChanged(() => UpperStoolWidthLeft);
                RaisePropertyChanged(() => UpperStoolWidthMid);
                RaisePropertyChanged(() => UpperStoolWidthRight);
            }
        }
        #endregion
    }
}
