/*
 * The base tag keeps the owner object and graphic model provider given at construction. The
 * generic subclass hides both with casts to TOwner and TParent, which throw InvalidCastException
 * on a mismatched type.
 */
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.Plugin.Model
{
	public abstract class GraphicTag : IGraphicTag
	{
		protected GraphicTag(object owner, IGraphicModelProvider parent)
		{
			Owner = owner;
			Parent = parent;
		}

		public object Owner { get; }
		public IGraphicModelProvider Parent { get; }
	}

	public abstract class GraphicTag<TOwner, TParent> : GraphicTag
	{
		protected GraphicTag(object owner, IGraphicModelProvider parent) : base(owner, parent) { }

		public new TOwner Owner { get { return (TOwner)base.Owner; } }
		public new TParent Parent { get { return (TParent)(object)base.Parent; } }
	}
}
