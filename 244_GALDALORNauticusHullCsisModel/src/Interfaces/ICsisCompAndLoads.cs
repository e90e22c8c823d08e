/*
 * Contract for one vessel's compartment and load data: LoadData fills DataSet for an id and
 * reports success; WriteFile saves, optionally to a given filename.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
    public interface ICsisCompAndLoads
    {
        string VesselID { get; }
        CompAndLoadsDS DataSet { get; }
        DateTime LastModifiedUTC { get; }

        bool LoadData(string vesselId);

        [Obsolete("This method will probably be removed")]
        void LoadEmptyData(string vesselId);

        void WriteFile();

        void WriteFile(string filename);
    }
}
