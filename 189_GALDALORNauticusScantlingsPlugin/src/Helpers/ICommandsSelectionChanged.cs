using GALDALOR.Commons.Plugin.Messages;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
   /// <summary>
   /// Implemented by view models whose commands depend on the current selection.
   /// </summary>
   internal interface ICommandsSelectionChanged
   {
      /// <summary> 
      /// Update the command(and subsequently the button).
      /// </summary> 
      /// <param name="selMessage"> selected message </param>
      void CommandsSelectionChanged(SelectionChanged selMessage);
   }
}
