/*
 * A test task that reads a number from the context under the key held in Input, adds 2 and stores
 * the sum in the root context under the key result. It also sets TestString to a fixed text.
 */
using System;
using Weldetec.TaskExecution;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.HULS_Tasks
{
	public class TestOutTask : Task
	{
		string _input = string.Empty;
		[GALDALOR.ShipRules.Common.TaskPropertyAttribute(GALDALOR.ShipRules.Common.EnumTaskPropertyType.InputFromContext, GALDALOR.ShipRules.Common.EnumUiType.String, "Input")]
		public string Input
		{
			get 
			{
				return _input;
			}
			set
			{
				_input = value;
			}
		}
		string _testString = string.Empty;
		[GALDALOR.ShipRules.Common.TaskPropertyAttribute(GALDALOR.ShipRules.Common.EnumTaskPropertyType.InputAndOutputContext, GALDALOR.ShipRules.Common.EnumUiType.String, "TestString")]
		public string TestString
		{
			get 
			{
				return _testString;
			}
			set 
			{
				_testString = value;
			}
		}
		string _result = string.Empty;
		[GALDALOR.ShipRules.Common.TaskPropertyAttribute(GALDALOR.ShipRules.Common.EnumTaskPropertyType.OutputToContext, GALDALOR.ShipRules.Common.EnumUiType.String, "Result")]
		public string Result
		{
			get 
			{
				return _result;
			}
			set 
			{
				_result = value;
			}
		}
		protected override void ExecuteTask(IExecutionContext context)
		{
			double dResult;
			base.ExecuteTask(context);

			// A value that is not a boxed double, such as a boxed int, gives null here. In that
			// case i stays 0 and the task stores 2.
			double? x = context[_input] as double?;
			TestString = "hei";

			double i = 0.0;
			
			if (x != null)
			{
				i = (double)x;
			}
			else
			{
				Console.WriteLine("Input == null");
			}
			// For an input of 3.5 the sum is 5.5. The value goes straight to the root context
			// rather than through the Result property.
			_add(i, out dResult);

			context.RootContext["result"] = dResult;
		}

		void _add(double input, out double result)
		{
			result = input + 2;
		}
	}
}
