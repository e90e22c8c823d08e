// Stand-in for ActiproSoftware's WPF Grids data factory (not served by a registry): the base of a factory that lists a
// property grid's entries (properties grouped into categories by their category path) and the request a grid makes of it;
// only the members callers use.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Grids
{
    /// <summary>The grid's default choice of a value template: the entry's own template, else that of the grid's first
    /// PropertyEditors entry whose PropertyType the entry's property is of, else the grid's default (none).</summary>
    public class PropertyGridValueTemplateSelector : DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            var type = (item as PropertyData.PropertyDescriptorPropertyModel)?.PropertyDescriptor?.PropertyType;
            return ((item as PropertyData.PropertyModel)?.ValueTemplate ?? (type == null ? null : (container as PropertyGrid)?.PropertyEditors
                .FirstOrDefault(e => e.PropertyType != null && e.PropertyType.IsAssignableFrom(type))?.ValueTemplate)) as System.Windows.DataTemplate;
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Grids.PropertyData
{
    /// <summary>A request a grid makes of its factory: the objects shown, the entry whose children are asked for (none at the
    /// root) and the grid asking.</summary>
    public class DataFactoryRequest : IDataFactoryRequest
    {
        public IList<object> DataObjects { get; set; }

        public IDataModel Parent { get; set; }

        public object Source { get; set; }
    }

    public static class DataFactoryRequestExtensions
    {
        extension(IDataFactoryRequest request)
        {
            /// <summary>The entry whose children are asked for; null at the root.</summary>
            public IDataModel Parent => (request as DataFactoryRequest)?.Parent;

            /// <summary>The grid asking.</summary>
            public object Source => (request as DataFactoryRequest)?.Source;
        }
    }

    /// <summary>Lists the entries of the requested objects: their property models, grouped into categories by category path
    /// (levels split by a backslash), each level sorted.</summary>
    public abstract class DataFactoryBase
    {
        public virtual IList<IDataModel> GetDataModels(IDataFactoryRequest request)
        {
            var root = new Category();
            foreach (var dataObject in request.DataObjects)
            {
                foreach (var property in GetPropertyModels(dataObject, request).OfType<PropertyModel>())
                {
                    var level = root;
                    foreach (var name in (property.Category ?? string.Empty).Split(new[] { '\\' }, System.StringSplitOptions.RemoveEmptyEntries))
                    {
                        var child = level.Children.OfType<Category>().FirstOrDefault(c => c.Name == name);
                        if (child == null)
                            level.Children.Add(child = new Category { Name = name, DisplayName = name });
                        level = child;
                    }
                    level.Children.Add(property);
                }
            }
            return Sort(root, request);
        }

        private IList<IDataModel> Sort(Category category, IDataFactoryRequest request)
        {
            foreach (var child in category.Children.OfType<Category>())
                child.Children = Sort(child, request);
            return SortDataModels(category.Children, request, new DataModelSortComparer());
        }

        protected virtual IList<IPropertyModel> GetPropertyModels(object dataObject, IDataFactoryRequest request)
        {
            return new List<IPropertyModel>();
        }

        protected virtual IList<IDataModel> SortDataModels(IList<IDataModel> models, IDataFactoryRequest request, DataModelSortComparer sortComparer)
        {
            return models.OrderBy(m => m, sortComparer).ToList();
        }

        private sealed class Category : CategoryModel, ICategoryModel
        {
            public IList<IDataModel> Children { get; set; } = new List<IDataModel>();
        }
    }
}
