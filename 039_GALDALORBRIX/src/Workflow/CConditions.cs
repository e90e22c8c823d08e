using System;
using System.Data.SqlTypes;
using System.Configuration.Assemblies;
using System.Runtime.CompilerServices;
using System.Reflection.Emit;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow {
	/// <summary>
	/// The base class for data item based conditions.
	/// </summary>
	public abstract class DataItemValueCondition : ICondition, IConfigure {
		public const string DataItemNameKey = "DataItemNameKey";

		public DataItemValueCondition() {}

		/// <summary>
		/// Abstract method used to evaluate a condition.
		/// </summary>
		protected abstract bool EvaluateValue(string dataItemName, ContextPropertyCollection context, DSWorkflow.CActivity activity, out string failMessage);

		/// <summary>
		/// Base implementation of the ICondition interface standard method.  Use
		/// compile-time constants as keys whenever possible!
		/// </summary>
		public virtual bool
			Evaluate(ContextPropertyCollection context, DSWorkflow.CActivity activity, out string failMessage) {
			// A missing or empty configuration key throws instead of failing the condition, since
			// that is a setup error rather than a data result.
			string dataItemName = BxContext.GetStringValueFromContext(DataItemNameKey, context, String.Empty);
			if (dataItemName == String.Empty)
				throw new InvalidOperationException("The context item named 'DataItemNameKey' must be defined.");

			// A named data item has to be present in the context; if it is present but empty,
			// EvaluateValue decides.
			if (!context.ContainsKey(dataItemName))
				throw new InvalidOperationException("The data item named '" + dataItemName + "' must be defined.");

			return EvaluateValue(dataItemName, context, activity, out failMessage);
		}
		/// <summary>
		/// Sets up the array of context properties needed to configure the tool.  This
		/// object must implement the IConfigure interface for this call to be functional.
		/// </summary>
		/// <param name="toolContext">A reference to the context properties collection that this tool will update.</param>
		/// <returns>True if the configuration was successful.</returns>
		public virtual bool
		Configure(ref ContextPropertyCollection toolContext) {
			ContextPropertyCollection context;
			if (toolContext == null)
				context = new ContextPropertyCollection();
			else
				context = toolContext.Clone();

			if (!context.ContainsKey(DataItemNameKey))
				context.Add(new ContextProperty(DataItemNameKey, PropertyType.String));

			if (ContextPropertyCollection.ShowConfigureForm(ref context)) {
				toolContext = context;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Verify the current configuration, returns true if all values are OK,
		/// less than all values in context will be overwritten with fixed values.
		/// A return value of false means that the configuration couldn't be verfied
		///	and therefore won't function correctly.
		/// </summary>
		/// <param name="toolContext">Reference to the context that should be verfied and fixed.</param>
		/// <returns>True if the context was OK, false could not verify the context.</returns>
		public virtual bool
		VerifyConfiguration(ref ContextPropertyCollection toolContext) {
			return false;
		}
	}

	/// <summary>
	///  DataItemValueNotNullCondition that checks that the value of the data item
	///		is not null.
	/// </summary>
	public class DataItemValueNotNullCondition : DataItemValueCondition {
		public DataItemValueNotNullCondition() {}

		/// <summary>
		/// Checks that the value is not null.
		/// </summary>
		/// <param name="dataItemName">The name of the dataitem to check</param>
		/// <param name="context">The passed in context item.</param>
		/// <param name="activity">The activity that hold the condition.</param>
		/// <param name="failMessage">The output fail message.</param>
		/// <returns>True if the DataItem passes the check, false otherwise.</returns>
		protected override bool EvaluateValue(
			string dataItemName,
			ContextPropertyCollection context,
			DSWorkflow.CActivity activity,
			out string failMessage) {
			bool valueOk = false;

			ContextProperty dataItemProperty = context[dataItemName];
			object dataItemValue = dataItemProperty.Value;

			failMessage = "";

			// "Not null" depends on the type: an empty string, false, 0, Guid.Empty, or a DateTime
			// no later than SqlDateTime.MinValue all fail. Other types stay false and so fail.
			if (dataItemValue == null)
				valueOk = false;
			else if (dataItemValue.GetType() == typeof(string))
				valueOk = dataItemValue != null && (string) dataItemValue != String.Empty;
			else if (dataItemValue.GetType() == typeof(bool))
				valueOk = (bool) dataItemValue;
			else if (dataItemValue.GetType() == typeof(int))
				valueOk = ((int) dataItemValue) != 0;
			else if (dataItemValue.GetType() == typeof(double))
				valueOk = ((double) dataItemValue) != 0;
			else if (dataItemValue.GetType() == typeof(DateTime))
				valueOk = ((DateTime) dataItemValue) > (DateTime) SqlDateTime.MinValue;
			else if (dataItemValue.GetType() == typeof(Guid))
				valueOk = dataItemValue != null && (Guid) dataItemValue != Guid.Empty;

			if (!valueOk)
				failMessage = "Data item '" + dataItemName + "' evaluates to null, it must be non-null.";

			return valueOk;
		}

		/// <summary>
		/// Set an activity so that it has a default 'not null' pre-condition.
		/// </summary>
		public static void
		SetPreCondition(
			DSWorkflow.CActivity activity,
			string dataItemName) {
			activity.mPreConditionCLRType = typeof(DataItemValueNotNullCondition).AssemblyQualifiedName;
			// The config is stored as "key=value", and Evaluate then reads DataItemNameKey back
			// from it.
			activity.mPreConditionConfig = DataItemNameKey + "=" + dataItemName;
		}

		/// <summary>
		/// Set an activity so that it has a default 'not null' post-condition.
		/// </summary>
		public static void
		SetPostCondition(
			DSWorkflow.CActivity activity,
			string dataItemName) {
			activity.mPostConditionCLRType = typeof(DataItemValueNotNullCondition).AssemblyQualifiedName;
			activity.mPostConditionConfig = DataItemNameKey + "=" + dataItemName;
		}
	}
}
