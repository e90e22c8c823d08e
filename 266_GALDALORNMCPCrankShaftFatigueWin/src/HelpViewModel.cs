/*
 * Holds six boolean flags for a help view to bind to, together with the project Model and
 * CalculationContext passed to the constructor. Each flag raises a change notification only when
 * its value actually changes, so bound controls update without redundant events. ModalDialogs is
 * created on demand from the current foreground window and registered with the context, as in the
 * detailed results view model.
 */
using System;
using System.Windows;
using GALDALOR.BRIX.Explorer;
using GALDALOR.BRIX.Explorer.ModalDialogs;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.CrankShaftFatigue.Model;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;
using System.Runtime.InteropServices;

namespace GALDALOR.NMCP.CrankShaftFatigue.Win
{
   public class HelpViewModel : ViewModelBase<Project, Project>
   {
      private IModalDialogs _modalDialogs;
      /// <summary>
      /// Every backing field starts false, so each flag reads false until a binding or caller sets
      /// it.
      /// </summary>
      private bool _showCrankpinSelectionImage = false;
      private bool _showJournalOilBoreInclinationImage = false;
      private bool _showAngleLongtitudinalImage = false;
      private bool _showAngleTransverseImage = false;
      private bool _showOilHoleTransitionZoneImage = false;
      private bool _showOilHoleAngleForMbonImage = false;
      [DllImport("user32.dll", SetLastError = false)]
      public static extern IntPtr GetForegroundWindow();

      /// <summary>
      /// The first read wraps the current foreground window handle and registers the dialogs with
      /// CalculationContext, so the context must already be set; later reads return the cached
      /// instance.
      /// </summary>
      public IModalDialogs ModalDialogs
      {
         get
         {
            if (_modalDialogs == null)
            {
               IntPtr hWnd = GetForegroundWindow();
               _modalDialogs = new WindowModalDialogs(hWnd);
               CalculationContext.RegisterService<IModalDialogs>(_modalDialogs);
            }

            return _modalDialogs;
         }
      }

      /// <summary>
      /// No dialogs are created here; that waits for the first read of ModalDialogs.
      /// </summary>
      public HelpViewModel(Project project, CalculationContext context)
      {
         Model = project;
         CalculationContext = context;
      }

      /// <summary>
      /// The string passed to OnPropertyChanged must match the property name exactly or bindings
      /// will not update; the same holds for every flag below.
      /// </summary>
      public bool ShowCrankpinSelectionImage
      {
         get
         {
            return _showCrankpinSelectionImage;
         }
         set
         {
            // Skipping equal values keeps change notifications from firing when nothing changed.
            if (_showCrankpinSelectionImage != value)
            {
               _showCrankpinSelectionImage = value;
               OnPropertyChanged("ShowCrankpinSelectionImage");
            }
         }
      }      

      public bool ShowJournalOilBoreInclinationImage
      {
         get
         {
            return _showJournalOilBoreInclinationImage;
         }
         set
         {
            if (_showJournalOilBoreInclinationImage != value)
            {
               _showJournalOilBoreInclinationImage = value;
               OnPropertyChanged("ShowJournalOilBoreInclinationImage");
            }
         }
      }

      public bool ShowAngleLongtitudinalImage
      {
         get
         {
            return _showAngleLongtitudinalImage;
         }
         set
         {
            if (_showAngleLongtitudinalImage != value)
            {
               _showAngleLongtitudinalImage = value;
               OnPropertyChanged("ShowAngleLongtitudinalImage");
            }
         }
      }

      public bool ShowAngleTransverseImage
      {
         get
         {
            return _showAngleTransverseImage;
         }
         set
         {
            if (_showAngleTransverseImage != value)
            {
               _showAngleTransverseImage = value;
               OnPropertyChanged("ShowAngleTransverseImage");
            }
         }
      }

      public bool ShowOilHoleTransitionZoneImage
      {
         get
         {
            return _showOilHoleTransitionZoneImage;
         }
         set
         {
            if (_showOilHoleTransitionZoneImage != value)
            {
               _showOilHoleTransitionZoneImage = value;
               OnPropertyChanged("ShowOilHoleTransitionZoneImage");
            }
         }
      }

      public bool ShowOilHoleAngleForMbonImage
      {
         get
         {
            return _showOilHoleAngleForMbonImage;
         }
         set
         {
            if (_showOilHoleAngleForMbonImage != value)
            {
               _showOilHoleAngleForMbonImage = value;
               OnPropertyChanged("ShowOilHoleAngleForMbonImage");
            }
         }
      }      
   }
}
