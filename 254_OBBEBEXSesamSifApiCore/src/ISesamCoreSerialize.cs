namespace OBBEBEX.Sesam.SifApi.Core {
    /// <summary>
    /// Nfield gives the number of fields, and the data moves to and from a flat double array.
    /// </summary>
    public interface ISesamCoreSerialize : ISesamCoreName {
        int Nfield { get; }                //No. of fields in the data set
        double[] GetLfData();
        void SetLfData(double[] data);             //The actual data
        void SetData(double[] data);               //The actual data
    }
}
