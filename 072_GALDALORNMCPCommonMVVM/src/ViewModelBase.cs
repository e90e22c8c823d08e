namespace GALDALOR.NMCP.Common.MVVM
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Documents;
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.Core.RTF;

    /// <summary>
    /// View model over one model; it is dirty when the model is.
    /// </summary>
    public class ViewModelBase<TModel> : NotifyPropertyChangedBase
        where TModel : NotifyPropertyChangedBase
    {
        private TModel _model;
        private bool _isDirty;

        public TModel Model
        {
            get { return _model; }
            set
            {
                _model = value;
                OnPropertyChanged("Model");
            }
        }

        public override bool IsDirty
        {
            get { return _isDirty || (Model != null && Model.IsDirty); }
            set
            {
                _isDirty = value;
                if (Model != null)
                {
                    Model.IsDirty = value;
                }
            }
        }

        /// <summary>
        /// The calculation context that an estimate or sub view model is opened with.
        /// </summary>
        public CalculationContext CalculationContext { get; set; }
    }

    /// <summary>
    /// View model of a calculation screen: its model is loaded from and saved to the storage of
    /// the calculation context, and the solver turns it into the output.
    /// </summary>
    public abstract class ViewModelBase<TModel, TOutput> : ViewModelBase<TModel>, IContextAware
        where TModel : NotifyPropertyChangedBase
        where TOutput : class
    {
        private TOutput _output;

        /// <summary>
        /// Font size of the section headlines in the input report.
        /// </summary>
        public const int HeaderTextSize = 24;

        public CalculationContext CalculationContext { get; set; }

        public SolverBase<TModel, TOutput> Solver { get; protected set; }

        public TOutput Output
        {
            get { return _output; }
            private set
            {
                _output = value;
                OnPropertyChanged("Output", false);
            }
        }

        /// <summary>
        /// True when the model has input errors; no output is calculated then.
        /// </summary>
        protected virtual bool HasErrorInModel
        {
            get { return Model != null && Model.HasError; }
        }

        /// <summary>
        /// The report documents (FlowDocument) of the screen, printed in this order. Typed object so that
        /// view models and reflection over them work where WPF is absent.
        /// </summary>
        public ObservableCollection<object> FlowDocuments { get; } = new ObservableCollection<object>();

        /// <summary>
        /// Writes the report documents into one RTF file in the temp folder, with the tool's header and
        /// footer, and opens it.
        /// </summary>
        [CommandDescription("Print")]
        public virtual void Print()
        {
            var export = new WordExport();
            if (CalculationContext != null)
            {
                CalculationContext.SetReportHeaderAndFooter(export, string.Empty);
            }
            var data = FlowDocuments.OfType<FlowDocument>().Select(WordExport.GetRTFData).Where(rtf => !string.IsNullOrEmpty(rtf)).ToList();
            export.Open(data, Path.Combine(FileVisitor.GetTempPath(), "Report_" + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + ".rtf"));
        }

        /// <summary>
        /// Gates the Print command of the screen (CommandButton binds "Can" + command name).
        /// </summary>
        public virtual bool CanPrint
        {
            get { return true; }
        }

        /// <summary>
        /// Adds a cell with the value of the property in the expression, read on target; a
        /// quantity is shown in the display unit registered for its type.
        /// </summary>
        protected void ReportPropertyValue(object target, Expression<Func<object>> expression, RTFTableRow row, double width)
        {
            var propertyInfo = ReflectionHelper.GetPropertyInfo(expression);
            object value = target == null || propertyInfo == null ? null : propertyInfo.GetValue(target, null);
            var quantity = value as Quantity;
            if (quantity != null && CalculationContext != null)
            {
                value = CalculationContext.GetDisplayUnitAmount(quantity);
            }

            string format = propertyInfo == null ? string.Empty : propertyInfo.GetStringFormat();
            row.AddCell(value == null ? string.Empty : string.IsNullOrEmpty(format) ? value.ToString() : string.Format(format, value), width);
        }

        /// <summary>
        /// Registers the display units and services of this calculation.
        /// </summary>
        protected virtual void ConfigureContext(CalculationContext context)
        {
        }

        public virtual void Load()
        {
            if (CalculationContext == null)
            {
                return;
            }

            ConfigureContext(CalculationContext);
            var storage = CalculationContext.Storage;
            if (storage != null && storage.IsLoadedFromStorage())
            {
                using (var stream = storage.LoadFromStorage())
                {
                    if (stream != null)
                    {
                        Model = ObjectXMLSerializer<TModel>.Load(stream);
                    }
                }
            }
        }

        public virtual void Save(string fileName)
        {
            using (var stream = ObjectXMLSerializer<TModel>.Save(Model))
            {
                CalculationContext.Storage.SaveToFile(stream, fileName);
            }
        }

        /// <summary>
        /// Runs the solver on the model, or clears the output while the model has errors.
        /// </summary>
        [CommandDescription("Calculate")]
        public void Calculate()
        {
            Output = HasErrorInModel || Solver == null ? null : Solver.Solve(Model);
        }
    }
}
