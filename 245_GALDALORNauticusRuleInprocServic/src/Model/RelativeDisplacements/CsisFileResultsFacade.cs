/*
 * Keeps relative-displacement FEA results for cross sections in an AnalysisModelDS data set that
 * belongs to a FeaResultsAttachment on the current workspace. If the workspace has no such
 * attachment, one is created and added. GetInstance hands out one shared instance until it is
 * disposed. The write, update, delete and reload methods edit CrossSectionPosition rows and their
 * dependent Stiffener, CSRH_LoadCases and FeaResult rows, reading values from a SIN file through
 * SifToolFacade. If any of these methods throws, RejectChanges is called on the whole data set and
 * the exception is rethrown. WriteChanges does nothing, so the data persists only through the
 * attachment's own Save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CrossSection.Commands;
using GALDALOR.Nauticus.Hull.CrossSection.OM;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

// ReSharper disable StringLiteralTypo
namespace GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements
{
    /// <summary>
    /// Groups loading result in lists based on a given loading conditions, load cases and the flg file.
    /// </summary>
    public class CsisFileResultsFacade : IDisposable
    {
        private readonly IWorkspaceFacade _workspaceFacade;
        private readonly AnalysisModelDS _analysisModel;
        private readonly AnalysisModelFacade _analysisModelFacade;
        private bool _isDisposed;
        /// <summary>
        /// Shared instance handed out by GetInstance; it is replaced only after Dispose has been
        /// called on it.
        /// </summary>
        private static CsisFileResultsFacade _instance;

        /// <summary>
        /// When _instance is null, "_instance?._isDisposed == false" compares null with false,
        /// which is false. So both a missing instance and a disposed one lead to a new instance.
        /// </summary>
        public static CsisFileResultsFacade GetInstance()
        {
            if (_instance?._isDisposed == false)
                return _instance;

            return _instance = new CsisFileResultsFacade();
        }

        /// <summary>
        /// Needs a current workspace from the resolved IWorkspaceService. The data set is taken
        /// from that workspace's FeaResultsAttachment, so it is created or loaded here.
        /// </summary>
        private CsisFileResultsFacade()
        {
            _workspaceFacade = new WorkspaceFacade();
            IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            // The first attachment of type FeaResultsAttachment is used, if any; later ones are
            // ignored.
            FeaResultsAttachment feaResultsAttachment = (FeaResultsAttachment) workspaceService.CurrentWorkspace.Attachments.FirstOrDefault(a => a is FeaResultsAttachment);

            if (feaResultsAttachment == null)
            {
                feaResultsAttachment = new FeaResultsAttachment();
                workspaceService.CurrentWorkspace.Attachments.Add(feaResultsAttachment);
            }

            // Reading FeaResultsDS triggers the attachment's lazy XML load on first access.
            _analysisModel = feaResultsAttachment.FeaResultsDS;
            _analysisModelFacade = new AnalysisModelFacade(_analysisModel);
        }

        /// <summary>
        /// Gets all the FEA displacements.
        /// </summary>
        public IEnumerable<SinRelativeDisplacementEntry> Displacements
        {
            // One entry per current position row, with ScriptID as the id and Name as the display
            // text.
            get { return CrossSectionPositionRows.Select(a => new SinRelativeDisplacementEntry(a.ScriptID, a.Name)); }
        }

        private IEnumerable<AnalysisModelDS.CrossSectionPositionRow> CrossSectionPositionRows
        {
            // Select() with no filter returns the current rows, so rows marked deleted but not yet
            // accepted are left out.
            get { return _analysisModel.CrossSectionPosition.Select().OfType<AnalysisModelDS.CrossSectionPositionRow>(); }
        }

        public bool DoesSinFileExists(string displacementId)
        {
            // File.Exists returns false for a null path, so an unknown id gives false rather than
            // an exception.
            return File.Exists(GetCrossSecetionPostionRow(displacementId)?.SINFile);
        }

        /// <summary>
        /// Gets <see cref="AnalysisModelDS.CrossSectionPositionRow"/> for a given displacement id.
        /// </summary>
        /// <param name="displacementId">The displacement id.</param>
        private AnalysisModelDS.CrossSectionPositionRow GetCrossSecetionPostionRow(string displacementId)
        {
            // SingleOrDefault returns null when no row matches. It throws
            // InvalidOperationException if two rows share the same ScriptID.
            return _analysisModel.CrossSectionPosition.Select("ScriptID='" + EscapeFilterValue(displacementId) + "'").OfType<AnalysisModelDS.CrossSectionPositionRow>().SingleOrDefault();
        }

        /// <summary>
        /// Ggets <see cref="FeaDisplacementsInput"/> for a given displacement.
        /// </summary>
        /// <param name="displacemenId">THe displacement is.</param>
        public FeaDisplacementsInput GetFeaDisplacementsInput(string displacemenId)
        {
            // The row is wrapped as found, with no null check, so an unknown id produces an input
            // object that holds null.
            return new FeaDisplacementsInput(GetCrossSecetionPostionRow(displacemenId));
        }

        public IEnumerable<string> GetFatigueLoadingConditions()
        {
            // UpdateCsis runs first so that CompAndLoads reflects the current compartments and
            // loads before fatigue conditions are read from it.
            _workspaceFacade.CompartmentsAndLoads.UpdateCsis();
            return RelDeflUtil.GetLoadConditionsForFatigue( _workspaceFacade.CompartmentsAndLoads.CsisShip.CompAndLoads, GetLoadConditionType());
        }

        /// <summary>
        /// The rule flags are checked in order, so CSR-H wins if several are set. Both the GalreTo
        /// rules and the ObbeBex offshore rules map to GALRETO, and anything else maps to
        /// Undefined.
        /// </summary>
        private LoadConditionTypeEnum GetLoadConditionType()
        {
            if (_workspaceFacade.ShipData.ApplicableRules.IsCsrH)
                return LoadConditionTypeEnum.CSR_H;

            if (_workspaceFacade.ShipData.ApplicableRules.IsGalreTo)
                return LoadConditionTypeEnum.GALRETO;

            if(_workspaceFacade.ShipData.ApplicableRules.IsObbeBexOffshore)
                return LoadConditionTypeEnum.GALRETO;

            return LoadConditionTypeEnum.Undefined;
        }

        /// <summary>
        /// Loads the displacements and writes add a new displacement in the UI.
        /// </summary>
        public void WriteDisplacements(CrossSectionPart crossSectionPart, string name, string sinFile, string unit, double tolerance, double xAft, double xTbhd, double xFwd, Dictionary<string, string[]> loadingConditionSelectedLoadCases)
        {
            // Keeps appending until the name is unique. For example, if "Frame 5" and "Frame
            // 5(Duplicate)" both exist, the name becomes "Frame 5(Duplicate)(Duplicate)".
            while (CrossSectionPositionRows.Select(a => a.Name).ToArray().Contains(@name))
                name += "(Duplicate)";

            try
            {
                // The new row must exist before load cases and stiffeners are added, because both
                // are linked to it.
                AnalysisModelDS.CrossSectionPositionRow addedRow = _analysisModelFacade.AddCrossSectionPositionRow(name, sinFile, crossSectionPart.ScriptableName, unit, tolerance, xAft, xTbhd, xFwd, crossSectionPart.ScriptableName);
                AddLoadCases(loadingConditionSelectedLoadCases, addedRow);
                AddStiffeners(crossSectionPart, sinFile, unit, tolerance, addedRow, xAft, xTbhd, xFwd);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                // RejectChanges undoes every pending change since the last AcceptChanges, not only
                // the rows added by this call. AcceptChanges is called from
                // FeaResultsAttachment.Save.
                _analysisModel.RejectChanges();
                throw;
            }

            WriteChanges();
        }

    
        /// <summary>
        /// Rewrites the existing position row in place, so its ScriptID is kept. It then discards
        /// all FEA result, stiffener and load-case rows for that id and rebuilds them from the
        /// given inputs and SIN file.
        /// </summary>
        public void UpdateDisplacements(FeaDisplacementsInput feaDisplacementsInput, CrossSectionPart crossSectionPart, string name, string sinFile, string unit, double tolerance, double xAft, double xTbhd, double xFwd, Dictionary<string, string[]> loadingConditionSelectedLoadCases)
        {
            try
            {
                // Only for unit "m" are the three x positions divided by 1000 before they are
                // stored and passed to AddStiffeners; for example, an xTbhd of 12500 becomes 12.5.
                // WriteDisplacements stores the positions as given.
                if (unit == "m")
                {
                    xAft /= 1000;
                    xTbhd /= 1000;
                    xFwd /= 1000;
                }

                AnalysisModelDS.CrossSectionPositionRow crossSectionPositionRow = feaDisplacementsInput.CrossSectionPositionRow;
                crossSectionPositionRow.Name = name;
                crossSectionPositionRow.SINFile = sinFile;
                crossSectionPositionRow.Unit = unit;
                crossSectionPositionRow.Tolerance = tolerance;
                crossSectionPositionRow.rScantling = crossSectionPart.ScriptableName;
                crossSectionPositionRow.XAft = xAft;
                crossSectionPositionRow.XTbhd = xTbhd;
                crossSectionPositionRow.XFwd = xFwd;
                // The ScriptID is captured so the dependent rows can be filtered by it.
                string displacementId = crossSectionPositionRow.ScriptID;

                // Old FEA results are removed before the stiffeners that produced them are
                // rebuilt.
                DeleteFeaResults(displacementId);

                // Rows from both dependent tables are gathered first and then marked deleted in
                // one pass.
                List<DataRow> rowsToBeDeleted = new List<DataRow>();
                rowsToBeDeleted.AddRange(_analysisModel.Stiffener.Select("rCrossSectionPosition='" + EscapeFilterValue(displacementId) + "'"));
                rowsToBeDeleted.AddRange(_analysisModel.CSRH_LoadCases.Select("CrossSectionPosition_ScriptID='" + EscapeFilterValue(displacementId) + "'"));

                foreach (DataRow dataRow in rowsToBeDeleted)
                {
                    dataRow.Delete();
                }

                // New rows are added alongside the deleted ones. Until AcceptChanges is called,
                // the data set holds both sets of rows, with the old ones in the Deleted state.
                AddLoadCases(loadingConditionSelectedLoadCases, crossSectionPositionRow);
                AddStiffeners(crossSectionPart, sinFile, unit, tolerance, crossSectionPositionRow, xAft, xTbhd, xFwd);
                WriteChanges();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                _analysisModel.RejectChanges();
                throw;
            }
        }

        /// <summary>
        /// Deletes displacments and <see cref="AnalysisModelDS.StiffenerRow"/>, <see cref="AnalysisModelDS.FeaResultRow"/> and <see cref="AnalysisModelDS.CSRH_LoadCasesRow"/> associated with it.
        /// </summary>
        /// <param name="displacementId">Displacment id.</param>
        public void DeleteDisplacements(string displacementId)
        {
            // An unknown id raises an ApplicationException inside the try block, so the data set
            // is also rolled back before that exception is rethrown.
            try
            {
                AnalysisModelDS.CrossSectionPositionRow crossSectionPositionRow = GetCrossSecetionPostionRow(displacementId);

                if (crossSectionPositionRow == null)
                    throw new ApplicationException("Could not found diplacement id " + displacementId + ".");

                DeleteFeaResults(displacementId);

                List<DataRow> rowsToBeDeleted = new List<DataRow>();
                rowsToBeDeleted.AddRange(_analysisModel.Stiffener.Select("rCrossSectionPosition='" + EscapeFilterValue(displacementId) + "'"));
                rowsToBeDeleted.AddRange(_analysisModel.CSRH_LoadCases.Select("CrossSectionPosition_ScriptID='" + EscapeFilterValue(displacementId) + "'"));
                // The position row is added last, so its dependent rows are marked deleted before
                // it.
                rowsToBeDeleted.Add(crossSectionPositionRow);

                foreach (DataRow dataRow in rowsToBeDeleted)
                {
                    dataRow.Delete();
                }

                WriteChanges();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                _analysisModel.RejectChanges();
                throw;
            }
        }

        /// <summary>
        /// Rows are only marked Deleted here; they stay in the table until AcceptChanges is called.
        /// </summary>
        private void DeleteFeaResults(string displacementId)
        {
            foreach (var dataRow in _analysisModel.FeaResult.Select("rCrossSectionPosition='" + EscapeFilterValue(displacementId) + "'"))
            {
                dataRow.Delete();
            }
        }

        /// <summary>
        /// Keeps the position, stiffener and load-case rows. It only replaces the FEA results,
        /// re-reading them from the SIN file path and unit stored on the position row.
        /// </summary>
        public void ReloadDisplacements(string displacementId, CrossSectionPart crossSectionPart)
        {
            try
            {
                DeleteFeaResults(displacementId);

                AnalysisModelDS.CrossSectionPositionRow crossSectionPositionRow = GetCrossSecetionPostionRow(displacementId);
                CrossSectionWrapper crossSectionWrapper = CrossSectionWrapper.Wrap(crossSectionPart);
                BindingList<GALDALOR.Common.Message> messages = new BindingList<GALDALOR.Common.Message>();
                // One SifToolFacade is opened per call on the stored SIN file and disposed when
                // all stiffeners have been read.
                using (SifToolFacade sifToolFacade = new SifToolFacade(crossSectionPositionRow.SINFile))
                {
                    foreach (MPanel panel in crossSectionWrapper.CrossSection.Panels)
                    {
                        foreach (MStiffener stiffener in panel.Stiffeners)
                        {
                            // One LoadDisplacements call is made per stiffener of every panel. The
                            // load-condition type is recomputed on each call.
                            sifToolFacade.LoadDisplacements(stiffener, panel, _analysisModel, crossSectionPositionRow, crossSectionPositionRow.Unit, _workspaceFacade.CompartmentsAndLoads.CsisShip.CompAndLoads, GetLoadConditionType(), messages);
                        }
                    }
                }

                WriteChanges();
                // Messages gathered while reading are only written to the console. They do not
                // cause a failure or a rollback.
                foreach (var message in messages)
                {
                    Console.WriteLine(message);
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                _analysisModel.RejectChanges();
                throw;
            }
        }

        public void WriteChanges()
        {
            // No need to save here: the results are kept in a workspace attachment which is saved together with the project.
        }

        /// <summary>
        /// For each stiffener, this adds a Stiffener row linked to the position row and then loads
        /// that stiffener's displacements from the SIN file.
        /// </summary>
        private void AddStiffeners(CrossSectionPart crossSectionPart, string sinFile, string unit, double tolerance, AnalysisModelDS.CrossSectionPositionRow addedRow, double xAft, double xTbhd, double xFwd)
        {
            CrossSectionWrapper crossSectionWrapper = CrossSectionWrapper.Wrap(crossSectionPart);
            BindingList<GALDALOR.Common.Message> messages = new BindingList<GALDALOR.Common.Message>();
            using (SifToolFacade sifToolFacade = new SifToolFacade(sinFile))
            {
                foreach (MPanel panel in crossSectionWrapper.CrossSection.Panels)
                {
                    foreach (MStiffener stiffener in panel.Stiffeners)
                    {
                        // Y and Z are kept as they are when the unit is "mm" and divided by 1000
                        // for any other unit; for example, a Y of 2400 becomes 2.4.
                        double y = unit == "mm" ? stiffener.Position.Y : (stiffener.Position.Y / 1000.0);
                        double z = unit == "mm" ? stiffener.Position.Z : (stiffener.Position.Z / 1000.0);
                        _analysisModel.Stiffener.AddStiffenerRow(stiffener.ScriptId, panel.ScriptId, addedRow, xAft, xTbhd, xFwd, y, z, tolerance);
                        sifToolFacade.LoadDisplacements(stiffener, panel, _analysisModel, addedRow, unit, _workspaceFacade.CompartmentsAndLoads.CsisShip.CompAndLoads, GetLoadConditionType(), messages);
                    }
                }
            }

            foreach (var message in messages)
            {
                Console.WriteLine(message);
            }
        }

        /// <summary>
        /// Adds one CSRH_LoadCases row per loading condition, using the dictionary key as the name
        /// and linking the row to the position row.
        /// </summary>
        private void AddLoadCases(Dictionary<string, string[]> loadingConditionSelectedLoadCases, AnalysisModelDS.CrossSectionPositionRow addedRow)
        {
            foreach (var keyValuePair in loadingConditionSelectedLoadCases)
            {
                string name = keyValuePair.Key;

                var loadCases = keyValuePair.Value;

                // Reads indices 0 through 16, so every value array needs at least 17 entries or an
                // IndexOutOfRangeException is thrown.
                _analysisModel.CSRH_LoadCases.AddCSRH_LoadCasesRow(
                    loadCases[0], loadCases[1],
                    loadCases[2], loadCases[3],
                    loadCases[4], loadCases[5],
                    loadCases[6], loadCases[7],
                    loadCases[8], loadCases[9],
                    loadCases[10], loadCases[11],
                    loadCases[12], loadCases[13],
                    loadCases[14], loadCases[15],
                    loadCases[16], name, addedRow);
            }
        }

        /// <summary>
        /// Returns one entry per load-case row of the displacement, keyed by LCID, each mapping 17
        /// column names to their stored values. ToDictionary throws if two rows for the same
        /// displacement share an LCID.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetLoadingConditionsLoadCases(string displacementId)
        {
            return _analysisModel.CSRH_LoadCases.Select("CrossSectionPosition_ScriptID='" + EscapeFilterValue(displacementId) + "'").OfType<AnalysisModelDS.CSRH_LoadCasesRow>().ToDictionary(loadingCondition => loadingCondition.LCID, loadingCondition => new Dictionary<string, string>
            {
                {"HSM_1",loadingCondition.HSM_1},
                {"HSM_2",loadingCondition.HSM_2},
                {"FSM_1",loadingCondition.FSM_1},
                {"FSM_2",loadingCondition.FSM_2},
                {"BSR_1P",loadingCondition.BSR_1P},
                {"BSR_2P",loadingCondition.BSR_2P},
                {"BSR_1S",loadingCondition.BSR_1S},
                {"BSR_2S",loadingCondition.BSR_2S},
                {"BSP_1P",loadingCondition.BSP_1P},
                {"BSP_2P",loadingCondition.BSP_2P},
                {"BSP_1S",loadingCondition.BSP_1S},
                {"BSP_2S",loadingCondition.BSP_2S},
                {"OST_1P",loadingCondition.OST_1P},
                {"OST_2P",loadingCondition.OST_2P},
                {"OST_1S",loadingCondition.OST_1S},
                {"OST_2S",loadingCondition.OST_2S},
                {"Static", loadingCondition.Static}
            });
        }

        /// <summary>
        /// Gets <see cref="FeaDisplacement"/>'s for a given displacement.
        /// </summary>
        /// <param name="displacementId">The displacement id.</param>
        public IEnumerable<FeaDisplacement> GetFeaDisplacements(string displacementId)
        {
            // The DataTable filter runs at call time, but the wrapping is deferred. Each
            // FeaDisplacement refers to the live row, so setting UseInCalculations writes back
            // into this data set.
            return _analysisModel.FeaResult.Select("rCrossSectionPosition='" + EscapeFilterValue(displacementId) + "'").Select(dataRow => new FeaDisplacement((AnalysisModelDS.FeaResultRow) dataRow));
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside the quoted literal of a DataTable
        /// filter; for example, "A'1" becomes "A''1". A null value concatenates as an empty string,
        /// so it matches an empty id.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Disposing the facade disposes the shared data set held in
        /// MCrossSection.RelDeflFeaResults. The next GetInstance then builds a new facade over
        /// whatever the attachment returns.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;

            _analysisModel?.Dispose();
            _isDisposed = true;
        }
    }
}
