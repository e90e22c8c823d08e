/*
 * Hosts the WinForms hatch cover arrangement tool inside this WPF control and ties it to a
 * compartment editing controller built from the view model's compartment model. Loading builds the
 * model, puts the tool in the host and enters it only when the controller's BeforeEnter agrees;
 * otherwise the tool is shown disabled. Unloading leaves the tool, disposes the hosted child and
 * clears the reference, so a later load starts from a new tool.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;
using GALDALOR.Nauticus.Hull.Model;
using Control = System.Windows.Forms.Control;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.UserControls
{
   /// <summary>
   /// Interaction logic for HatchCoversControl.xaml
   /// </summary>
   public partial class HatchCoversControl : UserControl, IUserControl
   {
      /// <summary>
      /// Supplies the compartment model, the analysis path and the count of FE analyses used during
      /// loading.
      /// </summary>
      private readonly HatchCoversViewModel _viewModel = new HatchCoversViewModel();
      /// <summary>
      /// Set during loading and cleared on unload; null means no tool is hosted.
      /// </summary>
      private HatchCoverArrangementTool _feHatchCoverTool;
      private CrossSectionComponent _csc;
      public HatchCoversControl()
      {
         this.InitializeComponent();
      }

      private void UserControl_Loaded(object sender, RoutedEventArgs e)
      {
         this.LoadFEAHatchCoverCtrl();
      }

      private void LoadFEAHatchCoverCtrl()
      {
         Mouse.OverrideCursor = Cursors.Wait;

         // When no model can be built, nothing is hosted and only the wait cursor is reset.
         _csc = _viewModel.BuildNEOCompModel();

         if (_csc != null)
         {
            var shipClone = _csc.Ship;
            var editCompartmentController = new EditCompartmentController();
            editCompartmentController.CrossSectionComponent = _csc;
            editCompartmentController.SelectedShip = shipClone;
            editCompartmentController.SkipLoadCSComponent = true;
            editCompartmentController.NEOAnalaysisPath = _viewModel.AnalysisPath;

            _feHatchCoverTool = new HatchCoverArrangementTool();
            // The tool is placed in the host and enabled before the controller is asked whether
            // entering is allowed.
            winFormHost.Child = _feHatchCoverTool;
            _feHatchCoverTool.Enabled = true;
            // If BeforeEnter refuses, the tool stays visible but disabled, gets no controller and
            // is never entered.
            if (!editCompartmentController.BeforeEnter())
            {
               _feHatchCoverTool.Enabled = false;

            }
            else
            {

               // Every nested tool needs the controller before EnterTool runs, and AfterEnter
               // follows only once the tool has entered.
               this.SetControllerOnTools(_feHatchCoverTool, editCompartmentController);
               _feHatchCoverTool.EnterTool();
               editCompartmentController.AfterEnter();
            }

            // Sets the number of legacy FE analyses that are in the model:
            _feHatchCoverTool.NumberOfFeAnalyses = _viewModel.NumberOfFeAnalyses;
         }

         Mouse.OverrideCursor = null;
      }

      /// <summary>
      /// Sets the controller for all tools in the control.
      /// </summary>
      /// <param name="control"></param>
      /// <param name="ctrl"></param>
      private void SetControllerOnTools(Control control, IController ctrl)
      {
         // Walks the WinForms control tree depth first, the root included, giving the controller
         // to each CtrlToolBase it meets.
         if (control is CtrlToolBase)
         {
            ((CtrlToolBase)control).Controller = ctrl;
         }

         foreach (Control c in control.Controls)
         {
            this.SetControllerOnTools(c, ctrl);
         }
      }

      /// <summary>
      /// BeforeLeave/AfterLeave run only for an enabled tool whose BeforeLeave agrees, while
      /// Controller.Leave runs whenever the tool has a controller.
      /// </summary>
      private void UserControl_Unloaded(object sender, RoutedEventArgs e)
      {
         try
         {
            // The null check makes a second unload do nothing, because the reference is cleared at
            // the end.
            if (_feHatchCoverTool != null)
            {
               if (_feHatchCoverTool.Enabled && _feHatchCoverTool.BeforeLeave())
               {
                  _feHatchCoverTool.AfterLeave();
               }
               _feHatchCoverTool.Controller?.Leave();
               // The hosted child is disposed before the host's reference to it is cleared.
               winFormHost.Child.Dispose();
               _feHatchCoverTool = null;
               winFormHost.Child = null;
            }
         }
         catch (Exception ex)
         {
            // Failures while leaving are shown to the user instead of being thrown out of the
            // unload event.
            MessageBox.Show(ex.Message,"Leave Boundary Conditions tool");
         }
      }

      /// <summary>
      /// Gets the tag that is set in PluginViewInfo.xml and passed
      /// to this user control on construction time.
      /// </summary>
      object IUserControl.Tag
      {
         // Returns the framework element's own Tag through the interface.
         get { return Tag; }
      }
   }
}
