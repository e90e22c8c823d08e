/*
 * Read-only contract exposing an item's status code, X position in millimetres, selection state
 * and type object.
 */
namespace GALDALOR.Nauticus.Hull.Basis.Interfaces
{
	public interface IGrDataList
	{
		int StatusInt { get; }
		double XPosInMM { get; }

		bool IsSelected { get; }

		object TypeObject { get; }
	}
}
