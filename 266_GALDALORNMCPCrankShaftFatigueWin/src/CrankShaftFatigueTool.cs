/*
 * Provides the crankshaft fatigue calculation tool, whose view model is a new
 * CrankShaftFatigueViewModel; a static constructor merges the tool's XAML resource dictionary into
 * the running application's resources before the type is first used.
 */
using System;
using System.Windows;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.CrankShaftFatigue.Win.Properties;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
	public class CrankShaftFatigueTool : MvvmCalculationToolBase
	{
      static CrankShaftFatigueTool()
      {
         EnsureApplicationResources();
      }

      protected override NotifyPropertyChangedBase CreateViewModel()
		{
			return new CrankShaftFatigueViewModel();
      }

      public static void EnsureApplicationResources()
      {
         // Without a running WPF application, nothing is merged.
         if (Application.Current != null)
         {
            Application.Current.Resources.MergedDictionaries.Add(Application.LoadComponent(
               new Uri("GALDALOR.NMCP.CrankShaftFatigue.Win;component/CrankShaftFatigueResources.xaml", UriKind.Relative)) as
               ResourceDictionary);
         }
      }
   }
}
