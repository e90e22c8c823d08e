/*
 * Cursor modes for the views, including separate first and second picks for transverse stiffeners
 * and an error state.
 */
namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
   public enum CursorMode
   {
      Default,
      AddNode,
      AddLongStiff,
      AddGirderStringer,
      TrvStiffenerPick1,
      TrvStiffenerPick2,
      AddPlate,
      SelObject,
      Error,
   }
}
