/*
 * Declares how code obtains cards, as typed nested lists, typed containers or one container of
 * untyped lists, plus a delegate that reads an id from a card.
 */
using System.Collections.Generic;
using System.Collections;

namespace GALDALOR.Sesam.Converters.Common.CardModel;

public interface ICardProvider
{
    List<List<T>> GetListsWithCards<T>();
    CardContainer<T> GetContainer<T>();

    CardContainer<IList> GetAllLists();
}

public delegate TId GetId<TId, TCard>(TCard card);
