/*
 * Declares how EndConnectionProperties are obtained for an end connection under a rule edition.
 */
using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.ShipRules.GALRETO
{
    public interface IEndConnectionPropertiesRV5Commands
    {
        EndConnectionProperties GetEndConnectionProperties(MEndConnection endConnection, int ruleEdition);
    }
}
