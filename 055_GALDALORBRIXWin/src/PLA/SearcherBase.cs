/*
 * Stores the DesktopController and ToolContext values and gives default search behaviour to
 * ISearcher implementations. The Search overloads chain together. The string form wraps the
 * criteria in a new SearchItem as its Name. The three-argument form drops showDialog and calls the
 * two-argument form. That form returns null, as GetContext does, unless a subclass overrides it.
 */
namespace GALDALOR.BRIX.Win.PLA
{
	using System.ComponentModel;
    using GALDALOR.BRIX.Basis;


	/// <summary>
	/// This class implements the resource and property functions of the ISearcher interface.
	/// </summary>
	public abstract class SearcherBase : ISearcher
	{
		/// <summary>
		/// Implements ISearcher.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IDesktopController DesktopController 
		{
			get { return _desktopController; }
			set { _desktopController = value; }
		}

		/// <summary>
		/// Implements ISearcher.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ContextPropertyCollection ToolContext 
		{
			get { return _toolcontext; }
			set { _toolcontext = value; }
		}

        public virtual SearchItem Search(SearchItem currentItem, SearchItem searchItem)
        {
            return null;
        }

        public virtual SearchItem Search(SearchItem currentItem, SearchItem searchItem, ShowDialogEnum showDialog)
        {
            return Search(currentItem, searchItem);
        }

        /// <summary>
        /// Only Name is set on the new SearchItem. Overriding the two-argument Search is enough to
        /// make all three overloads search.
        /// </summary>
        public virtual SearchItem Search(SearchItem currentItem, string searchCriteria, ShowDialogEnum showDialog)
        {
            SearchItem searchItem = new SearchItem();
            searchItem.Name = searchCriteria;
            return Search(currentItem, searchItem, showDialog);
        }
		public virtual ContextPropertyCollection GetContext(SearchItem item)
		{
			return null;
		}

		// member data

		private IDesktopController _desktopController;
		private ContextPropertyCollection _toolcontext;
	}
}
