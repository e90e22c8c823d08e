/*
 * Maps source ids to target ids, checks whether an id is used and creates the next id.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran;

public interface INumbering
{
    int GetTargetId(int sourceId);
    bool IsUsed(int id);
    int CreateNextId();
}
