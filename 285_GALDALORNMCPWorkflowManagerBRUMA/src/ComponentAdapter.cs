/*
 * Exposes a model component through the IComponent and ITreeObject interfaces by deriving from
 * Component and forwarding to it. Child collections, the parent scope and every object returned by
 * an Add or Duplicate call are wrapped in the matching adapter type on the way out. Interface
 * objects coming in are narrowed back to their adapter type before they reach the base class. Each
 * collection read builds a new list of new wrappers, so adding to or removing from a returned list
 * does not change the component.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.WorkflowManager.Models;
using System.Linq;
using System;
using System.IO;


namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class ComponentAdapter : Component, IComponent, ITreeObject
    {
        /// <summary>
        /// Only the Task of the given component is passed to the base constructor; no other state
        /// of the argument is read here.
        /// </summary>
        public ComponentAdapter(Component component) : base(component.Task)
        {
        }

        IList<IAttachment> ITreeObject.Attachments
        {
            get => base.Attachments.Select((attachment) => new AttachmentAdapter(attachment)).Cast<IAttachment>().ToList();

        }

        IList<ICalculation> ITreeObject.Calculations
        {
            get => base.Calculations.Select((calc) => new CalculationAdapter(calc)).Cast<ICalculation>().ToList();

        }

        IList<IDrawing> ITreeObject.Drawings
        {
            get => base.Drawings.Select((x) => new DrawingAdapter(x)).Cast<IDrawing>().ToList();

        }

        IList<IMachineryFunction> ITreeObject.Functions
        {
            get => base.Functions.Select((x) => new MachineryFunctionAdapter(x)).Cast<IMachineryFunction>().ToList();
        }

        IList<ILightCalculation> ITreeObject.LightCalculations
        {
            // Each light calculation is rebuilt from its Attachment alone, not from the item
            // itself.
            get => base.LightCalculations
                .Select((x) => new LightCalculationAdapter(x.Attachment)).Cast<ILightCalculation>().ToList();

        }

        IScope IComponent.ParentScope => new ScopeAdapter(base.ParentScope);

        /// <summary>
        /// Accepts only a MachineryFunctionAdapter: its Task is rewrapped as a plain
        /// MachineryFunction for the base duplicate, and the copy is wrapped again. Any other
        /// implementation throws InvalidDataException.
        /// </summary>
        public IMachineryFunction DuplicateFunction(IMachineryFunction functions)
        {
            if (functions is MachineryFunctionAdapter f)
                return new MachineryFunctionAdapter(base.DuplicateFunction(new MachineryFunction(f.Task)));

            throw new InvalidDataException("The function is not matched.");
        }

        public ICalculation AddCalculation(string calculation)
            => new CalculationAdapter(base.AddCalculation(calculation));

        /// <summary>
        /// Only the CalculationName is used, so a new calculation with that name is created and the
        /// passed object itself is not added.
        /// </summary>
        public ICalculation AddCalculation(ICalculation calculation)
            => new CalculationAdapter(base.AddCalculation(calculation.CalculationName));

        public IAttachment AddAttachment(IAttachment attachment)
        {
            // The attachment's Content is what reaches the base class, so the argument is narrowed
            // to AttachmentAdapter first.
            AttachmentAdapter f = attachment as AttachmentAdapter;
            return new AttachmentAdapter(base.AddAttachment(f.Content));
        }
        public IAttachment AddAttachment(string file) => new AttachmentAdapter(base.AddAttachment(file));

        public void DeleteDrawing(IDrawing drawing)
        {
            Attachment f = drawing as Attachment;
            base.DeleteAttachment(f);
        }
        public void AddComponent(ITreeObject obj)
        {
            // Dispatches on the runtime adapter type so the base call receives a concrete adapter;
            // an object of any other type is ignored without error.
            if (obj is MachineryFunctionAdapter f)
                base.AddComponent(f);
            else if (obj is ScopeAdapter p)
                base.AddComponent(p);
            else if (obj is ComponentAdapter x)
                base.AddComponent(x);
        }
        public IDrawing AddDrawing(string name) => new DrawingAdapter(base.AddDrawing(name));

        public IMachineryFunction AddFunction(string longname, string shortname, string iconkey)
            => new MachineryFunctionAdapter(base.AddFunction(longname, shortname, iconkey));

        string IComponent.Category { get => base.Category; set => base.Category = value; }
        string IComponent.Designer { get => base.Designer; set => base.Designer = value; }
        string IComponent.IconKey { get => base.IconKey; set => base.IconKey = value; }
        string IComponent.Manufacturer { get => base.Manufacturer; set => base.Manufacturer = value; }
        string IComponent.ProductName { get => base.ProductName; set => base.ProductName = value; }
        Guid ITreeObject.OID => base.OID;
        bool ITreeObject.IsFreehandFunction => base.IsFreehandFunction;
        bool ITreeObject.IsTemplateFunction => base.IsTemplateFunction;
        bool ITreeObject.IsComponent => base.IsComponent;
        void ITreeObject.RemoveComponent(Guid oid)
        {
            base.RemoveComponent(oid);
        }
        void ITreeObject.DeleteComponent(Guid oid)
        {
            base.DeleteComponent(oid);
        }
        bool ITreeObject.IsParent(Guid oid)
        {
            return base.IsParent(oid);
        }

        /// <summary>
        /// The target is narrowed to TreeObject with as, so a target of another type reaches
        /// TreeObjectMoves as null.
        /// </summary>
        public bool MoveCalculationTo(System.Guid calculationOid, ITreeObject targetTreeObject)
        {
            return TreeObjectMoves.MoveCalculationTo(this, calculationOid, targetTreeObject as TreeObject);
        }
    }
}
