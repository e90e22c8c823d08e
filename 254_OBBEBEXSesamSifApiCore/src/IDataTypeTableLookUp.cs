namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// This interface contains readonly attributes, and supports column selection in HYDROD, SESTRA, SESAM.FEM
    /// connections and readers. This functionality is in High Performance mode, so the interface is Readonly.
    /// </summary>
    public interface IDataTypeTableLookUp
    {
        /// <summary>
        /// Classic: The number of columns read.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// The first index.
        /// </summary>
        int FirstIndex { get; }

        /// <summary>
        /// The second index.
        /// </summary>
        int SecndIndex { get; }

        /// <summary>
        /// The third index, which sits alongside FirstIndex and SecndIndex.
        /// </summary>
        int ThirdIndex { get; }

        /// <summary>
        /// <see cref="SifIndexType"/>
        /// </summary>
        SifIndexType IndexType { get; }

        /// <summary>
        /// <see cref="SifIndexRepeatCode"/>
        /// </summary>
        SifIndexRepeatCode IndexRepeatCode { get; }
    }
}
