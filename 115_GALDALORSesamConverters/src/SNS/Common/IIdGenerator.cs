/*
 * Contracts for issuing new integer ids and mapping source ids to target ids.
 */
namespace GALDALOR.Sesam.Converters.SNS.Common
{
    public interface IIdGenerator
    {
        int CreateNextId();
    }

    public interface INumbering : IIdGenerator
    {
        int GetTargetId(int sourceId);

        bool IsUsed(int id);
    }
}
