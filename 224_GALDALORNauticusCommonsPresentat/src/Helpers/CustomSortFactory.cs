/*
 * A property grid data factory that gives category rows their order from
 * CategorySortOrderAttribute declarations. When sorting, it reads those attributes from the
 * objects being edited and builds a name-to-priority map. It then writes each category's priority
 * into its SortOrder and passes the list to the base sort. If no model ends up with a nonzero
 * SortOrder, the list is returned unsorted.
 */
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Helpers
{
    public class CustomSortFactory : TypeDescriptorFactory
    {

        protected override IList<IDataModel> SortDataModels(IList<IDataModel> models, IDataFactoryRequest request, DataModelSortComparer sortComparer)
        {
            if (models.Any(c => c is CategoryModel))
            {
                // Returns null when no edited object's type declares the attribute, and in that
                // case no category's SortOrder is changed.
                var categories = GetCategorySortOrders(request.DataObjects);
                if (categories != null && categories.Count > 0)
                {
                    foreach (var catModel in models.OfType<CategoryModel>())
                    {
                        // Matching uses the category's display text exactly. For example,
                        // [CategorySortOrder("General", 1)] sets General to 1.
                        if (categories.ContainsKey(catModel.DisplayName))
                        {
                            catModel.SortOrder = categories[catModel.DisplayName];
                        }
                        else
                        {
                            // Unlisted categories get 999999, which is larger than any smaller
                            // priority listed in the map.
                            catModel.SortOrder = 999999;
                        }
                    }
                }
            }

            // If every SortOrder is 0, there is nothing to order by, so the models keep their
            // incoming order.
            if (models.Any(m => m.SortOrder != 0))
            {
                return base.SortDataModels(models, request, sortComparer);
            }

            return models;
        }

        private Dictionary<string, int> GetCategorySortOrders(IList<object> values)
        {
            if (values == null || values.Count == 0) return null;

            Dictionary<string, int> result = null;

            foreach (var item in values)
            {
                object[] attributes = null;
                var model = item as PropertyDescriptorPropertyModel;
                if (model != null)
                {
                    // For property-descriptor models, the attributes come from the type of the
                    // wrapped Target rather than the model's own type. Inherited attributes are
                    // included.
                    attributes = model.Target?.GetType().GetCustomAttributes(typeof(CategorySortOrderAttribute), true);
                }
                else
                {
                    attributes = item.GetType().GetCustomAttributes(typeof(CategorySortOrderAttribute), true);
                }

                if (attributes != null && attributes.Length != 0)
                {
                    
                    foreach (CategorySortOrderAttribute order in attributes)
                    {
                        if (order != null)
                        {
                            var key = order.CategoryName;

                            if (result == null)
                            {
                                result = new Dictionary<string, int>();
                            }
                            // When two attributes or objects name the same category, the first
                            // priority seen is kept.
                            if (!result.ContainsKey(key))
                            {
                                result.Add(key,order.Priority);
                            }
                        }
                    }
                }

            }
            return result;
        }


    }

}
