/*
 * Holds one legend step, made of an integer value and a brush, and reports edits both through
 * per-instance property notifications and through the static Changed event. Both setters ignore
 * unchanged values. ToString gives "value colour", the form the settings view model joins and
 * saves.
 */
using System;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel
{
   public class LegendStep : Observable
   {
      #region Events and Handlers

      /// <summary>
      /// Static, so one subscription hears every LegendStep instance, with the changed step passed
      /// as sender.
      /// </summary>
      public static event EventHandler Changed;

      #endregion Events and Handlers

      #region Fields

      private int _val;

      private SolidColorBrush _brush = Brushes.LightGray;

      #endregion Fields

      #region Constructors

      public LegendStep()
      {
      }

      #endregion Constructors

      #region Methods

      #region Public Methods

      /// <summary> 
      /// Returns the step value followed by the colour of the brush above it.
      /// </summary> 
      /// <returns> the step as text </returns>
      public override string ToString()
      {
         return $"{Value} {BrushAbove.Color}";
      }

      #endregion Public Methods

      #endregion Methods

      #region Properties

      public int Value
      {
         get
         {
            return _val;
         }
         set
         {
            if (_val == value)
            {
               return;
            }
            _val = value;
            RaisePropertyChanged();
            Changed?.Invoke(this, EventArgs.Empty);
         }
      }

      public SolidColorBrush BrushAbove
      {
         get
         {
            return _brush;
         }

         set
         {
            // Reference comparison, so a different brush object with the same colour still counts
            // as a change.
            if (_brush == value)
            {
               return;
            }
            _brush = value;
            RaisePropertyChanged();
            Changed?.Invoke(this, EventArgs.Empty);
         }
      }
      #endregion Properties
   }
}
