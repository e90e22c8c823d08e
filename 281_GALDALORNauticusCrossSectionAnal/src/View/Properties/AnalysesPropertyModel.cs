/*
 * Customises the Actipro property grid for analyses. The factory flattens a list of
 * IDataGridCategory objects into one list of property models, giving each model a category path
 * prefixed by its owner's category. Each model asks its target view model whether it is visible or
 * read-only. When a model's Value changes it re-raises IsVisible and IsReadOnly, so the grid can
 * query them again.
 */
using System.ComponentModel;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.View.Properties
{
    public class AnalysesTypeDescriptorFactory : TypeDescriptorFactory
    {
        protected override IPropertyModel CreatePropertyModel(object target, PropertyDescriptor propertyDescriptor, IDataFactoryRequest request)
        {
            return new AnalysesPropertyModel(target, propertyDescriptor);
        }

        protected override IList<IPropertyModel> GetPropertyModels(object dataObject, IDataFactoryRequest request)
        {
            var lst = dataObject as List<IDataGridCategory>;
            if (lst != null)
            {
                // Only a List<IDataGridCategory> is flattened; any other object gets the default
                // model list.
                return lst.SelectMany(a => GetPropertyDataAccessors(a, request)).ToList();
            }
            return base.GetPropertyModels(dataObject, request);
        }

        private List<IPropertyModel> GetPropertyDataAccessors(IDataGridCategory viewModel, IDataFactoryRequest request)
        {
            var lst = new List<IPropertyModel>();
            // Two levels are walked: the object's own properties, then the properties of each of
            // their values. Only AnalysesPropertyModel leaves are kept, and category "A" with
            // display name "B" gives the path "A\B".
            foreach (var category in base.GetPropertyModels(viewModel, request))
            {
                foreach (AnalysesPropertyModel pm in base.GetPropertyModels(category.Value, request).OfType<AnalysesPropertyModel>())
                {
                    pm.MyCat = viewModel.Category + "\\" + category.DisplayName;
                    lst.Add(pm);
                }
            }
            return lst;
        }
    }

    class AnalysesPropertyModel : PropertyDescriptorPropertyModel, IPropertyModel
    {
        private readonly IAnalysisPropertiesViewModel _vm;

        public AnalysesPropertyModel(object target, PropertyDescriptor propertyDescriptor)
            : base(target, propertyDescriptor)
        {
            // When the target does not implement IAnalysisPropertiesViewModel, _vm is null. The
            // property is then always visible, and read-only only if the base says so.
            _vm = Target as IAnalysisPropertiesViewModel;
        }

        public string MyCat { get; set; }

        /// <summary>
        /// Once MyCat is set, it replaces the descriptor's own category.
        /// </summary>
        public override string Category => MyCat ?? base.Category;

        protected override string CategoryCore => MyCat ?? base.CategoryCore;

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (_vm != null && e.PropertyName == "Value")
            {
                NotifyPropertyChanged("IsVisible");
                NotifyPropertyChanged("IsReadOnly");
            }
        }

        public override bool ShouldNotifyParentOnValueChange => base.ShouldNotifyParentOnValueChange;

        public bool IsVisible => _vm == null || _vm.IsVisibile(Name);

        public override bool IsValueReadOnly
        {
            // A value is read-only if either the base or the view model marks this property name
            // read-only.
            get => base.IsValueReadOnly || _vm != null && _vm.IsReadOnly(Name);
            set => base.IsValueReadOnly = value;
        }
    }
}
