/*
 * Wraps a Scope so that callers can work with it through IScope and ITreeObject. It follows the
 * same pattern as MachineryFunctionAdapter. Collection properties build fresh lists of adapters on
 * every read. Add methods call the base and wrap what it returns. Interface arguments are downcast
 * to concrete adapter or model types. The adapter is a new Scope built from the source scope's
 * OID, and ParentProject is also rebuilt on every read through ProjectAdapter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class ScopeAdapter : Scope, IScope
    {
        /// <summary>
        /// Only the OID is passed to the base, so the adapter does not share the source Scope
        /// instance.
        /// </summary>
        public ScopeAdapter(Scope scope) : base(scope.OID)
        {
        }

        #region IScope

        IList<IAttachment> ITreeObject.Attachments
        {
            // A new list is built on every read, so changes to the returned list do not reach the
            // scope.
            get { return Attachments.Select(x => new AttachmentAdapter(x)).Cast<IAttachment>().ToList(); }
        }

        IList<ICalculation> ITreeObject.Calculations
        {
            get { return Calculations.Select(x => new CalculationAdapter(x)).Cast<ICalculation>().ToList(); }
        }

        IList<IDrawing> ITreeObject.Drawings
        {
            get { return Drawings.Select(x => new DrawingAdapter(x)).Cast<IDrawing>().ToList(); }
        }

        IList<IMachineryFunction> ITreeObject.Functions
        {
            get { return Functions.Select(x => new MachineryFunctionAdapter(x)).Cast<IMachineryFunction>().ToList(); }
        }

        IList<ILightCalculation> ITreeObject.LightCalculations
        {
            // Each light calculation is wrapped through its Attachment.
            get { return LightCalculations.Select(x => new LightCalculationAdapter(x.Attachment)).Cast<ILightCalculation>().ToList(); }
        }

        IProject IScope.ParentProject
        {
            // Returns a new ProjectAdapter on every read, which in turn rebuilds the project from
            // its OID.
            get { return new ProjectAdapter(ParentProject); }
        }

        /// <summary>
        /// Only a MachineryFunctionAdapter is accepted, and it is rebuilt from its Task for the
        /// base call. Any other implementation raises InvalidDataException.
        /// </summary>
        public IMachineryFunction DuplicateFunction(IMachineryFunction functions)
        {
            var adapter = functions as MachineryFunctionAdapter;

            if (adapter != null)
            {
                return new MachineryFunctionAdapter(base.DuplicateFunction(new MachineryFunction(adapter.Task)));
            }

            throw new InvalidDataException("The function is not matched.");
        }

        public ICalculation AddCalculation(string calculation)
        {
            return new CalculationAdapter(base.AddCalculation(calculation));
        }

        /// <summary>
        /// Only the calculation's name is used, so this creates a new calculation rather than
        /// copying the one given.
        /// </summary>
        public ICalculation AddCalculation(ICalculation calculation)
        {
            return new CalculationAdapter(base.AddCalculation(calculation.CalculationName));
        }

        /// <summary>
        /// Creates the new attachment from the Content of the given AttachmentAdapter.
        /// </summary>
        public IAttachment AddAttachment(IAttachment attachment)
        {
            var adapter = attachment as AttachmentAdapter;
            return new AttachmentAdapter(base.AddAttachment(adapter.Content));
        }

        public IAttachment AddAttachment(string file)
        {
            return new AttachmentAdapter(base.AddAttachment(file));
        }

        public void DeleteDrawing(IDrawing drawing)
        {
            // The drawing is treated as an Attachment and removed through DeleteAttachment.
            var templateDrawing = drawing as Attachment;
            DeleteAttachment(templateDrawing);
        }

        /// <summary>
        /// Tries the function, scope and component adapter types in that order. Other ITreeObject
        /// implementations are silently ignored.
        /// </summary>
        public void AddComponent(ITreeObject obj)
        {
            var func = obj as MachineryFunctionAdapter;
            if (func != null)
            {
                base.AddComponent(func);
            }
            else
            {
                var scope = obj as ScopeAdapter;
                if (scope != null)
                {
                    base.AddComponent(scope);
                }
                else
                {
                    var comp = obj as ComponentAdapter;
                    if (comp != null)
                        base.AddComponent(comp);
                }
            }
        }

        public IDrawing AddDrawing(string name)
        {
            return new DrawingAdapter(base.AddDrawing(name));
        }

        public IMachineryFunction AddFunction(string longname, string shortname, string iconkey)
        {
            return new MachineryFunctionAdapter(base.AddFunction(longname, shortname, iconkey));
        }
        #endregion

        string IScope.JobTitle
        {
            get { return JobTitle; }
            set { JobTitle = value; }
        }

        string IScope.JobInformation
        {
            get { return JobInformation; }
            set { JobInformation = value; }
        }

        /// <summary>
        /// ScopeID has no setter through the interface.
        /// </summary>
        string IScope.ScopeID
        {
            get { return ScopeID; }
        }

        /// <summary>
        /// Forwards to the base scope, which handles removal from the job open list.
        /// </summary>
        void IScope.RemoveMeFromJobOpenList()
        {
            RemoveMeFromJobOpenList();
        }
        System.Guid ITreeObject.OID
        {
            get { return OID; }
        }

        bool ITreeObject.IsFreehandFunction
        {
            get { return IsFreehandFunction; }
        }

        bool ITreeObject.IsTemplateFunction
        {
            get { return IsTemplateFunction; }
        }

        bool ITreeObject.IsComponent
        {
            get { return IsComponent; }
        }

        void ITreeObject.RemoveComponent(System.Guid oid)
        {
            RemoveComponent(oid);
        }

        void ITreeObject.DeleteComponent(System.Guid oid)
        {
            DeleteComponent(oid);
        }

        bool ITreeObject.IsParent(System.Guid oid)
        {
            return IsParent(oid);
        }

        /// <summary>
        /// The target is cast to TreeObject, so any other ITreeObject is passed to TreeObjectMoves
        /// as null.
        /// </summary>
        public bool MoveCalculationTo(System.Guid calculationOid, ITreeObject targetTreeObject)
        {
            return TreeObjectMoves.MoveCalculationTo(this, calculationOid, targetTreeObject as TreeObject);
        }
    }
}
