/*
 * Declares a settable validity state taken from EnumValidation.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IValidate
    {
        EnumValidation Validity { get; set; }
    }
}
