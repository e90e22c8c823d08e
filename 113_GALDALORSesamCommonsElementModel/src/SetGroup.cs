using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    public class SetGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetGroup"/> class.
        /// </summary>
        public SetGroup()
        {
            // Members is a HashSet, so adding the same number twice has no effect.
            Members = new HashSet<int>();
        }

        /// <summary>
        /// Gets the Members.
        /// </summary>
        public HashSet<int> Members { get; private set; }

        /// <summary>
        /// Gets or sets the OriginType.
        /// </summary>
        public SetOriginType OriginType { get; set; }

        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        public SetType Type { get; set; }
    }
}
