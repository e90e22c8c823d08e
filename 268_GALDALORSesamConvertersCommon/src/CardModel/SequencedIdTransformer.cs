/*
 * Renumbers positive ids into a consecutive sequence starting at the constructor's offset. It
 * remembers each assignment so a repeated id always maps to the same new id.
 */
using System.Collections.Generic;
namespace GALDALOR.Sesam.Converters.Common.CardModel;

public class SequencedIdTransformer : IIdTransformer
{
    private int lastIdOffsetUsed;
    private readonly Dictionary<int, int> idMemory = new();

    public SequencedIdTransformer(int userIdOffset)
    {
        lastIdOffsetUsed = userIdOffset;
    }

    public int GetId(int id)
    {
        if (id > 0)
        {
            if (!idMemory.ContainsKey(id))
            {
                // With offset 100, GetId(7) gives 100, GetId(3) gives 101 and GetId(7) again gives
                // 100.
                idMemory[id] = lastIdOffsetUsed;
                lastIdOffsetUsed += 1;
            }

            return idMemory[id];
        }

        // Zero and negative ids pass through unchanged and do not use up a sequence number.
        return id;
    }
}
