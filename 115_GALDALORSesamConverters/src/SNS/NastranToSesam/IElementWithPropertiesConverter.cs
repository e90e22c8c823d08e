/*
 * Contract that converts an element together with its property and adds the result, given both
 * object models and a logger.
 */
using GALDALOR.Sesam.Converters.Common.Services.Logging;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam
{
    public interface IElementWithPropertiesConverter<TElement, TProperty>
    {
        void ConvertAndAddElement(TElement element, TProperty property, NastranObjectModel nastran, SesamObjectModel sesam, LoggerBase logger);
    }
}
