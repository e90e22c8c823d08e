namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   public enum ViewModelMode
   {
      TrvStiffener,
      MainFrame
   }
}
