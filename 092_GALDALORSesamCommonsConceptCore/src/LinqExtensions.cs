/*
 * Sequence helpers: taking a read-only snapshot, appending a trailing null, and removing
 * duplicates by a selected key. DistinctBy wraps the key selector in an equality comparer, so two
 * items count as equal when Object.Equals holds for their keys.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	public static class LinqExtensions
	{
		/// <summary>
		/// A read-only copy of the sequence, taken now.
		/// </summary>
		public static ReadOnlyCollection<T> ToReadOnlyCollection<T>( this IEnumerable<T> sequence )
		{
			return sequence.ToList().AsReadOnly();
		}

		public static IEnumerable<T> ConcatNull<T>( this IEnumerable<T> sequence ) where T : class
		{
			// Runs lazily; for example {a, b} yields a, b, then null.
			foreach( var item in sequence )
				yield return item;

			yield return null;
		}

		public static IEnumerable<T> DistinctBy<T, TIdentity>( this IEnumerable<T> source, Func<T, TIdentity> identitySelector )
		{
			// Keeps the first item seen for each key, in source order.
			return source.Distinct( new DelegateComparer<T, TIdentity>( identitySelector ) );
		}

		private class DelegateComparer<T, TIdentity> : IEqualityComparer<T>
		{
			private readonly Func<T, TIdentity> identitySelector;

			public DelegateComparer( Func<T, TIdentity> identitySelector )
			{
				this.identitySelector = identitySelector;
			}

			#region IEqualityComparer<T> Members

			public bool Equals( T x, T y )
			{
				return Object.Equals( this.identitySelector.Invoke( x ), this.identitySelector.Invoke( y ) );
			}

			public int GetHashCode( T obj )
			{
				// Hashes the same key that Equals compares, so equal items land in the same
				// bucket.
				return this.identitySelector( obj ).GetHashCode();
			}

			#endregion
		}
	}
}
