/*
 * Chooses between trimming nothing, the start, or the end.
 */
namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   public enum TrimOptions
   {
      NoTrim,
      TrimStart,
      TrimEnd
   }
}
