/*
 * Lets a properties view model decide, by property name, whether each property is visible or
 * read-only, and names a data grid category.
 */
using System.ComponentModel;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties
{
    public interface IAnalysisPropertiesViewModel
    {
        bool IsVisibile(string propertyName);
        bool IsReadOnly(string propertyName);
    }

    public interface IDataGridCategory
    {
        string Category { get; }
    } // interface
} // namespace
