namespace GALDALOR.Sesam.Converters.Common.Services.Common;

/// <summary>
/// Ids from GetTargetId and CreateNextId must not collide with each other or with ids that IsUsed
/// reports.
/// </summary>
public interface INumbering : IIdGenerator
{
    /// <summary>
    /// Gets id for converting objects
    /// 
    /// Example:
    /// CBEAM IdA 1 B C D ...
    /// but new Id for it doesn not matter to be exactly 1 , it can then be 53
    /// but must be maintained same when using it later for example
    /// PBARL 38 1 1. 5 6 TUBE 
    /// must correspond to above CBEAM 
    /// and then
    /// if IdA, B, or C (etc.) select material for beam bend it bydefinition also modifies
    /// IdA, B, ...
    /// 
    /// </summary>
    /// <param name="sourceId"></param>
    /// <returns>New ID (because some numbering must be maintained)</returns>
    int GetTargetId(int sourceId);

    /// <summary>
    /// Determine what id are already used and should not be used to generate a new one 
    /// because they are reserved
    /// </summary>
    /// <param name="id"></param>
    bool IsUsed(int id);
}
