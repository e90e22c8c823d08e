/*
 * Builds one view model for an application plus a child view model for each component application,
 * exposed as an observable collection; setting UserSpecifiedDefault on the composite pushes the
 * same value down to every component.
 */
using GALDALOR.ApplicationVersionManager.Core;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GALDALOR.ApplicationVersionManager.Tool.ViewModels
{
    public class CompositeAppVersionViewModel : AppVersionViewModel
    {
        /// <summary>
        /// Readonly and filled in the constructor, so bindings to Components always see the same
        /// collection instance.
        /// </summary>
        private readonly ObservableCollection<AppVersionViewModel> _components = new ObservableCollection<AppVersionViewModel>();

        public CompositeAppVersionViewModel(Application application, IEnumerable<Application> components)
            : base(application, null)
        {
            foreach (var app in components)
            {
                // Each component view model receives this composite as its second constructor
                // argument, whereas the composite itself passes null.
                _components.Add(new AppVersionViewModel(app, this));
            }
        }

        public ObservableCollection<AppVersionViewModel> Components
        {
            get { return _components; }
        }

        public override bool UserSpecifiedDefault
        {
            get => base.UserSpecifiedDefault;
            set
            {
                // The composite's own value is stored first, then copied to each component;
                // components added to the collection later keep their own value until the next
                // set.
                base.UserSpecifiedDefault = value;
                foreach (var component in this.Components)
                {
                    component.UserSpecifiedDefault = value;
                }
            }
        }
    }
}
