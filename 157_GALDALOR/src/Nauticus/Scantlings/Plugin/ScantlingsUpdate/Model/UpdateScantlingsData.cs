/*
 * Holds the user's choices for which plate and stiffener scantlings may grow or shrink; increases
 * start enabled and decreases start disabled.
 */
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate.Model
{
    public class UpdateScantlingsData: Observable
    {
        public bool IncreasePlateThickness { get; set; } = true;
        public bool DecreasePlateThickness { get; set; }
        public bool IncreaseStifenerScantlings { get; set; } = true;
        public bool DecreaseStiffenerScantlings { get; set; }
        public bool IncreaseTransverseStifenerScantlings { get; set; } = true;
        public bool DecreaseTransverseStiffenerScantlings { get; set; }
    }
}
