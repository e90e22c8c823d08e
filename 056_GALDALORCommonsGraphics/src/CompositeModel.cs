/*
 * Groups child models by passing them to the implementor, which also serves as the enumerable of
 * children. While a child is held, its Parent points at this composite, and Clear and Remove set
 * Parent back to null.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A model grouping child models; the implementor holds the children in the order they are added.
    /// </summary>
    public class CompositeModel : Model<ICompositeModelImplementor>, ICompositeModel
    {
        public CompositeModel(IGraphicsFactory factory, bool supportTransparency = false)
            : base(factory)
        {
            // The transparency flag is passed to the implementor once, at construction; nothing
            // here changes it later.
            Implementor.Initialize(supportTransparency);
        }

        public IEnumerable<Model> Children
        {
            get { return Implementor; }
        }

        public void Add(Model model)
        {
            Implementor.Add(model);
            // Parent is set after the implementor has taken the model, so the child joins the
            // group before it points back at it.
            model.Parent = this;
        }

        public void AddRange(IEnumerable<Model> models)
        {
            foreach (var model in models)
            {
                Add(model);
            }
        }

        public void Clear()
        {
            // Parents are reset before the implementor is cleared, because after Clear the
            // enumeration would no longer yield the children.
            foreach (var model in Implementor)
            {
                model.Parent = null;
            }
            Implementor.Clear();
        }

        public void ChildVisibilityChanged(Model model)
        {
        }

        public void Remove(Model model)
        {
            Implementor.Remove(model);
            model.Parent = null;
        }
    }
}
