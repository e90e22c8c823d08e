/*
 * Carries the settings of one WADAM run on top of the generic Sesam context: FEM content strings,
 * FEM models and files, output file naming, and switches for input generation and execution.
 * Properties marked XmlIgnore are left out when the context is XML-serialized. XmlInclude lets
 * FemModel entries be serialized.
 */
namespace OBBEBEX.Sesam.Commons.ExecutionModel {
  using GALDALOR.Sesam.Commons.ExecutionModel;

  using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;

  using System;
  using System.Collections.Generic;
  using System.Xml.Serialization;

  [Serializable]
  [XmlType]
  [XmlInclude(typeof(FemModel))]
  public class WadamAnalysisContext : SesamExecutableContext {
    public string Wadam1FemContentData {
      get;
      set;
    }

    [XmlIgnore]
    public string Wadam1FemContentAll {
      get;
      set;
    }

    public string OffbodyPointsFemContent {
      get;
      set;
    }

    public string GlobalResponseFilePrefix {
      get;
      set;
    }
    public string LoadTransferFilePrefix {
      get;
      set;
    }

    public string OutputFileDirectory {
      get;
      set;
    }

    public string OutputFileOperation {
      get;
      set;
    }

    /// <summary>
    /// Checked by WadamBaseTask before it moves the save-restart file; defaults to true.
    /// </summary>
    public bool GenerateInputFile {
      get;
      set;
    } = true;

    /// <summary>
    /// When false, WadamBaseTask skips copying FEM files and running the executable, and reports
    /// completion instead.
    /// </summary>
    public bool ExecuteWadam {
      get;
      set;
    } = true;

    public List<FemModel> FemModels {
      get;
      set;
    }

    [XmlIgnore]
    public List<string> FemConcepts {
      get;
      set;
    }

    public List<string> FemFiles {
      get;
      set;
    }

    [XmlIgnore]
    public string SaveRestartFileName {
      get;
      set;
    }

    [XmlIgnore]
    public bool UseSaveRestart {
      get;
      set;
    } = true;

    /// <summary>
    /// Sets the four output-file properties in one call, with no checks.
    /// </summary>
    public void SetOutputFileSettings(
      string globalResponseFilePrefix, string loadTransferFilePrefix,
      string outputFileDirectory, string outputFileOperation) {
      this.GlobalResponseFilePrefix = globalResponseFilePrefix;
      this.LoadTransferFilePrefix = loadTransferFilePrefix;
      this.OutputFileDirectory = outputFileDirectory;
      this.OutputFileOperation = outputFileOperation;
    }
  }
}
