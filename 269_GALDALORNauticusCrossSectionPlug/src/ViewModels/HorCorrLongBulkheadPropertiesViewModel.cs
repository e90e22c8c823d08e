/*
 * Exposes the parameters of a horizontally corrugated longitudinal bulkhead to a property grid and
 * lets them be edited through a dialog and rebuilt. The constructor subscribes to selection
 * messages, and when the selected object is a HorizontallyCorrugatedLongitudinalBulkhead3D, Set
 * stores it and raises change notifications so the grid rereads every property. Each property
 * reads and writes the bulkhead's parameter object through _bulkhead, which is looked up again on
 * every access. EditHorrCorrLongBhd passes the current values to an edit command, and only when
 * that command returns true does it apply the results with SetInput and call
 * RegenerateFromParameters to rebuild the 3D object.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ActiproSoftware.Windows.Controls.Grids.PropertyEditors;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using System.Collections.ObjectModel;
using SortOrder = GALDALOR.Nauticus.Commons.PresentationCore.Helpers.SortOrderAttribute;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class HorCorrLongBulkheadPropertiesViewModel : Observable, IParameterProperties
    {
        #region Variables

        /// <summary>
        /// The selected bulkhead. It is null until Set receives a non-null object, and after that
        /// Set can only replace it, never clear it.
        /// </summary>
        private HorizontallyCorrugatedLongitudinalBulkhead3D _bulkhead3D;

        /// <summary>
        /// This is evaluated on every access, so it follows whatever BulkheadParameters the stored
        /// 3D object holds at that moment. It is null while no bulkhead is stored.
        /// </summary>
        private HorizontallyCorrugatedLongitudinalBulkhead _bulkhead => _bulkhead3D?.BulkheadParameters;

        #endregion Variables

        public HorCorrLongBulkheadPropertiesViewModel()
        {
            // If no IEventAggregator is resolved, the subscription is skipped and the view model
            // only changes through direct calls to Set.
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            eventAggregator?.Subscribe<SelectionChanged>(SelectionChanged);
        }

        #region Properties

        /// <summary>
        /// Always true here, unlike the false value declared by ParameterPanelViewModel, which this
        /// class does not derive from.
        /// </summary>
        public bool IsRegenerateEnabled => true;


        [Category("General")]
        [Description("Distance from center line")]
        [DisplayName("Distance from CL")]
        [ReadOnly(true)]
        [SortOrder(1)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        public string YPosition
        {
            get
            {
                // Returns null while no bulkhead is stored; otherwise it returns the expression
                // text, not an evaluated number.
                return _bulkhead?.YPosition.Expression;
            }
            set
            {
                // Writes are dropped silently while no bulkhead is stored, and every setter in
                // this class uses the same guard.
                if (_bulkhead != null)
                    _bulkhead.YPosition.Expression = value;
            }
        }

        [Category("General")]
        [Description("Span of the corrugations")]
        [DisplayName("Span of the corrugations")]
        [ReadOnly(true)]
        [SortOrder(2)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        public string Span
        {
            get
            {
                return _bulkhead?.Span.Expression;
            }
            set
            {
                if (_bulkhead != null)
                    _bulkhead.Span.Expression = value;
            }
        }
        [Category("General")]
        [Description("Length og first flat part, l1")]
        [DisplayName("First length")]
        [SortOrder(3)]
        [ReadOnly(true)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        public string FirstLength
        {
            get
            {
                return _bulkhead?.FirstLength.Expression;
            }
            set
            {
                if (_bulkhead != null)
                    _bulkhead.FirstLength.Expression = value;
            }
        }

        [Category("General")]
        [Description("Projected height of first inclined part, h1")]
        [DisplayName("First projected height")]
        [ReadOnly(true)]
        [SortOrder(4)]
        [Editor(typeof(ExpressionPropertyEditor), typeof(PropertyEditor))]
        public string FirstProjectedHeight
        {
            get
            {
                return _bulkhead?.FirstProjectedHeight.Expression;
            }
            set
            {
                if (_bulkhead != null)
                    _bulkhead.FirstProjectedHeight.Expression = value;
            }
        }

        [Category("General")]
        [Description("First inclined part goes left")]
        [DisplayName("First inclined part goes left")]
        [ReadOnly(true)]
        [SortOrder(5)]
        public bool FirstInclinedPartGoesLeft
        {
            // With no bulkhead, both direction properties read false, so neither direction appears
            // set.
            get { return _bulkhead != null && _bulkhead.FirstInclindedPartGoesLeft.Value; }
            set
            {
                if (_bulkhead != null)
                {
                    // The two direction properties are views of one stored flag, so changing one
                    // also changes the other, and that is why the other's notification is raised
                    // here.
                    _bulkhead.FirstInclindedPartGoesLeft.Value = value;
                    RaisePropertyChanged(nameof(FirstInclinedPartGoesRight));
                }
            }
        }

        [Category("General")]
        [Description("First inclined part goes right")]
        [DisplayName("First inclined part goes right")]
        [ReadOnly(true)]
        [SortOrder(6)]
        public bool FirstInclinedPartGoesRight
        {
            get
            {
                // Inverse of the stored left flag: a stored false reads as true here.
                return _bulkhead != null && !_bulkhead.FirstInclindedPartGoesLeft.Value;
            }
            set
            {
                if (_bulkhead != null)
                {
                    // Example: setting this to true stores false in the left flag, which
                    // FirstInclinedPartGoesLeft then reports as false.
                    _bulkhead.FirstInclindedPartGoesLeft.Value = !value;
                    RaisePropertyChanged(nameof(FirstInclinedPartGoesLeft));
                }
            }
        }

        #endregion Properties

        #region Methods

        public bool CanRegenerate => true;
        public void RegenerateFromParameters()
        {
            // Shows the busy cursor before the rebuild starts. This requires that Set has already
            // stored a bulkhead, because _bulkhead3D is used directly.
            MouseCursor.SetBusyState();

            _bulkhead3D.RegenerateFromParameters();
        }

        public void SelectionChanged(SelectionChanged selMessage)
        {
            // Any other kind of selection, including a null one, leaves the currently stored
            // bulkhead in place.
            var horiorCorrBhd = selMessage.Selected as HorizontallyCorrugatedLongitudinalBulkhead3D;

            if (horiorCorrBhd != null)
                Set(horiorCorrBhd);
        }

        public void Set(HorizontallyCorrugatedLongitudinalBulkhead3D bulkhead)
        {
            // A null argument is ignored, so the previous bulkhead is kept and no notifications
            // are raised.
            if (bulkhead == null)
                return;

            _bulkhead3D = bulkhead;
            // Notifies each bound property so the grid rereads its value from the newly stored
            // bulkhead.
            RaisePropertyChanged(nameof(YPosition));
            RaisePropertyChanged(nameof(FirstLength));
            RaisePropertyChanged(nameof(FirstProjectedHeight));
            RaisePropertyChanged(nameof(FirstInclinedPartGoesLeft));
            RaisePropertyChanged(nameof(FirstInclinedPartGoesRight));
            RaisePropertyChanged(nameof(Span));
        }
        public void EditHorrCorrLongBhd()
        {
            // Does nothing unless a command host exists and a bulkhead is stored.
            if (CrossSectionCommands.Current == null || _bulkhead == null)
                return;

            var yDistance = _bulkhead.YPosition;
            var span = _bulkhead.Span;
            var firstLength = _bulkhead.FirstLength;
            var projectedHeight = _bulkhead.FirstProjectedHeight;
            var startDown = _bulkhead.FirstInclindedPartGoesLeft.Value;
            var intPanBot = _bulkhead.IntersectionPanelBottom;
            var intPanTop = _bulkhead.IntersectionPanelTop;

            // The corrugations are handed to the dialog as newly built
            // HorizontalCorrugationParameters, made from each item's width, projected width, depth
            // and number of straight parts, rather than as the bulkhead's own collection.
            ObservableCollection<HorizontalCorrugationParameters> group = new ObservableCollection<HorizontalCorrugationParameters>();
            foreach (var item in _bulkhead.Corrugations)
            {
                group.Add(new HorizontalCorrugationParameters(item.Width, item.ProjectedWidth, item.Depth, item.NoOfStraightParts));
            }


            // The ref arguments carry the edited values back, and only a true result leads to them
            // being applied and the bulkhead regenerated.
            if (CrossSectionCommands.Current.EditHorizontallyCorrugatedLongitudinalBulkhead(ref yDistance, ref span, ref firstLength, ref projectedHeight, ref startDown, ref intPanBot, ref intPanTop,ref group))
            {
                // Setting the values through the properties, rather than the flag, raises the
                // change notifications for both direction entries.
                FirstInclinedPartGoesLeft = startDown;
                FirstInclinedPartGoesRight = !startDown;


                // The existing corrugations are cleared before SetInput receives the edited group.
                _bulkhead.Corrugations.Clear();

                // The intersection panels returned by the dialog are cast to SurfaceConceptBase
                // before SetInput receives them.
                _bulkhead.SetInput(yDistance, span, firstLength, projectedHeight, startDown, group, (SurfaceConceptBase)intPanBot, (SurfaceConceptBase)intPanTop);

                // Rebuilds the 3D bulkhead from the newly set parameters, with the busy cursor
                // shown.
                RegenerateFromParameters();
            }
        }

        #endregion Methods
    }
}
