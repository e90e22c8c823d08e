/*
 * Creates concepts through the base factory and, when the result is a WorkspaceObject, calls
 * InitializeObject on it before returning; other concepts come back unchanged.
 */
using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class WorkspaceObjectFactory : ObjectFactory
    {
        public override IConcept CreateObject(Type type, IConcept parent, string name)
        {
            var concept = base.CreateObject(type, parent, name);
            var workspaceObject = concept as WorkspaceObject;

            if (workspaceObject != null)
            {
                workspaceObject.InitializeObject();
            }

            return concept;
        }
    }
}
