/*
 * Connects the bolt connection screen to its DataModel and to Vdi2230PretightenedBoltSolver. It
 * shows one of two geometry sub-views, nut-and-bolt or threaded-in-base, chosen from
 * GeometryData.ConnectionType. The child view models for those sub-views are built lazily over the
 * model's GeometryData. Load links the thread data into the geometry and subscribes to
 * ConnectionType changes, so the visibility bindings refresh only after Load has run. Errors from
 * the geometry and pretightening data block the model, and ConfigureContext fixes the units used
 * for display.
 */
using System.Windows;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public class PretightenedBoltConnectionViewModel : ViewModelBase<DataModel, CalculationOutput>
    {

        /// <summary>
        /// Stays null until its property is first read with a model present, and is then reused.
        /// </summary>
        private NutAndBoltViewModel nutAndBoltViewModel;
        private ThreadedInBaseViewModel threadedInBaseViewModel;

        public PretightenedBoltConnectionViewModel()
            : base()
        {
            // Model is set here, so the getters below normally find a model, but they still guard
            // against null.
            Model = DataModel.CreateInstance();
            Solver = new Vdi2230PretightenedBoltSolver();
        }

        /// <summary>
        /// With no model this returns Collapsed, as does ThreadedInBaseViewVisibility, so neither
        /// sub-view is shown.
        /// </summary>
        public Visibility NutAndBoltViewVisibility
        {
            get
            {
                if (Model != null && Model.GeometryData.ConnectionType == ConnectionTypes.NutAndBolt)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public Visibility ThreadedInBaseViewVisibility
        {
            get
            {
                if (Model != null && Model.GeometryData.ConnectionType == ConnectionTypes.ThreadedInBase)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public NutAndBoltViewModel NutAndBoltViewModel
        {
            get
            {
                // Both child view models wrap the same Model.GeometryData object, so their edits
                // land in the one geometry both sub-views share.
                if (nutAndBoltViewModel == null && Model != null)
                {
                    nutAndBoltViewModel = new NutAndBoltViewModel(Model.GeometryData);
                }

                return nutAndBoltViewModel;
            }
        }

        public ThreadedInBaseViewModel ThreadedInBaseViewModel
        {
            get
            {
                if (threadedInBaseViewModel == null && Model != null)
                {
                    threadedInBaseViewModel = new ThreadedInBaseViewModel(Model.GeometryData);
                }

                return threadedInBaseViewModel;
            }
        }

        public override void Load()
        {
            // The base Load runs first; the linking below then needs a model and skips everything
            // when Model is null.
            base.Load();

            if (Model != null)
            {
                // Hands the model's ThreadData to the geometry data before the change handler is
                // attached.
                Model.GeometryData.ThreadData = Model.ThreadData;
                Model.GeometryData.PropertyChanged += (sender, e) =>
                    {
                        // Only ConnectionType changes are acted on: both visibility properties are
                        // computed from it, so both are re-announced together, and any other
                        // geometry change is ignored here.
                        if (e.PropertyName == ReflectionHelper.GetName(() => Model.GeometryData.ConnectionType))
                        {
                            OnPropertyChanged(() => NutAndBoltViewVisibility);
                            OnPropertyChanged(() => ThreadedInBaseViewVisibility);
                        }
                    };
            }
        }

        protected override bool HasErrorInModel
        {
            get
            {
                // True when either the geometry or the pretightening data reports an error; false
                // when there is no model.
                return Model != null && (Model.GeometryData.HasError || Model.PretighteningData.HasError);
            }
        }

        protected override void ConfigureContext(CalculationContext context)
        {
            context.RegisterUnit(GALDALOR.Brix.Units.Length.Millimeter);
            context.RegisterUnit(GALDALOR.Brix.Units.Area.MillimeterSquared);
            context.RegisterUnit(GALDALOR.Brix.Units.Force.Kilonewton);
            // Stress has no ready-made unit here, so one is built as newton divided by square
            // millimetre and labelled "N/mm^2".
            context.RegisterUnit<GALDALOR.Brix.Units.ForcePerUnitArea>(GALDALOR.Brix.Units.Force.Newton / GALDALOR.Brix.Units.Area.MillimeterSquared, "N/mm^2");

            context.RegisterUnit(GALDALOR.Brix.Units.ForcePerUnitLength.KilonewtonPerMeter);
        }
    }
}
