/*
 * Small enumerations for cut-out kind, click target and path side, each starting with Undefined,
 * plus a delegate receiving a cursor mode.
 */
namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   public enum CutOutType
   {
      Undefined,
      Simplified,
      General
   }

   public enum ClickType
   {
      Undefined,
      Point,
      Node,
      Stiffener,
      Panel
   }

   public enum GeneralPathStiffenerPanelSides
   {
      Undefined,
      Aft,
      Fwd,
      BackSide,
      FrontSide
   }

   public delegate void CursorChangedDelegate(Views.CursorMode mode);
}
