/*
 * Carries one IsFilled flag, set at construction and writable afterwards.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    public class FillStyleChanged
    {
        public FillStyleChanged(bool isFilled)
        {
            IsFilled = isFilled;
        }
        public bool IsFilled { get; set; }
    }
}
