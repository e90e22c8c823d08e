/*
 * Holds a sectional-force result card for beam elements. Storage, array filling and the meaning of
 * the constructor arguments all come from RvElementResults, and this class only supplies the name
 * "RVFORCES". GetLfData first writes the five key fields and then lets the base FillDataArray fill
 * the rest of the same array.
 */
using System;
using System.Diagnostics;
using OBBEBEX.Sesam.SifApi.DataTypes;

/// <summary>
/// Sectional forces results for beam elements.
/// 
/// SIF-card description:
/// RVFORCES
/// 
/// IRES    IIELNO    IRPALT    IRFORC    ...
/// </summary>
[Serializable]
[DebuggerDisplay("Nfield = {Nfield}   Ires = {Ires}   Iielno = {Iielno}   Irpalt = {Irpalt}   Irforc = {Irforc}   Icompl = {Icompl}   Nsp = {Nsp}   Lenrec = {Lenrec}")]
public sealed class Rvforces : RvElementResults
{
    public Rvforces()
        : base("RVFORCES")
    {
    }

    public Rvforces(int nsp, int lenrec)
        : base(nsp, lenrec, "RVFORCES")
    {
    }

    public Rvforces(Rdpoints rdpoints, Rdforces rdforces, bool complx = false)
        : base(rdpoints, rdforces, "RVFORCES", complx)
    {
    }

    public Rvforces(double[] dataArray)
        : base(dataArray, "RVFORCES")
    {
    }

    public Rvforces(bool complex, double[] dataArray, Rdpoints rdpoints, Rdielcor rdielcor, Rdforces rdforces)
        : base(complex, dataArray, rdpoints, rdielcor, rdforces, "RVFORCES")
    {
    }

    public Rvforces(int icompl, int nsp, int lenrec)
        : base(icompl, nsp, lenrec, "RVFORCES")
    {
    }

    /// <summary>
    /// Reference to the result definition card.
    /// </summary>
    [OutputRef(typeof(Rdforces))]
    public int Irforc
    {
        // Irforc only reads Idresult, and OutputRef marks it as a reference to an Rdforces card.
        get { return Idresult; }
    }

    public double[] GetDataArrayWithKeysFilledIn()
    {
        // The array is sized by Nfield, so Nfield must already count the whole record before
        // FillDataArray writes into it.
        double[] dataArray = new double[Nfield];

        dataArray[0] = Nfield;      // NFIELD
        dataArray[1] = Ires;        // IRES
        dataArray[2] = Iielno;      // IIELNO
        dataArray[3] = Irpalt;      // IRPALT
        dataArray[4] = Irforc;      // IRFORC

        return dataArray;
    }

    public override double[] GetLfData()
    {
        double[] dataArray = GetDataArrayWithKeysFilledIn();
        // The keys are written first so that FillDataArray only needs to add the result values
        // after them.
        FillDataArray(dataArray);
        return dataArray;
    }
}
