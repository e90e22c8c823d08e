/*
 * Relation to an item inside a relational container, keeping the container's parent, its property
 * name and an index that defaults to -1.
 */
namespace GALDALOR.Commons.ModelCore
{
	public class ItemRelation : Relation
	{
		public ItemRelation(IRelationalContainer collection, int index = -1)
			: base(collection.GetParent())
		{
			this.Index = index;
			this.PropertyName = collection.GetPropertyName();
		}

		public int Index { get; private set; }

		public string PropertyName { get; private set; }
	}
}
