/*
 * A list of project proxies that adds lookup by Guid and index search by predicate.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface ILightProjectsProxy : IList<ILightProjectProxy>
    {
        ILightProjectProxy Find(Guid oid);
        int FindIndex(Predicate<ILightProjectProxy> match);
    }
}
