namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
   /// <summary> 
   /// Interface for an observableobject that can be put in a grid
   /// </summary> 
   public interface IObservableGrid
   {
      /// <summary> 
      /// Raises the property change so that lazy loading images and pictures update
      /// </summary> 
      void RaisePropertyChange();
   }
}
