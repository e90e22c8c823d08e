/*
 * Contract for converting one element of contravariant type T, given both object models and a
 * logger.
 */
using GALDALOR.Sesam.Converters.Common.Services.Logging;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam
{
    public interface IElementConverter<in T>
    {
        void ConvertElement(T element, NastranObjectModel nastran, SesamObjectModel sesam, LoggerBase logger);
    }
}
