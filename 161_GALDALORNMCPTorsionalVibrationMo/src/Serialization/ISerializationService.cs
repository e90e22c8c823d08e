/*
 * Load returns a TvcDataModel and Save takes no arguments; where the data is kept is left to
 * implementers.
 */
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Serialization
{
    public interface ISerializationService
    {
        TvcDataModel Load();
        void Save();
    }
}
