using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements
{
    /// <summary>
    /// Converts a profile of type T into a beam property and maps its orientation.
    /// </summary>
    public interface IProfileConverter<in T>
        where T : ISectionProfile
    {
        Pbeaml ConvertProfile(T profile, int propertyId, int materialId);
        /// <summary>
        /// Converts Sesam Profile Orientation into a Nastran Orientation Vector property.
        /// </summary>
        /// <param name="profile">Sesam profile.</param>
        /// <param name="beamOrientation">Sesam Orientation Vector.</param>
        /// <param name="beamVector">Beam vector.</param>
        Vector3D ConvertOrientation(T profile, Vector3D beamOrientation, Vector3D beamVector);
        /// <summary>
        /// Tells the caller whether the beam's node order must be swapped for this profile.
        /// </summary>
        bool IsOrderOfNodesReversed(T profile);
    }
}
