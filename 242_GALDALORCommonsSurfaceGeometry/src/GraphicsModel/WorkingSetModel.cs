using OBBEBEX.One.Graphics;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
    using Model = OBBEBEX.One.Graphics.Model;

    /// <summary>
    /// Pairs a picked model with the nearest composite model that owns it, which is the unit that
    /// gets shown or hidden.
    /// </summary>
    public class WorkingSetModel
    {
        public Model Model { get; }
        public CompositeModel Owner { get; }
        
        /// <summary>
        /// This is the tag of the passed model.
        /// <para>
        /// Hint: it takes no account or knowledge about how this tag is configured
        /// and a given tag may have a designated CompositeModel owner at some level
        /// in the model hierarchy thats different to @Owner.
        /// </para></summary>
        /// <remarks>
        /// In cases where the owner is known this is equivalent to <c>Owner.Tag</c>.
        /// <para>
        /// However, it has been observed that sometimes a working set object (i.e. `Model`),
        /// is a <c>CompositeModel</c>, and where this is the case the `Tag` found here is the same
        /// as the `Model.Tag`, which is not the same as the `Owner.Tag`
        /// </para>
        /// </remarks>
        public object? Tag { get; }

        public WorkingSetModel(Model model, CompositeModel owner)
        {
            Model = model;
            Owner = owner;
            Tag = model?.Tag;
        }

        /// <summary>
        /// Equality and hash use only Model, so a lookup wrapper with a null owner finds a stored
        /// entry for the same model.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj as WorkingSetModel)?.Model == Model;
        }

        public override int GetHashCode()
        {
            return Model.GetHashCode();
        }
    }
}
