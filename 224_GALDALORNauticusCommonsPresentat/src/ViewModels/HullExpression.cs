/*
 * View model for a length input that takes a text expression, evaluates it through the scripting
 * service and exposes the result in millimetres, reporting errors to WPF bindings through
 * IDataErrorInfo. Setting ExpressionUI drives everything. In the X direction the text is first
 * resolved against the workspace frame table. A mm unit is then appended and the script result is
 * converted according to its runtime type. Expression, ValueInMillimeter, Error and the shown text
 * are updated before change notifications and ValueChanged fire. ReEvaluateInput runs the same
 * setter again on the current text, and ExtraValidateMethod lets callers add a check after
 * evaluation.
 */
using QuantityTypes;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using Observable = GALDALOR.Commons.ModelCore.Observable;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters;

namespace GALDALOR.Nauticus.Commons.PresentationCore.ViewModels
{
    public class HullExpression : Observable, IDataErrorInfo
    {
        protected string _expressionUI;
        private EnumCoordinate _direction;
        private bool _isReevaluation;

        public event EventHandler ValueChanged;

        /// <summary>
        /// The cast truncates toward zero, so 1234.7 shows as "1234 mm"; the result is null when
        /// there is no valid value.
        /// </summary>
        public string ToolTipMillimeter => HasValue ? ((int)ValueInMillimeter).ToString() + " mm" : null;



        public EnumCoordinate Direction
        {
            get => _direction;
            set
            {
                if (_direction == value)
                {
                    return;
                }

                _direction = value;
                RaisePropertyChanged();

                if (ShowUnit)
                {
                    return;
                }

                // This only runs when ShowUnit is false: the separate label then shows [mm] for
                // every direction except X, which gets none.
                if (_direction == EnumCoordinate.X)
                {
                    UnitText = string.Empty;
                }
                else
                {
                    UnitText = "[mm]";
                }

                // UnitText is an auto-property with no notification of its own, so the change is
                // raised here.
                RaisePropertyChanged(() => UnitText);
            }
        }

        public string UnitText { get; set; }
        public bool ThrowExceptions { get; set; }

        public string Expression { get; private set; }
        public object RefObject { get; private set; }

