/*
 * Wraps a MachineryFunction so that callers can work with it through IMachineryFunction and
 * ITreeObject. The adapter is built on the same task as the function it wraps. Collection
 * properties build new lists of adapter objects on every read, so changes to a returned list do
 * not reach the function. Add and duplicate methods call the base operation and wrap its result.
 * Methods that take interface arguments downcast them to the concrete adapter or model types
 * before calling the base.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class MachineryFunctionAdapter : MachineryFunction, IMachineryFunction
    {
        internal MachineryFunctionAdapter(ITask func) : base(func)
        {
        }

        /// <summary>
        /// Rebuilds from the wrapped function's Task, not from the function object itself.
        /// </summary>
        internal MachineryFunctionAdapter(MachineryFunction func) : base(func.Task)
        {
        }

        #region IMachineryFunction

        IList<IAttachment> ITreeObject.Attachments
        {
            // Each read gives a new list of new wrappers. Adding to or removing from it leaves the
            // function unchanged; use AddAttachment or the delete methods instead.
            get { return Attachments.Select(attachment => new AttachmentAdapter(attachment)).Cast<IAttachment>().ToList(); }
        }

        IList<ICalculation> ITreeObject.Calculations
        {
            get { return Calculations.Select(calculation => new CalculationAdapter(calculation)).Cast<ICalculation>().ToList(); }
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
            // Each light calculation is wrapped through its Attachment rather than passed in
            // directly.
            get { return LightCalculations.Select(x => new LightCalculationAdapter(x.Attachment)).Cast<ILightCalculation>().ToList(); }
        }

        IMachineryFunctionInTemplate IMachineryFunction.FunctionInTemplate
        {
            // The template view is rebuilt from the Protocol of the base FunctionInTemplate on
            // every read.
            get { return new MachineryFunctionInTemplateAdapter(FunctionInTemplate.Protocol); }
        }

        IList<IComponent> IMachineryFunction.Components
        {
            get { return Components.Select(comp => new ComponentAdapter(comp)).Cast<IComponent>().ToList(); }
        }

        IScope IMachineryFunction.ParentScope
        {
            get { return new ScopeAdapter(ParentScope); }
        }

        public IMachineryFunction AddSubFunction(string longname, string shortname, string iconkey)
        {
            return new MachineryFunctionAdapter(base.AddSubFunction(longname, shortname, iconkey));
        }

        /// <summary>
        /// Accepts only a MachineryFunctionAdapter. The base is given a plain MachineryFunction
        /// rebuilt from that adapter's Task. Any other implementation raises InvalidDataException.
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
        /// Only CalculationName is taken from the argument, so the result is a new calculation with
        /// that name, not a copy of the given one.
        /// </summary>
        public ICalculation AddCalculation(ICalculation calculation)
        {
            return new CalculationAdapter(base.AddCalculation(calculation.CalculationName));
        }

        /// <summary>
        /// Uses the Content of the given AttachmentAdapter to create a new attachment on this
        /// function.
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

        /// <summary>
        /// Passes the drawing on as an Attachment to DeleteAttachment.
        /// </summary>
        public void DeleteDrawing(IDrawing drawing)
        {
            var templateDrawing = drawing as Attachment;
            DeleteAttachment(templateDrawing);
        }

        /// <summary>
        /// Checks the object against the function, scope and component adapter types in turn. An
        /// object of any other type is ignored without an error.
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

        string IMachineryFunction.DisplayName
        {
            get { return DisplayName; }
            set { DisplayName = value; }
        }

        string IMachineryFunction.IconKey
        {
            get { return IconKey; }
            set { IconKey = value; }
        }

        string IMachineryFunction.ShortName
        {
            get { return ShortName; }
            set { ShortName = value; }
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
        /// A target that is not a TreeObject reaches TreeObjectMoves as null.
        /// </summary>
        public bool MoveCalculationTo(System.Guid calculationOid, ITreeObject targetTreeObject)
        {
            return TreeObjectMoves.MoveCalculationTo(this, calculationOid, targetTreeObject as TreeObject);
        }
    }
}
