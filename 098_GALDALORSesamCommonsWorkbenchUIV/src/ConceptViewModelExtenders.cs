/*
 * Five extenders that each show one capability of the owner's concept for binding.
 * ConceptViewModel passes every PropertyChangedMessage for its concept to
 * HandleConceptPropertyChanged, and WorkspaceViewModel calls HandleActiveConceptChanged on every
 * node when the active view changes. Most of them compare the property name and raise the one
 * matching notification. The loadable extender refreshes all three of its values on any change.
 * Apart from the results extender, which uses as, the getters cast the concept directly, so they
 * throw InvalidCastException when it lacks the interface.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>Shows the loading state and progress of a loadable concept in the browser.</summary>
    public class LoadableConceptViewModelExtender : ConceptViewModelExtender
    {
        public LoadableConceptViewModelExtender(ConceptViewModel owner, ILocalizationService localizationService)
            : base(owner, localizationService)
        {
        }

        public bool IsLoading
        {
            // True only in the Loading state; every other state reads as not loading.
            get { return ((ILoadableConcept)Concept).LoadingState == LoadingState.Loading; }
        }

        public double LoadingProgress
        {
            get { return ((ILoadableConcept)Concept).LoadingProgress; }
        }

        public string LoadingMessage
        {
            get { return ((ILoadableConcept)Concept).LoadingMessage; }
        }

        public override void HandleConceptPropertyChanged(PropertyChangedMessage message)
        {
            // The property name is not checked, so any change refreshes all three values.
            RaisePropertyChanged(() => IsLoading);
            RaisePropertyChanged(() => LoadingProgress);
            RaisePropertyChanged(() => LoadingMessage);
        }
    }

    /// <summary>Shows the colour of a colourable concept in the browser.</summary>
    public class ColorableConceptViewModelExtender : ConceptViewModelExtender
    {
        public ColorableConceptViewModelExtender(ConceptViewModel owner, ILocalizationService localizationService)
            : base(owner, localizationService)
        {
        }

        public System.Windows.Media.Color Color
        {
            get
            {
                var color = ((IColorable)Concept).Color;
                // Copies each channel into a WPF colour, alpha included: A = 128, R = 255, G = 0,
                // B = 0 gives a half-transparent red.
                return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
            }
        }

        public override void HandleConceptPropertyChanged(PropertyChangedMessage message)
        {
            // An ordinal, case-sensitive string comparison; "color" would not match.
            if (message.Arguments.PropertyName == "Color")
            {
                RaisePropertyChanged(() => Color);
            }
        }
    }

    /// <summary>Marks in the browser a concept whose results are out of date (executables without results count as up to date).</summary>
    public class ContainsResultsConceptViewModelExtender : ConceptViewModelExtender
    {
        public ContainsResultsConceptViewModelExtender(ConceptViewModel owner, ILocalizationService localizationService)
            : base(owner, localizationService)
        {
        }

        public bool AreResultsUpToDate
        {
            get
            {
                var container = Concept as IContainsResults;
                // A concept without results counts as up to date, so it shows no marker.
                return container == null || container.AreResultsUpToDate;
            }
        }

        public override void HandleConceptPropertyChanged(PropertyChangedMessage message)
        {
            if (message.Arguments.PropertyName == "AreResultsUpToDate")
            {
                RaisePropertyChanged(() => AreResultsUpToDate);
            }
        }
    }

    /// <summary>Shows and sets in the browser whether a renderable concept is drawn in the active 3D view.</summary>
    public class RenderableConceptViewModelExtender : ConceptViewModelExtender
    {
        public RenderableConceptViewModelExtender(ConceptViewModel owner, ILocalizationService localizationService)
            : base(owner, localizationService)
        {
        }

        /// <summary>Gets a value telling whether there is an active view to show the concept in.</summary>
        public bool HasActiveView
        {
            // Looked up on every read, so it follows the browser's current view settings.
            get { return ViewSetting != null; }
        }

        public bool IsVisible
        {
            // False when there is no view, so nothing shows as drawn.
            get { return ViewSetting != null && ViewSetting.IsConceptVisible(Concept); }
            set
            {
                // Without a view the value is dropped and no notification is raised.
                if (ViewSetting != null)
                {
                    ViewSetting.SetVisibility(Concept, value);
                    // Raised here because this extender has no property-message handler; its
                    // values are refreshed only here and in HandleActiveConceptChanged.
                    RaisePropertyChanged(() => IsVisible);
                }
            }
        }

        private ViewSetting ViewSetting
        {
            // Null when the owner has no browser, which every member here treats as "no active
            // view".
            get { return Owner.BrowserViewModel == null ? null : Owner.BrowserViewModel.ViewSettings; }
        }

        public override void HandleActiveConceptChanged()
        {
            // A new view can change both values, so both are raised.
            RaisePropertyChanged(() => HasActiveView);
            RaisePropertyChanged(() => IsVisible);
        }
    }

    /// <summary>Shows and sets in the browser whether a part of a plot is drawn.</summary>
    public class PlottablePartConceptViewModelExtender : ConceptViewModelExtender
    {
        public PlottablePartConceptViewModelExtender(ConceptViewModel owner, ILocalizationService localizationService)
            : base(owner, localizationService)
        {
        }

        public bool IsVisible
        {
            get { return ((IPlottablePart)Concept).IsVisible; }
            // The setter raises nothing itself; the refresh comes back through the "IsVisible"
            // PropertyChangedMessage handled below.
            set { ((IPlottablePart)Concept).IsVisible = value; }
        }

        public override void HandleConceptPropertyChanged(PropertyChangedMessage message)
        {
            if (message.Arguments.PropertyName == "IsVisible")
            {
                RaisePropertyChanged(() => IsVisible);
            }
        }
    }
}
