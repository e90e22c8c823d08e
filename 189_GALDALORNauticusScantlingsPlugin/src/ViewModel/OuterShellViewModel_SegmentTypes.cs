namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   /// <summary>
   /// Segment kind used in outer-shell editing; Auto leaves the choice to the editor.
   /// </summary>
   public enum OuterShellViewModel_SegmentTypes
   {
      Auto,
      Spline,
      Straight,
      Radius
   }
}
