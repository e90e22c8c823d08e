/*
 * Sends attach and detach notifications to the direct children of a concept: each child from
 * GetChildren that is an IConcept gets OnAttached or OnDetached, and other children are skipped.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.BRIX.TaskExecution.TaskProcessing;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.IO.NET;
using GALDALOR.Sesam.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public static class ConceptExtensions
    {
        public static void AttachChildren(this IConcept source)
        {
            foreach (var obj in source.GetChildren())
            {
                var concept = obj as IConcept;
                if (concept == null)
                    continue;
                concept.OnAttached();
            }
        }

        public static void DetachChildren(this IConcept source)
        {
            // Like AttachChildren, this loop visits only direct children.
            foreach (var obj in source.GetChildren())
            {
                var concept = obj as IConcept;
                if (concept == null)
                    continue;
                concept.OnDetached();
            }
        }
    }
}
