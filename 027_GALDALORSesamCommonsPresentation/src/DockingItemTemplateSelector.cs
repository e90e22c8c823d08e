/*
 * Builds a DataTemplate at run time for each docked item by pairing its view model type with a
 * view type found by naming convention. The type comes from the item, or from the Content of a
 * ContentControl wrapper. Its full name with "ViewModel" replaced by "View" is looked up in the
 * same assembly. A one-line XAML template joining the two is then parsed anew on every call. A
 * missing view type raises PresentationCoreException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class DockingItemTemplateSelector : DataTemplateSelector
    {
        #region


        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return null;
            }

            var viewModelType = (item is ContentControl contentControl ? contentControl.Content : item).GetType();

            var viewModelName = viewModelType.FullName;

            // Example: App.ViewModels.MainViewModel becomes App.Views.MainView, since the
            // namespace is rewritten too.
            var viewName = viewModelName.Replace("ViewModel", "View");

            var viewType = viewModelType.Assembly.GetType(viewName);

            if (viewType == null)
            {
                throw new PresentationCoreException($"Could not find view type.\nAssembly: { viewModelType.Assembly }\nViewModel type: { viewModelName }\nView type:{ viewName }", null);
            }

            return CreateDataTemplateFromView(viewModelType, viewType);
        }

        #endregion

        #region Private Methods

        private static DataTemplate CreateDataTemplateFromView(Type viewModelType, Type viewType)
        {
            // Doubled braces keep the literal {x:Type vm:...} markup extension through
            // string.Format.
            string xaml = string.Format("<DataTemplate DataType=\"{{x:Type vm:{0}}}\"><v:{1} /></DataTemplate>", viewModelType.Name, viewType.Name);

            var context = new ParserContext
            {
                XamlTypeMapper = new XamlTypeMapper(new string[0])
            };

            // The vm and v prefixes map to each type's CLR namespace and assembly; the xmlns
            // entries below let the parser resolve them.
            context.XamlTypeMapper.AddMappingProcessingInstruction("vm", viewModelType.Namespace, viewModelType.Assembly.FullName);
            context.XamlTypeMapper.AddMappingProcessingInstruction("v", viewType.Namespace, viewType.Assembly.FullName);
            context.XmlnsDictionary.Add(string.Empty, "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
            context.XmlnsDictionary.Add("x", "http://schemas.microsoft.com/winfx/2006/xaml");
            context.XmlnsDictionary.Add("vm", "vm");
            context.XmlnsDictionary.Add("v", "v");

            var dt = (DataTemplate) XamlReader.Parse(xaml, context);
            return dt;
        }
        #endregion
    }
}
