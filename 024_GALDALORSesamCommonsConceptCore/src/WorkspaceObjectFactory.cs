/*
 * Extends the base object factory so that each created WorkspaceObject has its Initialize hook
 * called right after base creation. Other concept types are returned untouched.
 */
using System;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class WorkspaceObjectFactory : ObjectFactory
    {
        public override IConcept CreateObject(Type type, IConcept parent, string name)
        {
            var result = base.CreateObject(type, parent, name);

            var workspaceObject = result as WorkspaceObject;
            if (workspaceObject != null)
            {
                workspaceObject.InitializeObject();
            }

            return result;
        }
    }
}
