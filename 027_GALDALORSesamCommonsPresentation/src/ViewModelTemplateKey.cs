/*
 * Data template key for the given data type object.
 */
using System.Windows;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ViewModelTemplateKey : TemplateKey
    {
        public ViewModelTemplateKey(object dataType) : base(TemplateKey.TemplateType.DataTemplate, dataType)
        {
        }
    }
}
