/*
 * Removes a cross section from its extent and journals the deletion with both script ids.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public class DeleteCrossSection : GeometryBase
	{
		public CrossSectionComponent Component;
		public MCrossSectionExtent cse;
		public MCrossSection cs;

		public override string ToString()
		{
			return "DeleteCrossSection " + cs.ScriptId;
		}

		public override bool Execute()
		{
			cse.CrossSections.Remove(cs);
			return true;
		}

		/// <summary>
		/// Only cs is checked, so cse must also be set before Execute or Journalize run.
		/// </summary>
		public override bool CanExecute()
		{
			if (cs == null)
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// Write command to journal file
		/// </summary>
		public override void Journalize(string journalFile)
		{
			JournalFileWrite(journalFile, "CrossSection.Commands.DeleteCrossSection(\"" + cs.ScriptId + "\",\"" + cse.ScriptId + "\");");
		}
	}
}
