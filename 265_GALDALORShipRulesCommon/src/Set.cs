using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// A named set of structural members (plate and stiffener ids) written to the FE model's sets.
    /// A member belongs to the set when its structure type is one of the valid member types and its
    /// position lies inside the set's bounding box; with no box set the box is unbounded.
    /// </summary>
    public class Set
    {
        private const double Inf = 9.999e100;

        private readonly List<string> _members = new List<string>();
        private readonly List<int> _validMemberTypes = new List<int>();
        private readonly Vector _bbMin = new Vector(-Inf, -Inf, -Inf);
        private readonly Vector _bbMax = new Vector(Inf, Inf, Inf);

        public Set(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public int Count => _members.Count;

        public void AddMember(string id)
        {
            if (!_members.Contains(id))
                _members.Add(id);
        }

        public string GetMember(int index)
        {
            return _members[index];
        }

        /// <summary>Index of the member with the given id, or -1.</summary>
        public int GetMember(string id)
        {
            return _members.IndexOf(id);
        }

        public void AddValidMemberType(int structureType)
        {
            if (!_validMemberTypes.Contains(structureType))
                _validMemberTypes.Add(structureType);
        }

        public bool isValidMemberType(int structureType)
        {
            return _validMemberTypes.Contains(structureType);
        }

        public void SetBoundingBox(Vector min, Vector max)
        {
            _bbMin.copy(min);
            _bbMax.copy(max);
        }

        /// <summary>Grows the bounding box to hold the given box too.</summary>
        public void MergeBoundingBox(Vector min, Vector max)
        {
            _bbMin.init(System.Math.Min(_bbMin.x, min.x), System.Math.Min(_bbMin.y, min.y), System.Math.Min(_bbMin.z, min.z));
            _bbMax.init(System.Math.Max(_bbMax.x, max.x), System.Math.Max(_bbMax.y, max.y), System.Math.Max(_bbMax.z, max.z));
        }

        public void GetBoundingBox(Vector min, Vector max)
        {
            min.copy(_bbMin);
            max.copy(_bbMax);
        }

        public bool isInsideBoundingBox(Vector p)
        {
            return p != null && p.isInsideBoundingBox(_bbMin, _bbMax, 0.0);
        }
    }
}
