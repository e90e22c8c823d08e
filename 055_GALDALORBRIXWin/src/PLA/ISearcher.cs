/*
 * Search contract that returns a SearchItem from an item or a criteria string, with dialog use set
 * by ShowDialogEnum.
 */
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Win.PLA
{
	public interface ISearcher
	{
		IDesktopController DesktopController { get; set; }
		ContextPropertyCollection ToolContext { get;set;}
		SearchItem Search(SearchItem currentItem, SearchItem searchItem, ShowDialogEnum showDialog);
		SearchItem Search(SearchItem currentItem, string searchCriteria, ShowDialogEnum showDialog);
		ContextPropertyCollection GetContext(SearchItem item);
	}
}
