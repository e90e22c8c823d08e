/*
 * Works on Sesam profiles by id: checks whether one is defined, converts it into a Nastran Pbeaml
 * using a material id, and converts an orientation and beam vector into a
 * ProfileOrientationHolder.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements;

public interface IProfileFinder
{
    bool IsProfileDefined(int profileId);

    Pbeaml ConvertSesamProfileToNastranProperty(int profileId, int materialId);

    ProfileOrientationHolder ConvertSesamOrientationToNastran(int profileId, Vector3D orientationVector,
        Vector3D beamVector);
}
