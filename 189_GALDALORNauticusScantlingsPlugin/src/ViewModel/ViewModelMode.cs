namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   public enum ViewModelMode
   {
      TrvStiffener,
      MainFrame,
      // the transverse stiffener dialog adding stiffeners as soon as both points are picked
      Add
   }
}
