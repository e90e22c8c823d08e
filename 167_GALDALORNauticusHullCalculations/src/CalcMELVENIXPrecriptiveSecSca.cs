/*
 * Runs a section calculation on one cross-section XML file for a vessel position and records its
 * start and end in the vessel's default result file. Arguments resolves the input file and writes
 * the startup XML into the vessel's CrossSections activity folder rather than the temp folder.
 * OnHasStarted stores the result file path that OnHasEnded needs, so the end record depends on the
 * start hook having run first.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.Calculations
{
  public class CalcMELVENIXPrecriptiveSecSca : CalcBaseSectSca
  {
    #region Public Fields
    public const string NAME = "1A1 Precriptive SecSca";
    #endregion

    #region Private Fields
    private string _h5file;
    private string _startupXml = "";
    #endregion

    #region Constructor
    public CalcMELVENIXPrecriptiveSecSca()
    {
      Name = NAME;

      ExecutionParameters.Add("VesselId", true);
      ExecutionParameters.Add("XPos", true);
      ExecutionParameters.Add("CrossSectionXmlFile", true);
    }
    #endregion

    #region Properties
    public string VesselId
    {
      get { return (string)ExecutionParameters["VesselId"].Value; }
      set { ExecutionParameters["VesselId"].Value = value; }
    }

    public string XPos
    {
      get { return (string)ExecutionParameters["XPos"].Value; }
      set { ExecutionParameters["XPos"].Value = value; }
    }

    public string CrossSectionXmlFile
    {
      get { return (string)ExecutionParameters["CrossSectionXmlFile"].Value; }
      set { ExecutionParameters["CrossSectionXmlFile"].Value = value; }
    }

    #endregion

    #region Protected Methods
    protected override string Arguments()
    {
      // The folder is created when missing, because both a relative input file and the startup XML
      // are placed in it.
      string crossSectPath = LocalFileManager.GetLocalActivityFolder(VesselId, "CrossSections");
      DirectoryInfo rxsd = new DirectoryInfo(crossSectPath);
      if (!rxsd.Exists)
      {
        rxsd.Create();
      }

      StartUpXML s = new StartUpXML(VesselId, XPos);
      string file;
      // A relative name such as "frame50.xml" is resolved inside the CrossSections folder, while a
      // rooted path is used as given.
      if (!Path.IsPathRooted(CrossSectionXmlFile))
      {
        file = Path.Combine(rxsd.FullName, CrossSectionXmlFile);
      }
      else
      {
        file = CrossSectionXmlFile;
      }
      s.AddCommand("Calculate", file);

      s.AddCommand("CallingContext", CallingContext);

      s.ResultValue = 0; // fail
      s.ResultDescription = "No status is reported.";
      // The GUID in the name keeps repeated runs from overwriting each other's startup file in the
      // shared folder.
      _startupXml = Path.Combine(rxsd.FullName, "StartUp" + System.Guid.NewGuid().ToString() + ".xml");
      s.WriteXML(_startupXml);

      if (!_startupXml.Contains(" "))
      {
        return _startupXml;
      }

      return @"""" + _startupXml + @"""";
    }

    protected override void OnHasStarted()
    {
      // The path is kept in a field so the matching end record goes to the same file.
      _h5file = HullPath.DefaultH5ReportFile(VesselId);
      H5Utilities.WriteCalcSummaryStart(_h5file, VesselId, NAME, XPos);
    }

    protected override void OnHasEnded(bool ok)
    {
      // The end record is written only for a successful run whose result file exists. The field is
      // cleared either way, so an end without a new start writes nothing.
      if (ok && !string.IsNullOrEmpty(_h5file) && File.Exists(_h5file))
      {
        H5Utilities.WriteCalcSummaryEnd(_h5file, VesselId, NAME, XPos);
      }
      _h5file = null;
    }
    #endregion
  }
}
