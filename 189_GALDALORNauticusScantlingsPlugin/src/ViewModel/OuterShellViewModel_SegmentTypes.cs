namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   /// <summary>
   /// Segment kind used in outer-shell editing; Automatic leaves the choice to the editor.
   /// </summary>
   public enum OuterShellViewModel_SegmentTypes
   {
      Automatic,
      Spline,
      Straight,
      Radius
   }
}
