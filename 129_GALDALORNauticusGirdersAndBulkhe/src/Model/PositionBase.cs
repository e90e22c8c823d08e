/*
 * Holds one named axis position whose value is a LengthParameter expression; PositionBase is the
 * base class for such positions. Text written to Value gets a unit before it becomes the
 * expression, and AxisValue reads the result in millimetres. Each instance registers with the
 * workspace data flow under "Geometry". When its parameter changes, PerformAction raises Value and
 * AxisValue again, except while the Value setter is updating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Service.Utils;
using GALDALOR.Commons.Plugin.Storage.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model
{
	/// <summary>
	/// This child entity is rooted by the master 
	/// </summary>
	[Serializable]
    public class PositionBase : DynamicObject, IAxisElement, System.ComponentModel.INotifyPropertyChanged
    {


        #region Fields

        /// <summary>
        /// Holds the last text accepted by the Value setter. The Value getter reads the parameter's
        /// expression instead.
        /// </summary>
        private string _value;
        private LengthParameter _lengthParameter;
        /// <summary>
        /// True only while the setter writes the expression. It stops PerformAction from re-raising
        /// change events during that write.
        /// </summary>
        private bool _isUpdating;


        #endregion

        #region Constructors

        public PositionBase(string dynamicName)
            : base(dynamicName)
        {
            // The parameter is created during construction, so Value, AxisValue and Parameter can
            // be read immediately.
            this.InitializeLengthParameter();
        }

        #endregion

        [XmlIgnore]
        public override object DynamicValue
        {
            get
            {
                return this._lengthParameter;
            }

            set
            {
                // The current parameter is unregistered from the "Geometry" flow first, even when
                // the new value is not a LengthParameter.
                DataFlowService.Service?.UnRegister(_lengthParameter, "Geometry");
                var _LengthParameter = value as LengthParameter;
                if (_LengthParameter != null)
                {
                    // A fresh parameter is created and only the incoming expression is copied, so
                    // the passed object itself is not kept.
                    this._lengthParameter = CreateParameter<LengthParameter>();
                    this._lengthParameter.Expression = _LengthParameter.Expression;
                    this.AddReference(this._lengthParameter);
                }
            }
        }

        #region Group: Properties

        [Required(ErrorMessage = "Value is required.", AllowEmptyStrings = false)]
        [ExpressionRequired]
        //Just for display and keep the UI
        public virtual string Value
        {
            get
            {
                return this._lengthParameter.Expression;
            }

            set
            {
                // Text equal to the last accepted text, or null, changes nothing.
                if (value == this._value)
                    return;

                if (value == null)
                {
                    return;
                }
                try
                {
                    this._isUpdating = true;
                    // The suffix check ignores case, and any text ending in "m" (including "mm",
                    // "km" and "knm") is kept as written. Otherwise an invariant-culture number
                    // gets "m" appended, for example "12.5" becomes "12.5m". Unparsable text such
                    // as "abc" becomes "0m".
                    if (value.ToLower().EndsWith("m") || value.ToLower().EndsWith("mm") || value.ToLower().EndsWith("km") || value.ToLower().EndsWith("knm"))
                    {
                        this._lengthParameter.Expression = value;
                    }
                    else
                    {
                        double x = 0;
                        if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out x))
                        {
                            value = (value + "m");
                            this._lengthParameter.Expression = value;
                        }
                        else
                        {
                            value = ("0m");
                            this._lengthParameter.Expression = value;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from the expression is recorded as a validation error on Value
                    // rather than thrown.
                    ErrorsContainer.SetErrors(ExpressionUtilities.GetName(() => Value), new List<ValidationResult> { new ValidationResult(ex.Message) });
                }
                finally
                {
                    this._isUpdating = false;
                }
                // Validation runs after the write. The normalized text, such as "12.5m", is then
                // stored in _value, and both Value and AxisValue notify.
                this.Validate();
                this.SetValue(ref this._value, value, () => Value);
                this.RaisePropertyChanged("Value");
                this.RaisePropertyChanged("AxisValue");
            }
        }


        [Required(ErrorMessage = "Name is required.", AllowEmptyStrings = false)]
        [JavascriptNameValidation(ErrorMessage = "Y Position name is not valid.")]
        public override string DynamicName
        {
            get
            {
                return base.DynamicName;
            }

            set
            {
                // ScriptableName is kept identical to DynamicName, and Label, which mirrors the
                // name, is notified.
                base.DynamicName = value;
                base.ScriptableName = value;
                this.RaisePropertyChanged("Label");
            }
        }

        public LengthParameter Parameter
        {
            get
            {
                return _lengthParameter;
            }
        }


        public string Label
        {
            get
            {
                return DynamicName;
            }
        }

        public double AxisValue
        {
            get
            {
                // Read in millimetres from the parameter. GirdersAndBulkheads compares it against
                // box coordinates scaled by 1000.
                return this._lengthParameter.ValueInMillimeter;
            }
        }

        public virtual AxisType AxisType
        {
            get
            {
                // Subclasses override this to report another axis.
                return AxisType.Vertical;
            }
        }
        #endregion

        protected void InitializeLengthParameter()
        {
            this._lengthParameter = CreateParameter<LengthParameter>();

            //register to change
            IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            // Data-flow registration happens only when a current workspace exists, and each call
            // registers under a new Guid key.
            if (workspaceService?.CurrentWorkspace != null)
            {
                var dataFow = workspaceService.CurrentWorkspace.GetDataFlowService();
                dataFow.Register("Geometry", Guid.NewGuid().ToString(), this);
            }
            this.AddReference(this._lengthParameter);
            this.Validate();
        }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            if (_isUpdating)
                return;

            // Reacts only when its own parameter is among the changed sources.
            if (sourceArray.Contains(this._lengthParameter))
            {
                this.RaisePropertyChanged("Value");
                this.RaisePropertyChanged("AxisValue");
            }
        }

    }
}
