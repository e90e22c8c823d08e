namespace GALDALOR.Commons.ModelCore
{
    using System;
    using System.Linq;

    /// <summary>
    /// A reference to an object by its Id. It is made from the object itself, from a deferred path
    /// (<see cref="StringWrapper"/>) or from an Id alone, and is resolved to the object on demand.
    /// </summary>
    public struct Reference<T> : IReference, IEquatable<Reference<T>> where T : class
    {
        private T value;
        private string path;

        public Reference(T value) : this()
        {
            this.value = value;
            var referencable = value as IReferencable<Guid>;
            Id = referencable != null ? referencable.GetReference() : Guid.Empty;
        }

        public Reference(StringWrapper stringWrapper) : this()
        {
            path = stringWrapper.Value;
        }

        public Reference(string id) : this()
        {
            Id = Guid.Parse(id);
        }

        public Guid Id { get; set; }

        public T Value
        {
            get { return value; }
        }

        object IReference.Value
        {
            get { return value; }
        }

        public bool HasValue
        {
            get { return value != null; }
        }

        public static implicit operator Reference<T>(T value)
        {
            return new Reference<T>(value);
        }

        public static implicit operator T(Reference<T> reference)
        {
            return reference.Value;
        }

        public static Reference<T> Parse(Guid id)
        {
            return new Reference<T> { Id = id };
        }

        public Type GetReferencedType()
        {
            return typeof(T);
        }

        /// <summary>
        /// Looks up an unresolved reference from the source: by path when it was made from one,
        /// otherwise by Id in the tree of the source's root. Returns true when the value was found now.
        /// </summary>
        public bool Resolve(IRelationalObject source)
        {
            if (HasValue || source == null)
            {
                return false;
            }

            var id = Id;
            var found = path != null
                ? source.Find(path) as T
                : id == Guid.Empty ? null : source.GetRoot().GetDescendants(true)
                    .FirstOrDefault(o => o is T && o is IReferencable<Guid> && ((IReferencable<Guid>)o).GetReference() == id) as T;
            if (found == null)
            {
                return false;
            }

            this = new Reference<T>(found);
            return true;
        }

        public bool Equals(Reference<T> other)
        {
            return Id == other.Id && (Id != Guid.Empty || (Equals(value, other.value) && path == other.path));
        }

        public override bool Equals(object obj)
        {
            return obj is Reference<T> && Equals((Reference<T>)obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override string ToString()
        {
            return value != null ? value.ToString() : path ?? Id.ToString();
        }
    }
}
