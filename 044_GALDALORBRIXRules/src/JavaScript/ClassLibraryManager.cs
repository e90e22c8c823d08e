using System.Collections.Generic;
using System.Reflection.Emit;
using GALDALOR.BRIX.Rules.Scripting;

namespace GALDALOR.BRIX.Rules.JavaScript {
    /// <summary>
    /// Manages a set of ClassLibraries.
    /// </summary>
	public class ClassLibraryManager : ITypeSystem {
		List<ClassLibrary> _libraries;

		public static ClassLibraryManager Current;

		static ClassLibraryManager () {
			Current = new ClassLibraryManager();
		}

		private ClassLibraryManager () {
      _libraries = new List<ClassLibrary>();
        }

        public static void Initialize() {
          // This locks the old instance while the reference is replaced, so the lock does not
          // serialize against callers that arrive later.
          lock (Current) {
            ClassLibrary.Initialize();
            Current = new ClassLibraryManager();
          }
        }

		#region ITypeSystem Members

		public string Name {
			get { return "DynamicClasses"; }
		}

		/// <summary>
		/// This always consults the global current library, not the _libraries list.
		/// </summary>
		public bool HasType (string typeName) {
			if (ClassLibrary.Current.FindType(typeName) == null) {
				return false;
			}
			return true;
		}

		public IDynamicType FindType (string typeName) {
			return ClassLibrary.Current.FindType(typeName);
		}

		public void Rebuild () {
			// We don't want to rebuild all the type system every single time we're asked.
			// That is unnecessary. The caller needs to rebuild when it is necessary.
			if (ClassLibrary.Current.IsDirty) {
				ClassLibrary.Current.MakeLibrary();
			}
		}
		#endregion
	}
}
