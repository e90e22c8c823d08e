/*
 * List of associative functions that can be filled from the unit of work's finder and filtered
 * down to the functions triggered by an offered set of concepts.
 */
namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for AssociativeFunctions.
	/// </summary>
	public class AssociativeFunctions : BusinessObjectList<AssociativeFunction>
	{
		public AssociativeFunctions(BusinessObject reference)
			: base(reference)
		{
		}

		public AssociativeFunctions()
		{
		}

		public AssociativeFunctions(IUnitOfWork unitOfWork)
		{
			IAssociativeFunctionFinder finder = (IAssociativeFunctionFinder)unitOfWork.Finder("IAssociativeFunctionFinder");
			foreach (AssociativeFunction function in finder.Find())
			{
				Add(function);
			}
		}

		/// <summary>
		/// A function is triggered when every one of its arguments is in testArguments, so a
		/// function with no arguments always is. The result list shares this list's reference.
		/// </summary>
		public AssociativeFunctions TriggeredAssociativeFunctions(RecordingConcepts testArguments)
		{
			AssociativeFunctions triggered = new AssociativeFunctions(reference);

			foreach (AssociativeFunction function in Values)
			{
				bool isTriggered = true;
				foreach (RecordingConcept argument in function.Arguments.Data.Values)
				{
					if (!testArguments.ContainsValue(argument))
						isTriggered = false;
				}
				if (isTriggered)
					triggered.Add(function);
			}
			return triggered;
		}

		/// <summary>
		/// With a single concept, only functions whose arguments are all that concept, or that have
		/// no arguments, come back.
		/// </summary>
		public AssociativeFunctions TriggeredAssociativeFunctions(RecordingConcept testArgument)
		{
			RecordingConcepts testArguments = new RecordingConcepts(reference);
			testArguments.Add(testArgument);
			return TriggeredAssociativeFunctions(testArguments);
		}

		public override BusinessObjectList<AssociativeFunction> FindAll(IUnitOfWork unitOfWork)
		{
			IAssociativeFunctionFinder finder = (IAssociativeFunctionFinder)unitOfWork.Finder("IAssociativeFunctionFinder");
			return new BusinessObjectList<AssociativeFunction>(finder.Find());
		}
	}
}
