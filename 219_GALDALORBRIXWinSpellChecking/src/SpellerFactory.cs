/*
 * Keeps one static ISpeller for the whole process. GetSpeller creates it on its first call from
 * the given form handle and returns that same instance afterwards. DisposeSpeller releases it, so
 * the next GetSpeller call builds a new one.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Permissions;

namespace GALDALOR.BRIX.Win.SpellChecking {
	#region SpellerFactory
	internal static class SpellerFactory {
		#region CheckIfAvailable
		public static bool IsSpellerAvailable() {
            return true;
		}
		#endregion

		#region GetSpeller
		public static ISpeller GetSpeller(IntPtr appMainFormHandle) {
			if (_speller != null)
				return _speller;

            // While a speller exists, the handle passed on later calls is ignored, so only the
            // first caller's handle reaches Word11Speller.
            _speller = new Word11Speller(appMainFormHandle); //app's main form
			return _speller;
		}
		#endregion

		#region CheckIfAvailable
		/// <summary>
		/// Loads an assembly from a file and returns the named type only when its static
		/// parameterless IsSpellerAvailable method returns true. A missing type gives null, and a
		/// missing method throws.
		/// </summary>
		private static Type CheckIfAvailable(string assemblyFileName, string typeName) {
			Assembly asm = Assembly.LoadFrom(assemblyFileName);

			if (asm == null)
				return null;
			
			Type type = asm.GetType(typeName);

			if (type == null)
				return null;

			MethodInfo check = type.GetMethod("IsSpellerAvailable",
				BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static,
				null, new Type[0], null);

			if (check == null)
				throw new SpellCheckException("Every Speller Implementation must implement a static bool IsSpellerAvailable() method");

			if ((bool)check.Invoke(null, new object[0])) 
				return type;
			
			return null;
		}
		#endregion

		#region DisposeSpeller
		/// <summary>
		/// When the application is done; i.e. Application.Exit has been called
		/// this function should be called to clean up any use spellchecker
		/// </summary>
		public static void DisposeSpeller() {
			if (_speller != null) {
				if (_appMainForm != null)
					_appMainForm.Closed -= new EventHandler(AppMainForm_Closed);

				_speller.Dispose();
				// Clearing the field lets a later GetSpeller call create a fresh speller.
				_speller = null;
				_appMainForm = null;
			}
		}
		#endregion

		#region AppMainForm_Closed
		private static void AppMainForm_Closed(object sender, EventArgs e) {
			DisposeSpeller();
		}
		#endregion

		#region private data members: _speller
		private static ISpeller _speller = null;		

		#endregion
        private static Form _appMainForm;
	}
	#endregion
}
