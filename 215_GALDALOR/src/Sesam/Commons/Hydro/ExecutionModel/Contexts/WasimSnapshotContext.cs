using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ExecutionModel;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;

/// <summary>
/// Context for WASIM Snapshot to hold and manages the content of its input text file (snapshot.inp)
/// </summary>
/// <seealso cref="GALDALOR.Sesam.Commons.ExecutionModel.SesamExecutableContext" />
public class WasimSnapshotContext : SesamExecutableContext
{
    #region Private Variables

    /// <summary>
    /// Starts as false, so snapshots are not marked as time domain unless set.
    /// </summary>
    private bool _usingTDSnapshots;
    /// <summary>
    /// The file content and the file name are stored separately and are never derived from each
    /// other here; both start as null.
    /// </summary>
    private string _snapInp, _snapshotInputFile;
    /// <summary>
    /// Executing the snapshot step and generating its input file are independent flags, both false
    /// by default.
    /// </summary>
    private bool _executeWasimSnapshot;
    private bool _generateInputFile;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WasimSnapshotContext"/> class.
    /// </summary>
    public WasimSnapshotContext()
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets a value indicating whether using time domain snapshots.
    /// </summary>
    /// <value>
    ///   <c>true</c> if using time domain snapshots; otherwise, <c>false</c>.
    /// </value>
    public bool UsingTimeDomainSnapshots { get { return _usingTDSnapshots; } set { _usingTDSnapshots = value; } }


    /// <summary>
    /// Gets or sets the snapshot inp content data.
    /// </summary>
    /// <value>
    /// The snapshot inp content data.
    /// </value>
    public string SnapshotInpContentData { get { return _snapInp; } set { _snapInp = value; } }


    /// <summary>
    /// Gets or sets the name of the file.
    /// </summary>
    /// <value>
    /// The name of the snapshot file.
    /// </value>
    public string SnapshotFileName { get { return _snapshotInputFile; } set { _snapshotInputFile = value; } }


    /// <summary>
    /// Gets or sets a value indicating whether [execute wasim snapshot].
    /// </summary>
    /// <value>
    /// <c>true</c> if [execute wasim snapshot]; otherwise, <c>false</c>.
    /// </value>
    public bool ExecuteWasimSnapshot { get { return _executeWasimSnapshot; } set { _executeWasimSnapshot = value; } }


    /// <summary>
    /// Gets or sets a value indicating whether [generate input file].
    /// </summary>
    /// <value>
    /// <c>true</c> if [generate input file]; otherwise, <c>false</c>.
    /// </value>
    public bool GenerateInputFile { get { return _generateInputFile; } set { _generateInputFile = value; } }

    #endregion
}
