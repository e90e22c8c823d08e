/*
 * Groups a transverse panel's plates and stiffeners, with each plate holding faces that each refer
 * to a cell. PointInside asks the cell of each face of each plate whether a point lies within it.
 * updateSegmentLeftRightTransPanel walks the same faces and has each face's cell update its left
 * and right segments for that face.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection;

public class MTransversePanel : MPilotObject
{
    MList<MTransversePlate> _transversePlates = new MList<MTransversePlate>();
    MList<MTransverseStiffener> _transverseStiffeners = new MList<MTransverseStiffener>();

    public MList<MTransversePlate> TransversePlates
    {
        get
        {
            return _transversePlates;
        }
        set
        {
            _transversePlates = value;
        }
    }

    public MList<MTransverseStiffener> TransverseStiffeners
    {
        get
        {
            return _transverseStiffeners;
        }
        set
        {
            _transverseStiffeners = value;
        }
    }

    /// <summary>
    /// This is only used for speed-up, to avoid walking in all transverse structures each time and test if a point is inside
    /// </summary>
    /// <returns>True if the point is inside</returns>
    public bool PointInside(MPoint aPoint)
    {
        // An empty panel, or one whose plates have no faces, returns false.
        bool result = false;
        foreach (var plate in _transversePlates)
        {
            foreach (var face in plate.Faces)
            {
                if (face.Cell.PointInside(aPoint))
                {
                    result = true;
                    // The break ends only the face loop of the current plate; the remaining plates
                    // are still checked, but result cannot go back to false.
                    break;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Returns 1 after every face has been passed to its cell.
    /// </summary>
    short updateSegmentLeftRightTransPanel()
    {
        var plate = _transversePlates;
        foreach (var obj in plate)
        {
            var MFaces = obj.Faces;
            foreach(var MFace in MFaces)
            {
                var OCell = MFace.Cell;
                OCell.UpdateSegmentLeftRightFace(MFace);
            }
        }
        return 1;
    }

}
public class MTransversePlate : MPilotObject
{
    /// <summary>
    /// Created with the plate and exposed without a setter, so the list instance cannot be replaced
    /// from outside.
    /// </summary>
    MList<MFace> _faces = new MList<MFace>();
    public MList<MFace> Faces
    {
        get
        {
            return _faces;
        }
    }
}
