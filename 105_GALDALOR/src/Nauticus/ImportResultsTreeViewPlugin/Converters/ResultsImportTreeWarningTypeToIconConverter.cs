/*
 * Maps a tree node category to a 16x16 icon for the results import tree, as a one-way WPF value
 * converter. Each category selects a pack URI into the Icons folder of the
 * GALDALOR.Nauticus.Commons.PresentationCore assembly, and a BitmapImage is built from it. Values
 * that are not a TreeNodeCategory, null included, give DependencyProperty.UnsetValue, so the
 * binding uses its fallback.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Converters
{
    public class ResultsImportTreeWarningTypeToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is TreeNodeCategory))
            {
                return DependencyProperty.UnsetValue;
            }

            var category = (TreeNodeCategory) value;
            Uri iconUri;
            switch (category)
            {
                // NotSet and Undefined fall through to the same About icon that Information uses,
                // so these three categories look alike in the tree.
                case TreeNodeCategory.NotSet:
                case TreeNodeCategory.Undefined:
                    iconUri = new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/About16.png", UriKind.RelativeOrAbsolute);
                    break;
                // The two import categories get distinct icons: OcxImport the scantlings one,
                // ResourceImport the surface object one.
                case TreeNodeCategory.OcxImport:
                    {
                        iconUri = new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/NH_Scantlings16.png", UriKind.RelativeOrAbsolute);
                        break;
                    }
                case TreeNodeCategory.ResourceImport:
                    {
                        iconUri = new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/NH_SurfaceObject16.png", UriKind.RelativeOrAbsolute);
                        break;
                    }
                case TreeNodeCategory.Information:
                    iconUri =  new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/About16.png", UriKind.RelativeOrAbsolute);
                    break;
                // Warning and Error each have their own icon, so severity can be told apart.
                case TreeNodeCategory.Warning:
                    iconUri = new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/Warning16.png", UriKind.RelativeOrAbsolute);
                    break;
                case TreeNodeCategory.Error:
                    iconUri = new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/Error16.png", UriKind.RelativeOrAbsolute);
                    break;
                // Plate, Stiffener and Cutout each point to a separate icon file named in their
                // URI.
                case TreeNodeCategory.Plate:
                    {
                        iconUri = new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/NH_Plate16.png", UriKind.RelativeOrAbsolute);
                        break;
                    }
                case TreeNodeCategory.Stiffener:
                    {
                        iconUri = new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/NH_SecScaLongMini16.png", UriKind.RelativeOrAbsolute);
                        break;
                    }
                case TreeNodeCategory.Cutout:
                {
                    iconUri = new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/NH_SecScaCutOutMini16.png", UriKind.RelativeOrAbsolute);
                    break;
                }
                // Geometry, Limit and Compartment use the surface, surface limit and compartment
                // contents icons.
                case TreeNodeCategory.Geometry:
                    {
                        iconUri = new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/NH_Surface16.png", UriKind.RelativeOrAbsolute);
                        break;
                    }
                case TreeNodeCategory.Limit:
                    {
                        iconUri = new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/NH_SurfaceLimit16.png", UriKind.RelativeOrAbsolute);
                        break;
                    }
                case TreeNodeCategory.Compartment:
                    {
                        iconUri = new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/CompartmentContents16.png", UriKind.RelativeOrAbsolute);
                        break;
                    }
                // Any other value, including an integer cast to TreeNodeCategory that names no
                // member, gets the Abort icon instead of throwing.
                default:
                    iconUri = new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/16x16/Abort16.png", UriKind.RelativeOrAbsolute);
                    break;
            }
            // Every string carries the pack scheme, so each URI is absolute despite
            // UriKind.RelativeOrAbsolute; the image is not cached, so every conversion builds a
            // new BitmapImage.
            return new BitmapImage(iconUri);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting an icon back to a category is not supported.
            throw new NotSupportedException();
        }
    }
}
