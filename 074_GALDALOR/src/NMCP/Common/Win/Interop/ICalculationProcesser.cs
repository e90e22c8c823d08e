/*
 * Internal contract to open a calculation and later close it.
 */
namespace GALDALOR.NMCP.Common.Win.Interop
{
    internal interface ICalculationProcesser
    {
        bool Open();
        /// <summary>
        /// Saves on close unless false is passed.
        /// </summary>
        void Close(bool save = true);
    }
}
