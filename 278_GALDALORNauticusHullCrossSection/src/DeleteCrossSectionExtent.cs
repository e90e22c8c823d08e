using System;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	internal class DeleteCrossSectionExtent : GeometryBase
	{
		public CrossSectionComponent Component;
		public MCrossSection cs;
		public MCrossSectionExtent cse;
		public CrossSectionComponent csc;

		public override string ToString()
		{
			return "DeleteCrossSectionExtent " + ScriptID;
		}

		/// <summary>
		/// The extent is removed from the first of the three lists that holds it, and from nothing
		/// if none does. True is returned once the lists have been checked.
		/// </summary>
		public override bool Execute()
		{
			if (cse == null)
			{
				return false;
			}

			string _tmpId = cse.ScriptId;

			if (csc.CrossSectionExtents.Contains(cse))
			{
				csc.CrossSectionExtents.Remove(cse);
			}
			else if (csc.TransBulkheadExtents.Contains(cse))
			{
				csc.TransBulkheadExtents.Remove(cse);
			}
			else if (csc.FeaResultsPositions.Contains(cse))
			{
				csc.FeaResultsPositions.Remove(cse);
			}

			return true;
		}

		public override bool CanExecute()
		{
			// "Undefined" is the placeholder ScriptID; the delete does not run until a real id has
			// been assigned.
			if (ScriptID == "Undefined")
			{
				return false;
			}

			return true;
		}

		public override void Journalize(string journalFile)
		{
			string _tmpID = ScriptID;
			JournalFileWrite(journalFile, "CrossSection.Commands.DeleteCrossSectionExtent(\"" + _tmpID + "\");");
		}

		public string ScriptID = "Undefined";
	}
}
