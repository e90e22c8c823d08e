/*
 * Contract for converting elements that carry a Pid, contravariant in the element type. CanConvert
 * reports whether a given element can be handled against the Nastran model, and ConvertElement
 * does the work using both models and a logger.
 */
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.SNS.NastranModel;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam
{
    public interface IPropertyConverter<in TElement>
        where TElement : IElementWithPropertyCard
    {
        void ConvertElement(TElement element, NastranObjectModel nastran, SesamObjectModel sesam, LoggerBase logger);

        bool CanConvert(TElement element, NastranObjectModel nastran);
    }
}
