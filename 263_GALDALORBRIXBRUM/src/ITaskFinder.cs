namespace GALDALOR.BRIX.BRUM
{
	/// <remarks>
	/// This interface should be implemented exclusively in the Mappers.
	/// </remarks>
	public interface ITaskFinder : IFinder
	{
		/// <summary>
		/// Finds by number; more than one task can match.
		/// </summary>
		Tasks Find(string number);
		/// <summary>
		/// Tasks concerned with the item.
		/// </summary>
		Tasks Find(Item item);
		/// <summary>
		/// Tasks found through the item's parent.
		/// </summary>
		Tasks FindByItemParent(Item parent);
		/// <summary>
		/// Tasks following the protocol.
		/// </summary>
		Tasks Find(Protocol protocol);
		/// <summary>
		/// Tasks that are in the plan state.
		/// </summary>
		Tasks FindPlan();
		/// <summary>
		/// Tasks where the party holds the given accountability type.
		/// </summary>
		Tasks FindByResponsible(Party responsible, AccountabilityType accountabilityType);
	}
}
