/*
 * Plain data holder pairing a Number string with a Code string.
 */
namespace GALDALOR.Commons.Plugin.Container.Helpers
{
    public class FileCompare
    {
        public string Number { get; set; }

        public string Code { get; set; }
    }
}
