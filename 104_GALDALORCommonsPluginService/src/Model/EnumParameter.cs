/*
 * Holds a value of type T and pushes changes into data flow. The Value setter stores a differing
 * value, starts a data-flow update from this parameter and raises change notification, while
 * UpdateValueWithoutDataFlow only stores and notifies. Change detection compares hash codes
 * through Compare. StartDataFlowUpdateMultiSource sets several parameters within one undo
 * transaction, suspends data flow during the assignments and then runs one asynchronous update for
 * a category.
 */
using System.Runtime.CompilerServices;
using System.Text;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Utils;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.DataFlow;
using System;
using System.Collections.Generic;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    public class EnumParameter<T> : ParameterBase
    {
        private T _value;

        public EnumParameter()
        {
        }

        public EnumParameter(ParameterServiceRegistration registerInServices) 
            : base(registerInServices)
        {
        }

        public T Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Only a Compare result of 1 counts as a change, so assigning null (result -1) or
                // an equal value (result 0) does nothing.
                if (Compare(_value, value) == 1)
                {
                    SetValue(value);
                    StartDataFlowUpdateFromParameter();
                    RaisePropertyChanged("Value");
                }
            }
        }

        private void SetValue(T newValue)
        {
            if (newValue == null)
            {
                return;
            }
            // With a parent, the base SetValue(ref ...) stores the value; a detached parameter,
            // such as one made by the implicit conversion, assigns the field directly.
            if (this.GetParent() != null)
            {
                SetValue(ref _value, newValue, "Value");
                RaisePropertyChanged("Value");
            }
            else
            {
                _value = newValue;
                RaisePropertyChanged("Value");
            }
        }

        public void UpdateValueWithoutDataFlow(T val)
        {
            // Uses the same change test as Value, but neither SetValue nor
            // StartDataFlowUpdateFromParameter runs.
            if (Compare(_value, val) == 1)
            {
                _value = val;
                RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// Returns -1 for a null second value, 0 when both hash codes match and 1 otherwise.
        /// Example: for an int-based enum, going from Red = 0 to Green = 1 compares hash codes 0
        /// and 1 and gives 1.
        /// </summary>
        private static int Compare(T enumOne, object enumTwo)
        {
            if (enumTwo == null)
            {
                return -1;
            }
            if (enumOne.GetHashCode() == enumTwo.GetHashCode())
            {
                return 0;
            }
            return 1;
        }

        public static void StartDataFlowUpdateMultiSource(Dictionary<EnumParameter<T>, T> sources, string category, Action postAction)
        {
            IUndoRedoService undoRedo = ServiceContainer.Current.Resolve<IUndoRedoService>();
            string multiUpdateCommand;

            // The transaction description is the concatenated update commands of all pairs, or
            // empty when any parameter cannot supply one.
            if (TryGetMultiUpdateCommand(sources, out multiUpdateCommand))
            {
                undoRedo.BeginUndoTransaction(new UndoDescription(multiUpdateCommand));
            }
            else
            {
                undoRedo.BeginUndoTransaction(new UndoDescription(String.Empty));
            }

            // The same post action is registered once here with true and again after the updates
            // with false, bracketing the changes inside the transaction.
            if (postAction != null && undoRedo != null)
            {
                undoRedo.AddUndoRedoAction(new PostProcessingUndoRedoAction(true, postAction));
            }

            try
            {
                using (new SuspendDataFlowServiceScope())
                {
                    // Each assignment runs the Value setter, which also starts a data-flow update
                    // from that parameter. These calls happen inside the suspension scope, and a
                    // single UpdateAsync for the category follows once the scope is disposed.
                    // Parameters without a DataFlowEntry are skipped.
                    foreach (KeyValuePair<EnumParameter<T>, T> pair in sources)
                    {
                        //Set the new value only if DataFlow is attached to the parameter.
                        if (pair.Key.DataFlowEntry != null)
                        {
                            pair.Key.Value = pair.Value;
                            pair.Key.NotifyChanged();
                        }

                    }

                }
                DataFlowService.Service.UpdateAsync(category);

                if (postAction != null && undoRedo != null)
                {
                    undoRedo.AddUndoRedoAction(new PostProcessingUndoRedoAction(false, postAction));
                }

                undoRedo.EndUndoTransaction();
            }
            catch (Exception ex)
            {
                // A failure cancels the whole transaction and is only written to the console; it
                // is not rethrown to the caller.
                undoRedo.CancelUndoTransaction();
                Console.WriteLine("Failed to update parameter: " + ex.Message);
            }

        }

        private static bool TryGetMultiUpdateCommand(Dictionary<EnumParameter<T>, T> parametersAndValues, out string command)
        {
            // command stays empty unless every pair appends successfully; a null dictionary gives
            // false, and an empty one gives true with an empty command.
            command = "";
            if (parametersAndValues == null)
            {
                return false;
            }
            StringBuilder sb = new StringBuilder();
            foreach (var pair in parametersAndValues)
            {
                if (!pair.Key.AppendUpdateCommand(GetEnumValue(pair.Value), sb))
                {
                    return false;
                }

            }
            command = sb.ToString();
            return true;
        }

        public string GetEnumValue()
        { 
            return GetEnumValue(Value);
        }
        private static string GetEnumValue(T value)
        {
            // Example: T named Color with value Red gives "Color.Red"; a null value gives
            // "Color.".
            return typeof(T).Name + "." + value?.ToString();
        }

        public static implicit operator EnumParameter<T>(T t)
        {
            // The new parameter has no parent, so Value stores straight into the field; assigning
            // default(T) leaves the field at its default because Compare sees equal hash codes.
            return new EnumParameter<T>
            {
                Value = t
            };
        }
    }
}
