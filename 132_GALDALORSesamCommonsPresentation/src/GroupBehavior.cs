/*
 * Fills a ribbon group with one control per item of the GroupViewModel set as its DataContext, and
 * keeps the two in step. On a DataContext change it unhooks the old model's Items collection,
 * hooks the new one and creates each control through the model's CreateControl with the shared
 * RibbonBehavior. Add and Remove notifications then add or remove controls. Reset, Replace and
 * Move are ignored. The controls dictionary links each model to the control it produced, so
 * removal finds that exact instance.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Windows;
using System.Windows.Interactivity;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public class GroupBehavior : Behavior<Group>
    {
        private readonly RibbonBehavior root;

        /// <summary>
        /// Keyed by model. Adding the same model twice overwrites its entry, so only the later
        /// control can be found for removal.
        /// </summary>
        private readonly Dictionary<ControlViewModel, object> controls = new Dictionary<ControlViewModel, object>();

        public GroupBehavior(RibbonBehavior root)
        {
            this.root = root;
        }

        public bool Matches(GroupViewModel viewModel)
        {
            return AssociatedObject.DataContext == viewModel;
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.DataContextChanged += OnDataContextChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.DataContextChanged -= OnDataContextChanged;
        }

        private void AddControls(IEnumerable<ControlViewModel> controlViewModels)
        {
            foreach (var viewModel in controlViewModels)
            {
                var control = viewModel.CreateControl(root);
                // The model-to-control entry is stored before the control goes into the group, so
                // RemoveControls can find it later.
                controls[viewModel] = control;
                AssociatedObject.Items.Add(control);
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; every other action leaves the group's controls as
            // they are.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddControls(e.NewItems.Cast<ControlViewModel>());
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveControls(e.OldItems.Cast<ControlViewModel>());
                    break;
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue as GroupViewModel;
            if (oldValue != null)
            {
                oldValue.Items.CollectionChanged -= OnCollectionChanged;
            }

            var newValue = e.NewValue as GroupViewModel;
            if (newValue == null)
            {
                return;
            }

            newValue.Items.CollectionChanged += OnCollectionChanged;
            AddControls(newValue.Items);
        }

        private void RemoveControls(IEnumerable<ControlViewModel> controlViewModels)
        {
            foreach (var viewModel in controlViewModels)
            {
                // OnRemoving runs even when this group holds no control for the model.
                viewModel.OnRemoving(root);

                // The control is looked up by the model that created it.
                object control;
                if (controls.TryGetValue(viewModel, out control))
                {
                    controls.Remove(viewModel);
                    AssociatedObject.Items.Remove(control);
                }
            }
        }
    }
}
