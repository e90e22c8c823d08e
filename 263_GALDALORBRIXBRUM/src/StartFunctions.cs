/*
 * List of start functions, either filled at construction from the unit of work's
 * IStartFunctionFinder or fetched as a new list through FindAll.
 */
namespace GALDALOR.BRIX.BRUM {
	public class StartFunctions : BusinessObjectList<StartFunction> {

		public StartFunctions(BusinessObject reference) : base(reference) {
		}

		public StartFunctions() {
		}

		/// <summary>
		/// Casts every found object to StartFunction, so a finder that returns any other type
		/// throws InvalidCastException during construction.
		/// </summary>
		public StartFunctions(IUnitOfWork unitOfWork) {
			IStartFunctionFinder imFinder = (IStartFunctionFinder)unitOfWork.Finder("IStartFunctionFinder");
			foreach(IBusinessObject bo in imFinder.Find()) {
				StartFunction im = (StartFunction)bo;
				this.Add(im);
			}
		}

		public override BusinessObjectList<StartFunction> FindAll(IUnitOfWork unitOfWork) {
			IStartFunctionFinder imFinder = (IStartFunctionFinder)unitOfWork.Finder("IStartFunctionFinder");
			return new BusinessObjectList<StartFunction>(imFinder.Find());
		}
	}
}
