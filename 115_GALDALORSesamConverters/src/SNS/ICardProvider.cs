/*
 * Exposes card collections, either as typed lists for a card type T or as untyped IList values.
 */
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.SNS;

public interface ICardProvider
{
    List<List<T>> GetListsWithCards<T>();
    List<IList> GetAllLists();
}
