using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements
{
    /// <summary>
    /// Looks up profiles by id and converts them; IsProfileDefined tells whether a profile id is
    /// known.
    /// </summary>
    public interface IProfileFinder
    {
        bool IsProfileDefined(int profileId);

        /// <summary>
        /// Converts a sesam profile into a nastran property and returns that profile.
        /// </summary>
        /// <param name="profileId">Sesam Profile Id.</param>
        /// <param name="materialId">Sesam Material Id.</param>
        /// <returns>Returns the nastran property.</returns>
        Pbeaml ConvertSesamProfileToNastranProperty(int profileId, int materialId);
        /// <summary>
        /// Converts the sesam orientation vector into a nastran orientation vector.
        /// </summary>
        /// <param name="profileId">Sesam profile Id, this will determine how this function should convert this.</param>
        /// <param name="orientationVector">Sesam orientation vector.</param>
        /// <param name="beamVector">Vector for the beam that is being converted.  Used by some converter methods.</param>
        /// <returns>A converter to Nastran orientation class.</returns>
        ProfileOrientationHolder ConvertSesamOrientationToNastran(int profileId, Vector3D orientationVector, Vector3D beamVector);
    }
}
