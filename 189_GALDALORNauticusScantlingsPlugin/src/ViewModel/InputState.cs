namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   /// <summary>
   /// Two-point input sequence: first point, then second point.
   /// </summary>
   public enum InputState
   {
      /// <summary>
      /// Waiting input of first point.
      /// </summary>
      InputFirstPoint,

      /// <summary>
      /// Waiting input of second point.
      /// </summary>
      InputSecondPoint,
   }
}
