/*
 * Declares the operations a result-definition pusher exposes and RefTransformations, a store of
 * old-to-new id maps keyed by card-type name. Maps added under a name are read back by SetId
 * implementations to renumber card references, so the names must match exactly.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Commons.IO.SifLib.Cards;
using GALDALOR.Sesam.Commons.IO.SifLib.IO;

namespace GALDALOR.Commons.IO.Commands
{
    interface IPusherBaseResultDefinition<T> where T : Card, new()
    {
        void GetCardsToPaste(T[] fromCards, T[] toCards, ICardComparer<T> comparer,
                             RefTransformations holder, out Dictionary<int, int> transformation, out List<T> cardsToPaste);
        int GetId(T card);

        void OnBeforeSave(IWriteStream toWriter);

        void SetId(T card, RefTransformations holder);

        void TransformAndPasteCards(RefTransformations holder, List<T> cardsToPaste, IWriteStream toWriter);
    }
    class RefTransformations
    {
        private readonly Dictionary<string, Dictionary<int, int>> dict = new Dictionary<string, Dictionary<int, int>>();

        public void AddTransformation(string name, Dictionary<int, int> transformation)
        {
            // A second map under the same name replaces the first rather than merging with it.
            dict[name] = transformation;
        }

        public int? GetTransformedId(string name, int previousId)
        {
            Dictionary<int, int> x;
            if (dict.TryGetValue(name, out x))
            {
                int y;
                // A missing name and a missing id both return null, which the SetId methods treat
                // as keeping the original id.
                if (x.TryGetValue(previousId, out y))
                {
                    return x[previousId];
                }
                return null;
            }
            return null;
        }
    }
}
