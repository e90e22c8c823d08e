/*
 * Declares organisation lookups: group worklists for a responsible, whether an id is a user, a
 * user's services and org unit, service alias validation, and the security authorisation object.
 */
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
    public interface IOrganisation
    {
        DSWorkflow GetGroupWorklistsForResponsible(string responsibleName, string responsibleId, bool create, bool includeWorkItems);
        bool IsUser(string responsibleId);
        string[] GetServicesForUser(string responsibleId);
        bool ValidateService(string serviceAlias);
        void GetOrgUnitInfoForUser(string signature, out string ouName, out string ouAlias);
        ISecurityAuth SecurityAuthorisation { get; }
    }
}
