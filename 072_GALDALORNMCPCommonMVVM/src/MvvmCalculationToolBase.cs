/*
 * Hosts a WPF view inside a Windows Forms calculation tool and wires it to a view model supplied
 * by a subclass. After the control's Load event, LoadView runs later from the message queue. It
 * builds the view model, hands it a shared CalculationContext and loads it, then finds the
 * matching view type by name and places it in an ElementHost. IsDirty and Save both forward to the
 * view model, so they depend on LoadView having produced one.
 */
namespace GALDALOR.NMCP.Common.MVVM
{
    using System;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;
    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.Core.Interface;
    using GALDALOR.NMCP.Common.Win;

    /// <summary>
    /// Base class of Mvvm CalculationTools
    /// </summary>
    public abstract class MvvmCalculationToolBase : NMCPCalculationToolBase, WorkflowManager.BL.Interface.ICalculationToolTag, IStorageService
    {
        private ElementHost _elementHost;
        private CalculationContext _calculationContext;
        private ValidationScope _validationScope;
        private NotifyPropertyChangedBase _viewModel;

        protected MvvmCalculationToolBase()
        {
            this.Load += (sender, e) =>
                {
                    if (this.DesignMode)
                    {
                        return;
                    }

                    // BeginInvoke queues LoadView on the control's message loop instead of running
                    // it inside the Load handler, and design-time hosts get no view at all.
                    this.BeginInvoke(new Action(this.LoadView));
                };
        }

        /// <summary>
        /// Get or set whether current model has changes
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return this._viewModel.IsDirty;
            }

            set
            {
                this._viewModel.IsDirty = value;
            }
        }

        /// <summary>
        /// Saves the current state of the calculation to the specified file name.
        /// </summary>
        /// <param name="fileName">
        /// Name of the file.
        /// </param>
        public override void Save(string fileName)
        {
            // A view model that is not IContextAware makes Save do nothing.
            var ctx = this._viewModel as IContextAware;
            if (ctx != null)
            {
                ctx.Save(fileName);
            }
        }

        /// <summary>
        /// Loads the view.
        /// </summary>
        protected virtual void LoadView()
        {
            this._viewModel = this.CreateViewModel();
            if (this._viewModel != null)
            {
                // The context, host and validation scope are created once and kept, so a repeated
                // LoadView reuses them with the new view model.
                if (this._calculationContext == null)
                {
                    this._calculationContext = new CalculationContext(this);
                }

                var ctx = this._viewModel as IContextAware;
                if (ctx != null)
                {
                    ctx.CalculationContext = this._calculationContext;
                    ctx.Load();
                }

                if (this._elementHost == null)
                {
                    this._elementHost = new ElementHost { Dock = DockStyle.Fill };
                    this.Controls.Add(this._elementHost);
                }

                // Cleared after Load so that values read in while loading are not reported as
                // unsaved changes.
                this._viewModel.IsDirty = false;

                var viewModelType = this._viewModel.GetType();
                // Every occurrence of ViewModel in the assembly-qualified name is replaced,
                // including in the namespace and assembly name. For example,
                // Tools.ViewModel.PumpViewModel, Tools becomes Tools.View.PumpView, Tools, and the
                // report name becomes Pump.
                var viewTypeName = viewModelType.AssemblyQualifiedName.Replace("ViewModel", "View");

                this._calculationContext.ReportName = viewModelType.Name.Replace("ViewModel", string.Empty);

                try
                {
                    var viewType = Type.GetType(viewTypeName);
                    // Type.GetType returns null for an unknown name, and a type that is not a
                    // FrameworkElement also yields null; in both cases the host keeps its earlier
                    // child. Activator needs a public parameterless constructor on the view.
                    var e = viewType != null ? Activator.CreateInstance(viewType) as FrameworkElement : null;
                    if (e != null)
                    {
                        if (this._validationScope == null)
                        {
                            this._validationScope = new ValidationScope();
                        }

                        e.DataContext = this._viewModel;
                        e.SetValue(FieldBase.CalculationContextProperty, this._calculationContext);
                        e.SetValue(FieldBase.ValidationScopeProperty, this._validationScope);

                        this._elementHost.Child = e;
                    }
                }
                catch (TypeLoadException)
                {
                }
            }
        }

        /// <summary>
        /// Returning null skips all of LoadView, leaving no context and no hosted view.
        /// </summary>
        protected abstract NotifyPropertyChangedBase CreateViewModel();

        /// <summary>
        /// Sets the header and footer.
        /// </summary>
        /// <param name="word">
        /// The word.
        /// </param>
        /// <param name="toolName">
        /// Name of the tool.
        /// </param>
        public void SetReportHeaderAndFooter(WordExport word, string toolName)
        {
            // changed the header to be the same for all the frameworks
            this.SetDefaultHeaderAndFooter(word, string.Empty);
        }
    }
}
