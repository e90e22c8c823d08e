namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;

    /// <summary>
    ///     The ResultsView provider for generating ResultsViews for different concept types.
    /// </summary>
    public interface IResultsViewProvider
    {
        /// <param name="instanceType"> Instance of the concept type that need to be viewed in BRIX</param>
        /// <returns> ResultsView </returns>
        ResultsView GetResultsView(Type instanceType);
    }
}
