/*
 * Provides a shared base that creates the modal dialog service on first use, plus small view
 * models that each wrap a DataModel for a dialog or panel. The main view model creates the
 * estimate view models by reflection, so each must keep a public constructor that takes one
 * DataModel.
 */
using System;
using GALDALOR.BRIX.Explorer;
using GALDALOR.BRIX.Explorer.ModalDialogs;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;

namespace GALDALOR.NMCP.ControllablePitchMechanism.ViewModel
{
    public class ControllablePitchMechanismViewModelBase<TModel,TOutput>: ViewModelBase<TModel, TOutput>
        where  TModel : NotifyPropertyChangedBase
        where TOutput : class
    {
        private IModalDialogs _modalDialogs;

        /// <summary>
        /// Created once, on first access, for the window in the foreground at that moment. It is
        /// registered on CalculationContext only if the context already exists then; a context set
        /// later does not get this instance from here.
        /// </summary>
        public IModalDialogs ModalDialogs
        {
            get
            {
                if (_modalDialogs == null)
                {
                    IntPtr handle = ControllablePitchMechanismUtilities.GetForegroundWindow();
                    _modalDialogs = new WindowModalDialogs(handle);
                    
                    if (CalculationContext != null)
                    {
                        CalculationContext.RegisterService<IModalDialogs>(_modalDialogs);
                    }
                }
                return _modalDialogs;
            }
        }
    }

    public class ThumbnailPhotoViewModel : ControllablePitchMechanismViewModelBase<DataModel,SolverOutput>
    {
        public ThumbnailPhotoViewModel(DataModel model)
        {
            Model = model;
        }
    }

    public class PhotoStackViewModel : ControllablePitchMechanismViewModelBase<DataModel,SolverOutput>
    {
        public PhotoStackViewModel(DataModel model)
        {
            Model = model;
        }
    }
    
    /// <summary>
    /// Estimate is called before the dialog opens; CalculateTho is also exposed as the dialog's
    /// Calculate command, so the estimate can be rerun on the same cloned model.
    /// </summary>
    public class EstimateThoViewModel : ViewModelBase<DataModel>, IEstimateViewModel
    {
        public EstimateThoViewModel(DataModel  model)
        {
            Model = model;
        }

        public void Estimate()
        {
            CalculateTho();
        }

        [Common.MVVM.CommandDescriptionAttribute("Calculate")]
        public void CalculateTho()
        {
            // Any estimator exception is caught here, so Estimate never throws into
            // ShowEstimationDialog and the dialog still opens.
            try
            {
                var thoEstCalculator = new Model.Solver.EstimateTho(Model);
                thoEstCalculator.CommitThoEstimated();
            }
            catch
            {

            }
        }

    }

    /// <summary>
    /// Wraps the model it is given directly, so choices made in it reach that model without an
    /// apply step.
    /// </summary>
    public class SelectContentNeedToPrintViewModel : ControllablePitchMechanismViewModelBase<DataModel,SolverOutput>
    {
        public SelectContentNeedToPrintViewModel(DataModel model)
        {
            Model = model;
        }
    }
}
