/*
 * Gives one node of a workflow tree its calculations and drawings, read from a SQLite database,
 * and lets callers add, copy, move and remove calculations. Instances come from CreateTreeObject,
 * which looks up the node's type and returns either the owning project's Scope or a plain
 * TreeObject. Calculations and drawings are loaded eagerly by default, or lazily on first access
 * through their properties; a load flag stops each load from running twice. Each loaded
 * calculation's parent is resolved from the first field of its tree path, so loading one node can
 * create further TreeObject instances for its parents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public class TreeObject : ITreeObject, ITreeObjectAtomics
    {
        /// <summary>
        /// Used both as the single result row in CreateTreeObject and as the path field that holds
        /// the parent OID in FindParent.
        /// </summary>
        private const int TreeObjectIdNodeIndex = 0;
        // cache of machinery names
        private static readonly IList<string> machineryNames = MachineryService.LoadNauticusTools<CalculationTool>().Select(x => x.Name).ToList();
        private readonly IList<IAttachment> _attachments = new List<IAttachment>();
        private readonly IList<ICalculation> _calculations = new List<ICalculation>();
        private readonly IList<IDrawing> _drawings = new List<IDrawing>();
        private readonly IList<IMachineryFunction> _machineryFunctions = new List<IMachineryFunction>();
        /// <summary>
        /// Set only at the end of LoadCalculations, so a query that throws leaves it false and the
        /// next access to Calculations tries again.
        /// </summary>
        private bool _calculationsLoaded;
        private bool _drawingsLoaded;

        /// <summary>
        /// Protected, so outside code gets instances through CreateTreeObject; this overload always
        /// loads calculations and drawings at once.
        /// </summary>
        protected TreeObject(Guid oid) : this(oid, true) { }
        /// <summary>
        /// Passing false skips the database reads here; they then run on the first read of
        /// Calculations or Drawings.
        /// </summary>
        protected TreeObject(Guid oid, bool loadImmediately)
        {
            OID = oid;

            if (loadImmediately)
            {
                LoadCalculations();
                LoadDrawings();
            }
        }

        public Guid OID { get; protected set; }
        public IList<IAttachment> Attachments { get { return _attachments; } }
        /// <summary>
        /// Every member that goes through this property, including the AddCalculation overloads,
        /// DeleteComponent, IsParent and MoveCalculationTo, triggers the database load first if it
        /// has not run yet.
        /// </summary>
        public IList<ICalculation> Calculations
        {
            get
            {
                if (!_calculationsLoaded)
                {
                    LoadCalculations();
                }

                return _calculations;
            }
        }
        public IList<IDrawing> Drawings
        {
            get
            {
                if (!_drawingsLoaded)
                {
                    LoadDrawings();
                }

                return _drawings;
            }
        }
        public IList<IMachineryFunction> Functions { get { return _machineryFunctions; } }
        /// <summary>
        /// Builds a new list on each call by casting every calculation with as, so any entry that
        /// does not implement ILightCalculation appears as null rather than being dropped.
        /// </summary>
        public IList<ILightCalculation> LightCalculations
        {
            get
            {
                return
                    Calculations.Select(calculation => calculation as ILightCalculation)
                        .ToList();
            }
        }
        public bool IsFreehandFunction { get { throw new NotImplementedException(); } }
        public bool IsTemplateFunction { get { throw new NotImplementedException(); } }
        public bool IsComponent { get { throw new NotImplementedException(); } }

        /// <summary>
        /// Takes the OID as a string; new Guid throws if it is not a valid GUID, even when no row
        /// matched. With zero rows or more than one row the node type stays Unknown and a plain
        /// TreeObject is returned.
        /// </summary>
        public static TreeObject CreateTreeObject(string oid)
        {
            var parameters = new Dictionary<string, object> { { "@TreeObjectID", oid } };
            using (var data = SqliteDataAccess.ExecuteTable("SELECT OID AS TreeObjectID, Path, Type AS NodeType FROM TreeObject WHERE OID = @TreeObjectID;", null, parameters))
            {
                var nodeType = TreeNodeType.Unknown;
                if (data.Rows.Count == 1)
                {
                    // The second argument is the default ReadData returns when the column holds no
                    // value.
                    nodeType = (TreeNodeType)SqliteDataAccess.ReadData(data.Rows[TreeObjectIdNodeIndex]["NodeType"], 4);
                }

                // A Scope node is replaced by the Scope of its project when Scope.FindProject
                // finds one; if the project is not found, the code falls through and returns a
                // plain TreeObject.
                if (nodeType == TreeNodeType.Scope)
                {
                    var project = Scope.FindProject(new Guid(oid)) as ProjectObject;
                    if (project != null)
                    {
                        return (Scope)project.Scope;
                    }
                }

                // Uses the loading constructor, so this call runs both database loads for the new
                // node before returning.
                return new TreeObject(new Guid(oid));
            }
        }

        public IMachineryFunction DuplicateFunction(IMachineryFunction functions)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reading Calculations first makes sure the stored calculations are loaded, so the new one
        /// is added after them. The new calculation gets a fresh TreeObjectId and this node as its
        /// parent, but nothing is written to the database here.
        /// </summary>
        public ICalculation AddCalculation(string calculation)
        {
            var c = new CalculationObject();
            c.Name = calculation;
            c.ParentNode = this;
            c.TreeObjectId = Guid.NewGuid();
            Calculations.Add(c);
            return c;
        }
        /// <summary>
        /// Accepts only CalculationObject instances and refuses one whose OID is already in the
        /// list; both cases throw NotImplementedException.
        /// </summary>
        public ICalculation AddCalculation(ICalculation calculation)
        {
            if (!(calculation is CalculationObject))
            {
                throw new NotImplementedException("Not Implemented when Calculation is null");
            }
            if(!Calculations.Any(c => c.OID == calculation.OID))
            {
                Calculations.Add(calculation);
                return calculation;
            }
            throw new NotImplementedException("Not Implemented when Calculation already exists");
        }
        public IAttachment AddAttachment(IAttachment attachment)
        {
            throw new NotImplementedException();
        }
        public IAttachment AddAttachment(string file)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Goes through Drawings, so the stored drawings are loaded before the removal; only the
        /// in-memory list changes.
        /// </summary>
        public void DeleteDrawing(IDrawing drawing)
        {
            Drawings.Remove(drawing);
        }

        public void AddComponent(ITreeObject obj)
        {
            throw new NotImplementedException();
        }

        public void RemoveComponent(Guid oid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Looks only among this node's calculations: the first with a matching OID is removed from
        /// the list, and an OID that matches nothing is ignored.
        /// </summary>
        public void DeleteComponent(Guid oid)
        {
            var toDelete = Calculations.FirstOrDefault(c => c.OID == oid);
            if (toDelete != null)
            {
                Calculations.Remove(toDelete);
            }
        }

        /// <summary>
        /// The name must be an existing file path, otherwise FileNotFoundException is thrown. The
        /// drawing is added to the backing list directly, without going through the Drawings
        /// property.
        /// </summary>
        public IDrawing AddDrawing(string name)
        {
            if (!File.Exists(name))
            {
                throw new FileNotFoundException(string.Format("Drawing File: {0} is not found.", name), name);
            }

            var drawing = DrawingObject.CreateDrawing(name);
            _drawings.Add(drawing);
            return drawing;
        }

        public IMachineryFunction AddFunction(string longname, string shortname, string iconkey)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a new array copy of Functions, so changes to the array do not affect this node.
        /// </summary>
        public IMachineryFunction[] GetFunctions(bool refresh = true)
        {
            return Functions.ToArray();
        }
        /// <summary>
        /// True when the OID is one of this node's own calculations, or when any machinery function
        /// reports it as its child through its own IsParent.
        /// </summary>
        public bool IsParent(Guid oid)
        {
            return Calculations.Any(x => x.OID == oid) || Functions.Any(x => x.IsParent(oid));
        }

        /// <summary>
        /// A path holds space-separated OIDs with the parent first; a path with a single field, or
        /// an empty one, has no parent and gives null. Example: "A C" splits into two fields, so A
        /// is the parent; if A is this node's OID (any letter case), this instance is reused
        /// instead of creating a new one.
        /// </summary>
        private TreeObject FindParent(string path)
        {
            var fields = path.Split(' ');
            if (fields.Length > 1)
            {
                var parentId = fields[TreeObjectIdNodeIndex].Trim();
                if (parentId.Equals(OID.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return this;
                }

                // Creating the parent this way runs that node's own loads, which in turn resolve
                // the parents of its calculations.
                return CreateTreeObject(parentId);
            }

            return null;
        }

        private void LoadCalculations()
        {
            // Collects a description of every row that failed, so all of them can be reported
            // together after the loop.
            var failedCalc = new List<string>();
            if (_calculationsLoaded)
            {
                return;
            }

            // The LIKE pattern matches every tree object whose path contains this OID anywhere, so
            // calculations under those nodes are loaded as well as this node's own.
            var parameters = new Dictionary<string, object> { { "@TreeObjectID", "%" + OID.ToString() + "%" } };
            // LEFT JOINs keep a calculation even when it has no attachment, design code, society
            // or status type; those columns then come back empty and ReadData supplies the
            // defaults given.
            using (DataTable dt = SqliteDataAccess.ExecuteTable("SELECT calc.OID AS CalculationID, tree.OID AS TreeObjectID, calc.Name AS CalculationName, calc.DesignCodeID AS DesignCodeID, calc.ProgramID AS ProgramID, calc.ProductName AS ProductName, calc.ToolID AS ToolID, calc.ToolVersion AS ToolVersion, calc.Comments AS Comments, calc.Description AS Description, calc.History AS History, calc.ImportedBy AS ImportedBy, calc.IsActive AS IsActive, calc.LastModified AS LastModified, calc.LockedBy AS LockedBy, calc.ModifiedBy AS ModifiedBy, calc.OfflineBy AS OfflineBy, tree.Path AS Path, cc.FileName AS FileName, s.Name AS SocietyName, dc.Chapter AS Chapter, dc.Version AS Version, ct.CalculationTypeID AS CalculationTypeID, ct.TypeName AS CalculationTypeName FROM Calculation AS calc LEFT JOIN TreeObject AS tree ON calc.TreeObjectID = tree.OID LEFT JOIN Attachment AS cc ON calc.OID = cc.CalculationID LEFT JOIN DesignCode AS dc ON calc.DesignCodeID = dc.ID LEFT JOIN Society AS s ON dc.SocietyID = s.SocietyID LEFT JOIN CalculationType AS ct ON ct.CalculationTypeID = calc.Status WHERE tree.OID IN (SELECT OID FROM TreeObject WHERE Path LIKE @TreeObjectID);", null, parameters))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    var calcId = dr["CalculationID"].ToString();
                    var calcName = SqliteDataAccess.ReadData(dr["CalculationName"], string.Empty);
                    // Each row is parsed inside its own try block, so a corrupt row is logged and
                    // skipped while the remaining rows still load.
                    try
                    {
                        var calc = new CalculationObject
                        {
                            OID = new Guid(dr["CalculationID"].ToString()),
                            TreeObjectId = new Guid(dr["TreeObjectID"].ToString()),
                            Name = SqliteDataAccess.ReadData(dr["CalculationName"], string.Empty)
                        };

                        var designCode = SqliteDataAccess.ReadData(dr["DesignCodeID"], string.Empty);
                        // A design code is attached only when the DesignCodeID column is not
                        // blank; its Guid is set only if that text parses, otherwise the
                        // DesignCode keeps whatever id its constructor gives it.
                        if (!string.IsNullOrWhiteSpace(designCode))
                        {
                            var ruleEdition = new DesignCode(SqliteDataAccess.ReadData(dr["SocietyName"], string.Empty),
                                SqliteDataAccess.ReadData(dr["Chapter"], string.Empty),
                                SqliteDataAccess.ReadData(dr["Version"], string.Empty));
                            Guid result;
                            if (Guid.TryParse(designCode, out result))
                            {
                                ruleEdition.DesignCodeId = result;
                            }
                            calc.RuleEdition = ruleEdition;
                        }
                        else
                        {
                            calc.RuleEdition = null;
                        }
                        calc.ProgID = SqliteDataAccess.ReadData(dr["ProgramID"], string.Empty);
                        calc.ProductName = SqliteDataAccess.ReadData(dr["ProductName"], string.Empty);
                        calc.ToolVersion = SqliteDataAccess.ReadData(dr["ToolVersion"], string.Empty);
                        calc.Comments = SqliteDataAccess.ReadData(dr["Comments"], string.Empty);
                        calc.Description = SqliteDataAccess.ReadData(dr["Description"], string.Empty);
                        calc.HistoryXml = SqliteDataAccess.ReadData(dr["History"], string.Empty);
                        calc.ImportedBy = SqliteDataAccess.ReadData(dr["ImportedBy"], string.Empty);
                        // int.Parse throws when IsActive is empty or not a number, which sends the
                        // whole row to the failed list.
                        calc.IsActive = int.Parse(dr["IsActive"].ToString()) == 1;
                        // A missing LastModified is filled with the current time, so such a row
                        // looks freshly modified.
                        calc._lastModified = SqliteDataAccess.ReadData(dr["LastModified"], DateTime.Now);
                        calc.LockedBy = SqliteDataAccess.ReadData(dr["LockedBy"], string.Empty);
                        calc.OfflineBy = SqliteDataAccess.ReadData(dr["OfflineBy"], string.Empty);
                        calc.FileName = SqliteDataAccess.ReadData(dr["FileName"], string.Empty);
                        // A missing status type falls back to Draft.
                        calc.Status = (CalculationStatus)SqliteDataAccess.ReadData(dr["CalculationTypeID"], (int)CalculationStatus.Draft);
                        var tool = SqliteDataAccess.ReadData(dr["ToolID"], string.Empty);
                        var path = SqliteDataAccess.ReadData(dr["Path"], string.Empty);
                        calc.ParentNode = FindParent(path);
                        // Scope is set only when the resolved parent is itself an IScope;
                        // otherwise the as cast leaves it null.
                        calc.Scope = calc.ParentNode as IScope;

                        Guid guidResult;
                        // The tool type is chosen in order: a ToolID that parses as a Guid means
                        // Nauticus; otherwise a ProgID found in the cached machinery names means
                        // NonNauticus; anything else is Manual. For example, an empty ToolID with
                        // an unknown ProgID gives Manual.
                        if (Guid.TryParse(tool, out guidResult))
                        {
                            calc.ToolType = ToolType.Nauticus;
                        }
                        else if (machineryNames.Contains(calc.ProgID))
                        {
                            calc.ToolType = ToolType.NonNauticus;
                        }
                        else
                        {
                            calc.ToolType = ToolType.Manual;
                        }
                        // When the signature matches no employee, the current logon user is
                        // recorded as the modifier.
                        calc._modifiedBy = Utility.GetEmployeeBySignature(SqliteDataAccess.ReadData(dr["ModifiedBy"], string.Empty))
                                           ?? Utility.LogonUser;
                        _calculations.Add(calc);
                    }
                    catch (Exception e)
                    {
                        new Logger().Error(typeof (TreeObject),
                            "Failed to load calculation [OID = " + calcId + ", Name = " + calcName + "]", e);
                        failedCalc.Add("Calculation [Name = " + calcName + ", OID = " + calcId + "]");
                    }
                }
            }

            // The message box is modal and is shown only after every row has been tried.
            if (failedCalc.Count > 0)
            {
                MessageBox.Show(
                    "Below calculation(s) failed to load due to data corrupted: \n" + string.Join("\n", failedCalc),
                    "Error Loading Calculations", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            _calculationsLoaded = true;
        }

        private void LoadDrawings()
        {
            // Unlike LoadCalculations, no row is caught here, so a bad DrawingID stops the loop
            // and leaves the flag unset.
            if (_drawingsLoaded)
            {
                return;
            }

            var parameters = new Dictionary<string, object>
            {
                {
                    "@TreeObjectID", "%" + OID.ToString() + "%"
                }
            };

            // Uses the same contains-this-OID path match as LoadCalculations, so drawings of
            // descendant nodes are included too.
            using (var dt = SqliteDataAccess.ExecuteTable("SELECT DrawingID AS DrawingID, Content AS Content, Description AS Description, DisplayName AS DisplayName, FileName AS FileName, Orientation AS Orientation, Revision AS Revision, DrawingNumber AS DrawingNumber FROM Drawing WHERE TreeObjectID IN (SELECT OID From TreeObject WHERE Path LIKE @TreeObjectID);", null, parameters))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    var drawing = new DrawingObject(new Guid(dr["DrawingID"].ToString()));
                    drawing.Description = SqliteDataAccess.ReadData(dr["Description"], string.Empty);
                    drawing.DisplayName = SqliteDataAccess.ReadData(dr["DisplayName"], string.Empty);
                    // The drawing name is copied from the display name, since the query reads no
                    // separate name column.
                    drawing.DrawingName = drawing.DisplayName;
                    drawing.DrawingNumber = SqliteDataAccess.ReadData(dr["DrawingNumber"], string.Empty);
                    // A null Orientation column gives the enum's default value.
                    drawing.DrawingOrientation = SqliteDataAccess.ReadData(dr["Orientation"], default(DrawingOrientation));
                    drawing.DrawingRevision = SqliteDataAccess.ReadData(dr["Revision"], string.Empty);
                    drawing.FileName = SqliteDataAccess.ReadData(dr["FileName"], string.Empty);
                    // A null Content reads as null data.
                    drawing.Data = dr["Content"] as byte[];
                    _drawings.Add(drawing);
                }
            }
            _drawingsLoaded = true;
        }

        #region ITreeObject Members

        public ICalculation AddCalculation(NauticusTool tool, string calcName, string calcRef, CalculationStatus status, string description,
                                           IDesignCode designCode)
        {
            throw new NotImplementedException();
        }

        public ICalculation AddCalculation(ICalculationTool tool, string calcName, string calcRef, CalculationStatus status,
                                           string description, IDesignCode designCode)
        {
            throw new NotImplementedException();
        }

        public ICalculation AddCalculation(string calcFile, string calcName, string calcRef, CalculationStatus status,
                                           string description, IDesignCode designCode)
        {
            throw new NotImplementedException();
        }

        public void DeleteTreeObject()
        {
            throw new NotImplementedException();
        }

        public void EditTreeObject(string newLongName, string newShortName, string newIconKey)
        {
            throw new NotImplementedException();
        }

        public ITreeObject AddTreeObject(string longname, string shortname, string iconkey)
        {
            throw new NotImplementedException();
        }

        public void MoveTreeObject(ITreeObject oldParent, ITreeObject newParent)
        {
            throw new NotImplementedException();
        }

        public ICalculation ImportCalculation(string filename, string calcName = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The work runs on a thread-pool thread, so the add to Calculations, which may also
        /// trigger the first load, happens off the caller's thread. The copy gets a new
        /// TreeObjectId and this node as its parent, whatever node is passed as parent.
        /// </summary>
        public async Task<ICalculation> CopyCalculationAsync(ITreeObject parent, string calcName, ICalculation refCalc)
        {
            return await Task.Run(() =>
                                  {
                                      var newCalc = new CalculationObject();
                                      newCalc.Name = calcName;
                                      newCalc.ParentNode = this;
                                      newCalc.TreeObjectId = Guid.NewGuid();
                                      // Copies the data of the reference calculation into the new
                                      // object before the status is reset below.
                                      newCalc.CopyCalculationData(refCalc, true);
                                      // set the copied calc status to Draft rather than reference calc status 
                                      newCalc.Status = CalculationStatus.Draft;
                                      Calculations.Add(newCalc);
                                      // The new calculation is handed to the background saver as
                                      // an add, so the database write follows the in-memory
                                      // change.
                                      new BackgroundSaving().Save("Copy calculation", newCalc, SavingType.Add);
                                      return newCalc;
                                  });
        }

        /// <summary>
        /// Returns false, and changes nothing, when the calculation is not among this node's
        /// calculations, the target is null, or the target already holds a calculation with that
        /// OID. Reading the target's Calculations also loads them if needed.
        /// </summary>
        public bool MoveCalculationTo(Guid calculationOid, ITreeObject targetTreeObject)
        {
            var calculation = Calculations.FirstOrDefault(c => c.OID == calculationOid) as CalculationObject;
            if (calculation == null || targetTreeObject == null || targetTreeObject.Calculations.Any(c => c.OID == calculationOid))
            {
                return false;
            }

            // The first field of the calculation's own tree object path names its parent.
            var parameters = new Dictionary<string, object>
            {
                { "@Path", targetTreeObject.OID + " " + calculation.TreeObjectId },
                { "@TreeObjectID", calculation.TreeObjectId.ToString() }
            };
            // The database path is updated before the in-memory lists; the remaining steps then
            // move the object from this node's list to the target's. Example: target OID A and
            // calculation tree object C give the path "A C", which FindParent later reads as
            // parent A.
            SqliteDataAccess.ExecuteNoQuery("UPDATE TreeObject SET Path = @Path WHERE OID = @TreeObjectID;", null, parameters);
            Calculations.Remove(calculation);
            calculation.ParentNode = targetTreeObject;
            // Scope follows the new parent and is null when the target is not an IScope.
            calculation.Scope = targetTreeObject as IScope;
            targetTreeObject.Calculations.Add(calculation);
            return true;
        }

        #endregion
    }
}
