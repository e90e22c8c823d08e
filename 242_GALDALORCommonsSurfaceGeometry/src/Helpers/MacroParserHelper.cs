/*
 * Wraps MacroParserForConcepts so that macro text is parsed into concepts of a GeometryPartConcept
 * while data flow is suspended by a SuspendDataFlowServiceScope. The scope is disposed even when
 * parsing throws. Errors are caught rather than passed on: the plain variant only logs them, while
 * the ACIS variant and the stream import report them by returning false.
 */
using System;
using System.IO;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using log4net;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
	public static class MacroParserHelper
	{
		private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public static void ParseMacroToConcepts(string macro, GeometryPartConcept part)
		{
            using (new SuspendDataFlowServiceScope())
            {
			    try
			    {
                    GALDALOR.Commons.SurfaceGeometry.Parser.MacroParserForConcepts parser = new GALDALOR.Commons.SurfaceGeometry.Parser.MacroParserForConcepts(part, macro);
                    parser.Parse();
			    }
			    catch (Exception ex)
			    {
				    Console.WriteLine("ParseMacro error " + ex.ToString());
				    Log.Error(ex);
			    }
            }
		}

		public static bool ParseMacroToConceptsUsingAcis(string macro, GeometryPartConcept part)
		{
            using (new SuspendDataFlowServiceScope())
            {
			    try
			    {
                    var parser = new GALDALOR.Commons.SurfaceGeometry.Parser.MacroParserForConcepts(part, macro) { UseAcis = true };
                    parser.Parse();
			    }
			    catch (Exception ex)
			    {
				    // Only the message is sent to LogService here, whereas the other methods log
				    // the full exception.
				    LogService.Error(ex.Message);
				    return false;
			    }
            }
			return true;
		}

		public static bool ImportFileAndCreateConcepts(Stream stream, GeometryPartConcept part)
		{
			// Parse errors are already caught inside ParseMacroToConceptsUsingAcis, so this catch
			// handles failures from reading the stream.
			try
			{
				return ParseMacroToConceptsUsingAcis(FileHelper.OpenTextFile(stream), part);
			}
			catch (Exception ex)
			{
				Console.WriteLine("ParseMacro error " + ex.ToString());
				Log.Error(ex);
			}
			return false;
		}

		/// <summary>
		/// Behaves exactly like ParseMacroToConcepts: errors are logged, not returned.
		/// </summary>
		public static void Update(string macro, GeometryPartConcept concept)
		{
			ParseMacroToConcepts(macro, concept);
		}
	}
}
