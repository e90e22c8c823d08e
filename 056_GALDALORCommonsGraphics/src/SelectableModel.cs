namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// A model that picking may select; selectability is passed on to the implementor.
    /// </summary>
    public abstract class SelectableModel<T> : Model<T>, ISelectableModel
        where T : IModelImplementor
    {
        private bool isSelectable = true;

        protected SelectableModel(IGraphicsFactory factory)
            : base(factory)
        {
            Implementor.Selectability = isSelectable;
        }

        public bool IsSelectable
        {
            get { return isSelectable; }
            set { Implementor.Selectability = isSelectable = value; }
        }

        public bool IsSelected { get; set; }
    }
}
