using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Media;
using GALDALOR.Commons.Graphics;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// The ViewModel class.
    /// </summary>
    public class ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="property">The property.</param>
        protected void RaisePropertyChanged(string property)
        {
            // Copied to a local so a handler removed between the null check and the call cannot
            // cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Gets the selectedmodels.
        /// </summary>
        /// <value>The selectedmodels.</value>
        private ObservableCollection<GALDALOR.Commons.Graphics.Model> SelectedModels { get; set; }

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>The model.</value>
        public GALDALOR.Commons.Graphics.Model Model { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            // Model is not checked in the constructor, so a null model makes these getters throw.
            get { return Model.Name; }
        }

        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        /// <value>The name of the type.</value>
        public string TypeName
        {
            get { return Model.GetType().Name; }
        }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public ImageSource Icon
        {
            get { return null; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
        public bool IsVisible
        {
            get { return Model.IsVisible; }
            set { Model.IsVisible = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            // Selection lives only in the shared collection, so all view models of the same model
            // agree.
            get { return SelectedModels.Contains(Model); }
            set
            {
                // The setter raises no change itself; the CollectionChanged handler does. The
                // Contains checks keep the model from being added twice.
                if (value)
                {
                    if (!SelectedModels.Contains(Model))
                        SelectedModels.Add(Model);
                }
                else
                {
                    if (SelectedModels.Contains(Model))
                        SelectedModels.Remove(Model);
                }
            }
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <value>The children.</value>
        public IEnumerable<ViewModel> Children
        {
            get
            {
                // Each enumeration creates new view models. Each one subscribes to the shared
                // collection, which keeps it reachable as long as the collection lives.
                if (Model is CompositeModel)
                {
                    CompositeModel composite = (CompositeModel)Model;
                    foreach (var child in composite.Children)
                        yield return new ViewModel(child, SelectedModels);
                }

                // Leaf models yield an empty sequence.
                yield break;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="selectedModels">The selected models.</param>
        public ViewModel(GALDALOR.Commons.Graphics.Model model, ObservableCollection<GALDALOR.Commons.Graphics.Model> selectedModels)
        {
            this.Model = model;
            this.SelectedModels = selectedModels;
            this.SelectedModels.CollectionChanged += SelectedModels_CollectionChanged;
        }

        /// <summary>
        /// Handles the CollectionChanged event of the SelectedModels control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void SelectedModels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool flag = false;
            // Raised only when this model was added or removed, or on Reset, which carries no item
            // lists.
            if (e.NewItems != null && e.NewItems.Contains(Model))
                flag = true;
            if (e.OldItems != null && e.OldItems.Contains(Model))
                flag = true;
            if (e.Action == NotifyCollectionChangedAction.Reset)
                flag = true;

            if (flag)
                RaisePropertyChanged("IsSelected");
        }
    }
}
