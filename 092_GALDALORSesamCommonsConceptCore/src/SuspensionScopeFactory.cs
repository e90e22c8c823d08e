/*
 * Composite joins several disposable scopes into one, keeping the params array itself rather than
 * a copy; Dispose walks it from last to first, skipping null entries, and does nothing if
 * Composite was given a null array.
 */
using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public static class SuspensionScopeFactory
    {
        /// <summary>
        /// One scope of several: disposing it disposes them in the reverse order.
        /// </summary>
        public static IDisposable Composite(params IDisposable[] scopes)
        {
            return new CompositeScope(scopes);
        }

        private sealed class CompositeScope : IDisposable
        {
            private IDisposable[] scopes;

            public CompositeScope(IDisposable[] scopes)
            {
                this.scopes = scopes;
            }

            public void Dispose()
            {
                if (scopes == null)
                {
                    return;
                }

                for (var i = scopes.Length - 1; i >= 0; i--)
                {
                    scopes[i]?.Dispose();
                }

                // Dropping the array makes later Dispose calls return at once, so no inner scope
                // is disposed twice.
                scopes = null;
            }
        }
    }
}