        public virtual string ExpressionUI
        {
            get => _expressionUI;
            set
            {
                // _isReevaluation lets ReEvaluateInput send identical text through again;
                // otherwise text that has not changed is ignored.
                if (_expressionUI == value && !_isReevaluation)
                {
                    return;
                }

                _expressionUI = value;
                // Results are reset first, so a failed evaluation leaves NaN and no reference
                // object instead of the previous value.
                ValueInMillimeter = double.NaN;
                RefObject = null;

                try
                {
                    if (Direction == EnumCoordinate.X)
                    {
                        var ft = GetFrameTable();
                        // Text is rewritten only when a frame table exists and accepts it;
                        // otherwise the raw text goes straight on to the scripting service.
                        if (ft != null && ft.TryEvaluateXPosString(value, out var insExp, out _, out _))
                        {
                            value = FrameToFrameExpression(insExp);
                            // With units shown, the display keeps the unit-completed frame text;
                            // without units it keeps the frame table's returned expression.
                            if (ShowUnit)
                            {
                                _expressionUI = value;
                            }
                            else
                            {
                                _expressionUI = insExp;
                            }
                        }
                    }
                    else if (Direction != EnumCoordinate.Z && value.Contains("#"))
                    {
                        throw new Exception("Frame expression with '#' is only accepted in X direction.");
                    }

                    // Every later branch sees this unit-adjusted text as value, so any Expression
                    // taken from value holds this text and not the raw input.
                    value = LengthExpressionConverter.AppendUnit(value, "mm");
                    // If there is no service container or no scripting service, obj is null and
                    // the final else branch sets NaN without an error.
                    object obj = ServiceContainer.Current?.Resolve<IScriptingService>()?.Execute(value);
                    RefObject = obj;
                    // Number and Length results are normalized. For example 1500 gives Expression
                    // "1500 mm", and the display shows "1500 mm" or "1500" depending on ShowUnit.
                    if (obj is int eval)
                    {
                        ValueInMillimeter = eval;
                        Expression = ValueInMillimeter.ToString(CultureInfo.InvariantCulture) + " mm";
                        _expressionUI = ShowUnit ? Expression : ValueInMillimeter.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (obj is double eval2)
                    {
                        ValueInMillimeter = eval2;
                        Expression = ValueInMillimeter.ToString(CultureInfo.InvariantCulture) + " mm";
                        _expressionUI = ShowUnit ? Expression : ValueInMillimeter.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (obj is Length eval3)
                    {
                        ValueInMillimeter = eval3.ConvertTo(Length.Millimetre);
                        Expression = ValueInMillimeter.ToString(CultureInfo.InvariantCulture) + " mm";
                        _expressionUI = ShowUnit ? Expression : ValueInMillimeter.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (obj is LengthParameter eval4)
                    {
                        // Reference-like results keep the unit-adjusted input as Expression
                        // instead of a number. LengthParameter values are rounded to one decimal,
                        // so 1234.56 becomes 1234.6.
                        Expression = value;
                        ValueInMillimeter = Math.Round(eval4.ValueInMillimeter, 1);
                    }
                    else if (obj is DynamicObject eval5)
                    {
                        Expression = value;
                        ValueInMillimeter = eval5.GetValue().ConvertTo(Length.Millimetre);
                    }
                    else if (obj is string s1)
                    {
                        Expression = value;
                        // An empty string result is a valid evaluation with no value, not an
                        // error.
                        if (string.IsNullOrWhiteSpace(s1))
                        {
                            ValueInMillimeter = double.NaN;
                        }
                        else
                        {
                            ValueInMillimeter = Length.Parse(s1).ConvertTo(Length.Millimetre);
                        }
                    }
                    else if (obj is IGridLine igl1)
                    {
                        Expression = value;
                        ValueInMillimeter = igl1.GetValue(0).ConvertTo(Length.Millimetre);
                        // The display keeps the unit-adjusted text, so a grid-line reference stays
                        // visible instead of being replaced by a number.
                        _expressionUI = value;
                    }
                    else
                    {
                        Expression = value;
                        ValueInMillimeter = double.NaN;
                    }

                    // Error is cleared only after a successful evaluation, and ExtraValidateMethod
                    // may then set it again. The == false test skips the check when no delegate is
                    // set.
                    Error = string.Empty;

                    var msg = string.Empty;
                    if (ExtraValidateMethod?.Invoke(out msg) == false)
                    {
                        Error = msg;

                        if (ThrowExceptions)
                        {
                            throw new Exception(Error);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Expression is cleared, while ValueInMillimeter keeps the NaN set at the
                    // start.
                    Expression = string.Empty;

                    // An InvalidOperationException that mentions "from expression", on input
                    // containing a dot, is reported with a missing-variable message built from the
                    // input text.
                    if (ex is InvalidOperationException &&
                        ex.Message.Contains("from expression") &&
                        value.Contains("."))
                    {
                        Error = ScriptingService.GetVariableNotExistErrorMessage(value);
                    }
                    else
                    {
                        Error = ex.Message;
                    }

                    if (ThrowExceptions)
                    {
                        // throw; keeps the original stack trace, and the finally block below still
                        // raises its notifications while the exception propagates.
                        throw;
                    }
                }
                finally
                {
                    // Notifications and ValueChanged fire on every pass, whether evaluation
                    // succeeded, failed or rethrew.
                    RaisePropertyChanged();
                    RaisePropertyChanged(() => Expression);
                    RaisePropertyChanged(() => ValueInMillimeter);
                    RaisePropertyChanged(() => ToolTipMillimeter);
                    OnValueChanged(new EventArgs());
                }
            }
        }

        public void ReEvaluateInput()
        {
            if (ExpressionUI == null)
            {
                return;
            }

            try
            {
                _isReevaluation = true;
                // Assigning the property to itself runs the full setter through the
                // _isReevaluation bypass. Exceptions, including those raised under
                // ThrowExceptions, are swallowed here, and the flag is reset in every case.
                ExpressionUI = ExpressionUI;
            }
            catch
            {
                // ignored
            }
            finally
            {
                _isReevaluation = false;
            }
        }

        /// <summary>
        /// Returns false with a message to mark an evaluated value as invalid.
        /// </summary>
        public delegate bool ValidateExtra(out string message);

        public ValidateExtra ExtraValidateMethod { get; set; }

        /// <summary>
        /// A value counts only when evaluation left no error and produced a number.
        /// </summary>
        public bool HasValue => !HasError && !double.IsNaN(ValueInMillimeter);

        private static IFrameTable GetFrameTable()
        {
            // Takes the first IFrameTable among the current workspace's children. The result is
            // null when there is no workspace, when the workspace is not a PluginWorkspace, or
            // when no frame table is found.
            return ((ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace)?.Children)?.OfType<IFrameTable>()?.FirstOrDefault();
        }

        /// <summary>
        /// Appends " mm" to a frame expression with an offset ending in a digit: "#12+300" becomes
        /// "#12+300 mm", while "#12" and "#12+300mm" stay unchanged. A sign at index 1, as in
        /// "#-5", does not count as an offset, and text that does not start with '#' is returned as
        /// is.
        /// </summary>
        public static string FrameToFrameExpression(string position)
        {
            if (string.IsNullOrEmpty(position) || !position.StartsWith("#"))
            {
                return position;
            }

            if (position.LastIndexOf('-') > 1 || position.LastIndexOf('+') > 1)
            {
                var lastChar = position[position.Length - 1];
                if (int.TryParse(lastChar.ToString(), out _))
                {
                    position += " mm";
                }
            }

            return position;
        }

        public string Error
        {
            get => _error;
            set
            {
                // Notifies only when the text really changes, and refreshes HasError along with
                // it.
                if (_error != value)
                {
                    _error = value;
                    RaisePropertyChanged();
                    RaisePropertyChanged(() => HasError);
                }
            }
        }

        public double ValueInMillimeter { get; private set; } = double.NaN;

        private string _error = string.Empty;

        public bool AcceptFramesWithoutUnit { get; set; } = true;

        public bool ShowUnit { get; set; } = true;

        protected virtual void OnValueChanged(EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        public bool HasError => !string.IsNullOrEmpty(Error);

        /// <summary>
        /// IDataErrorInfo indexer: every column reports the same single Error text.
        /// </summary>
        public string this[string columnName] => string.IsNullOrEmpty(Error) ? string.Empty : Error;
    }
}
