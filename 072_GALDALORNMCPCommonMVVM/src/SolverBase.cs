namespace GALDALOR.NMCP.Common.MVVM
{
    using System;

    /// <summary>
    /// Turns a data model into a calculation output.
    /// </summary>
    public abstract class SolverBase<TModel, TOutput>
    {
        public abstract TOutput Solve(TModel dataModel);

        /// <summary>
        /// Evaluates one formula; a missing (null) input anywhere in it makes the result null
        /// instead of an exception.
        /// </summary>
        protected static double? Calc(Func<double> formula)
        {
            try
            {
                return formula();
            }
            catch (NullReferenceException)
            {
                return null;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}
