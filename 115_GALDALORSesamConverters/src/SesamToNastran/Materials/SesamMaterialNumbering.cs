/*
 * Resets the source-to-target map to empty, then sets the highest source and target ids to the
 * largest material number; with null or no materials, those maxima are left as they were.
 */
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Materials
{
    internal class SesamMaterialNumbering : NumberingBase
    {
        public void Initialize(IEnumerable<IMaterial> materialCards)
        {
            SourceToTargetElementMap = new Dictionary<int, int>();
            if (materialCards == null || !materialCards.Any())
            {
                return;
            }

            int nextMaterialId = materialCards.Max(mat => mat.Matno);
            MaxTargetId = nextMaterialId;
            MaxSourceId = nextMaterialId;
        }
    }
}
