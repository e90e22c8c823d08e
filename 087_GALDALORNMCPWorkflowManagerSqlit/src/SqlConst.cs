/*
 * Holds the SQL text for a SQLite store as compile-time string constants. The statements are
 * grouped by insert, delete, select and update. Alongside them sit the parameter names they bind
 * and the result-column names that readers use to pull values out of query results. A caller pairs
 * a statement with the Param constants whose text appears in its placeholders, so a placeholder
 * renamed in one string must be renamed in its Param constant too. Several selects rename columns
 * with AS, and the Col constants follow those aliases rather than the table columns, so some Col
 * names only fit some queries.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
	/// <summary>
	/// Explicit integer codes for kinds of tree node. The numbers carry the meaning, not the
	/// declaration order, so Calculation is 5 even though it is listed after Unknown. Changing a
	/// value changes the integer that any code stores or compares for that member.
	/// </summary>
	public enum TreeNodeType
	{
		Scope = 1,
		MachineryFunction = 2,
		Component = 3,
		Unknown = 4,
		Calculation = 5
	}

	/// <summary>
	/// Every member is const, so its text is copied into each calling assembly at build time, and a
	/// changed string only takes effect in callers that are rebuilt.
	/// </summary>
	public static class SqlConst
	{
		#region Vacuum

		/// <summary>
		/// SQLite's VACUUM rebuilds the database file to drop free pages, and SQLite refuses it
		/// while a transaction is open, so it has to run outside any BEGIN/COMMIT.
		/// </summary>
		public const string Vacuum = "VACUUM;";

		#endregion Vacuum

		#region Insert Statements

		/// <summary>
		/// INSERT OR ROLLBACK means that a constraint violation aborts this statement and rolls
		/// back the whole open transaction, not just this row; with no open transaction it behaves
		/// like a plain abort. DEPARTMENT matches ColDepartment, and SQLite identifiers are
		/// case-insensitive anyway.
		/// </summary>
		public const string InsertEmployeeBySignatureStatement =
			"INSERT OR ROLLBACK INTO Employee (FirstName, LastName, Signature, IsHistorical, IsOrgAdmin, IsToolAdmin, DEPARTMENT) " +
			"VALUES (@FirstName, @LastName, @Signature, @IsHistorical, @IsOrgAdmin, @IsToolAdmin, @Department);";

		public const string InsertDepartment =
			"INSERT OR ROLLBACK INTO Department (LongName, ShortName, IsHistorical) " +
			"VALUES (@LongName, @ShortName, @IsHistorical);";

		/// <summary>
		/// The caller supplies the OID, which SelectAllProjectsStatement later joins against
		/// Project.Manufacturer to get the name.
		/// </summary>
		public const string InsertManufacturer =
			"INSERT OR ROLLBACK INTO Manufacturer (OID, Name) VALUES (@OID, @Name);";

		/// <summary>
		/// Ties the project to a tree node through TreeObjectID, and SelectProjectIdByScopeId reads
		/// that link back; Manufacturer takes a manufacturer OID rather than a name.
		/// </summary>
		public const string InsertProjectStatement =
			"INSERT OR ROLLBACK INTO Project (OID, TreeObjectID, Folder, CreatedDate, Description, IsHistorical, " +
			"CompletedDate, Reference, Manufacturer, Category, Responsible, Parent) " +
			"VALUES (@OID, @TreeObjectID, @Folder, @CreatedDate, @Description, @IsHistorical, " +
			"@CompletedDate, @Reference, @Manufacturer, @Category, @Responsible, @Parent);";

		public const string InsertTreeNodeStatement =
			"INSERT OR ROLLBACK INTO TreeObject (OID, Path, Type) VALUES (@TreeObjectID, @Path, @Type);";

		/// <summary>
		/// A scope row is addressed by TreeObjectID in every scope statement here, so it shares the
		/// key of its TreeObject row.
		/// </summary>
		public const string InsertScopeStatement =
			"INSERT OR ROLLBACK INTO Scope (TreeObjectID, JobTitle, JobInformation) VALUES (@TreeObjectID, @JobTitle, @JobInformation);";

		public const string InsertSocietyStatement =
			"INSERT OR ROLLBACK INTO Society (SocietyID, Name) VALUES (@SocietyID, @SocietyName);";

		public const string InsertDesignCodeStatement =
			"INSERT OR ROLLBACK INTO DesignCode (ID, SocietyID, Chapter, Version) VALUES (@DesignCodeID, @SocietyID, @Chapter, @Version);";

		public const string InsertCalculationStatement =
			"INSERT OR ROLLBACK INTO Calculation (OID, TreeObjectID, Name, DesignCodeID, Status, ProgramID, ProductName, ToolID, ToolVersion, Comments, Description, History, ImportedBy, IsActive, LastModified, LockedBy, ModifiedBy, OfflineBy) " +
			"VALUES (@CalculationID, @TreeObjectID, @Name, @DesignCodeID, @CalculationTypeID, @ProgramID, @ProductName, @ToolID, @ToolVersion, @Comments, @Description, @History, @ImportedBy, @IsActive, @LastModified, @LockedBy, @ModifiedBy, @OfflineBy);";

		/// <summary>
		/// The row goes into Attachment, linked to its calculation by CalculationID; the Content
		/// and FileName that the calculation selects return come from these rows.
		/// </summary>
		public const string InsertCalculationContentStatement =
			"INSERT OR ROLLBACK INTO Attachment (AttachmentID, CalculationID, DisplayName, Description, FileName, LastModified, ModifiedBy, Content) " +
			"VALUES (@AttachmentID, @CalculationID, @DisplayName, @Description, @FileName, @LastModified, @ModifiedBy, @Content);";

		/// <summary>
		/// TreeObjectID links the drawing to a tree node; SelectDrawingsByTreeObjectId finds
		/// drawings through that node's Path.
		/// </summary>
		public const string InsertDrawingStatement =
			"INSERT OR ROLLBACK INTO Drawing (DrawingID, TreeObjectID, Content, Description, DisplayName, FileName, Orientation, Revision, DrawingNumber) " +
			"VALUES (@DrawingID, @TreeObjectID, @Content, @Description, @DisplayName, @FileName, @Orientation, @Revision, @DrawingNumber);";

		/// <summary>
		/// CheckoutStatus and CheckoutResponsible are set here and afterwards changed only by
		/// CheckinoutStatement, since UpdateToolInformationStatement leaves them alone.
		/// </summary>
		public const string InsertToolStatement =
			"INSERT OR ROLLBACK INTO Tool (ToolID, ToolType, ToolName, OriginalPath, CheckoutStatus, CheckoutResponsible, RuleReference, ToolDescription) " +
			"VALUES (@ToolID, @ToolType, @ToolName, @OriginalPath, @CheckoutStatus, @CheckoutResponsible, @RuleReference, @ToolDescription);";

		/// <summary>
		/// One row per version of a tool; Version decides which row the latest-version selects
		/// pick.
		/// </summary>
		public const string InsertToolContentStatement =
			"INSERT OR ROLLBACK INTO ToolContent (ToolContentID, ToolID, Version, RevisionDate, RevisionResponsible, RevisionDescription, Content) " +
			"VALUES (@ToolContentID, @ToolID, @Version, @RevisionDate, @RevisionResponsible, @RevisionDescription, @Content);";

		public const string InsertToolResponsibleStatement =
			"INSERT OR ROLLBACK INTO ToolResponsible (ToolResponsibleID, ToolID, ResponsibleUnit, RuleEdition) " +
			"VALUES (@ToolResponsibleID, @ToolID, @ResponsibleUnit,@RuleEdition);";

		/// <summary>
		/// Writes to the Engine table; EngineFileTypeID is the value SelectEnginesByType filters
		/// on.
		/// </summary>
		public const string InsertExcitationFileStatement =
			"INSERT OR ROLLBACK INTO Engine (EngineID, EngineFileTypeID, FileName, FileType, ModifiedBy, LastModified, EngineType, DataFormat, Content, Properties) " +
			"VALUES (@EngineID, @EngineFileTypeID, @FileName, @FileType, @ModifiedBy, @LastModified, @EngineType, @DataFormat, @Content, @Properties);";

		#endregion Insert Statements

		#region Delete Statements

		public const string DeleteTreeNodeStatement = "DELETE FROM TreeObject WHERE OID LIKE @TreeObjectID;";
		public const string DeleteProjectStatement = "DELETE FROM Project WHERE OID = @OID;";
		public const string DeleteScopeStatement = "DELETE FROM Scope WHERE TreeObjectID = @TreeObjectID;";
		/// <summary>
		/// Matches on the calculation OID only; the Attachment rows keyed by the same CalculationID
		/// are not named in this statement.
		/// </summary>
		public const string DeleteCalculationStatement = "DELETE FROM Calculation WHERE OID = @CalculationID;";
		public const string DeleteDrawingStatement = "DELETE FROM Drawing WHERE DrawingID = @DrawingID;";
		public const string DeleteToolStatement = "DELETE FROM Tool WHERE ToolID = @ToolID;";
		public const string DeleteEngineStatement = "DELETE FROM Engine WHERE EngineID = @EngineID;";

		#endregion Delete Statements

		#region Select Statements

		/// <summary>
		/// An aggregate always returns exactly one row, so an empty Employee table gives 0 rather
		/// than no rows.
		/// </summary>
		public const string CountEmployeeStatement = "SELECT COUNT(*) FROM Employee;";

		/// <summary>
		/// Same SQL as SelectAllEmployees, so both return identical rows.
		/// </summary>
		public const string SelectAllEmployeeStatement = "SELECT * FROM Employee;";

		/// <summary>
		/// With the LEFT JOIN, a design code whose SocietyID has no Society row still appears, with
		/// SocietyName NULL.
		/// </summary>
		public const string SelectAllDesignCodes = "SELECT dc.ID AS DesignCodeID, dc.SocietyID AS SocietyID, " +
		                                           "dc.Chapter AS Chapter, dc.Version AS Version, s.Name AS SocietyName " +
		                                           "FROM DesignCode AS dc " +
		                                           "LEFT JOIN Society s ON dc.SocietyID = s.SocietyID;";

		/// <summary>
		/// upper() on both sides makes the name match ignore ASCII case, so "abc" finds "ABC".
		/// Filtering on s.Name drops rows with no society, so the LEFT JOIN acts as an inner join
		/// here.
		/// </summary>
		public const string SelectDesignCodesBySociety = "SELECT dc.ID AS DesignCodeID, dc.SocietyID AS SocietyID, " +
		                                                 "dc.Chapter AS Chapter, dc.Version AS Version, s.Name AS SocietyName " +
		                                                 "FROM DesignCode AS dc " +
		                                                 "LEFT JOIN Society s ON dc.SocietyID = s.SocietyID " +
		                                                 "WHERE upper(s.Name) = upper(@SocietyName);";

		/// <summary>
		/// Both society name and chapter compare case-insensitively for ASCII; rows differing only
		/// in Version all come back.
		/// </summary>
		public const string SelectDesignCodesBySocietyAndChapter = "SELECT dc.ID AS DesignCodeID, dc.SocietyID AS SocietyID, " +
		                                                           "dc.Chapter AS Chapter, dc.Version AS Version, s.Name AS SocietyName " +
		                                                           "FROM DesignCode AS dc " +
		                                                           "LEFT JOIN Society s ON dc.SocietyID = s.SocietyID " +
		                                                           "WHERE upper(s.Name) = upper(@SocietyName) AND upper(dc.Chapter) = upper(@Chapter);";
		/// <summary>
		/// Returns the raw Manufacturer OID under the column name Manufacturer and no manufacturer
		/// name, unlike SelectAllProjectsStatement.
		/// </summary>
		public const string SelectProjectById = "SELECT OID, TreeObjectID, Folder, CreatedDate, Description, IsHistorical, CompletedDate, Reference, Manufacturer, Category, Responsible, Parent " +
		                                         "FROM Project WHERE OID = @OID;";
		public const string SelectCalculationsByTreeObjectId = "SELECT calc.OID AS CalculationID, tree.OID AS TreeObjectID, " +
		                                                        "calc.Name AS CalculationName, calc.DesignCodeID AS DesignCodeID, calc.ProgramID AS ProgramID, calc.ProductName AS ProductName, calc.ToolID AS ToolID, " +
		                                                        "calc.ToolVersion AS ToolVersion, calc.Comments AS Comments, calc.Description AS Description, calc.History AS History, calc.ImportedBy AS ImportedBy, " +
		                                                        "calc.IsActive AS IsActive, calc.LastModified AS LastModified, calc.LockedBy AS LockedBy, " +
		                                                        "calc.ModifiedBy AS ModifiedBy, calc.OfflineBy AS OfflineBy, tree.Path AS Path, " +
		                                                        "cc.FileName AS FileName, s.Name AS SocietyName, dc.Chapter AS Chapter, dc.Version AS Version, ct.CalculationTypeID AS CalculationTypeID, ct.TypeName AS CalculationTypeName " +
		                                                        "FROM Calculation AS calc " +
		                                                        "LEFT JOIN TreeObject AS tree ON calc.TreeObjectID = tree.OID " +
		                                                        "LEFT JOIN Attachment AS cc ON calc.OID = cc.CalculationID " +
		                                                        "LEFT JOIN DesignCode AS dc ON calc.DesignCodeID = dc.ID " +
		                                                        "LEFT JOIN Society AS s ON dc.SocietyID = s.SocietyID " +
		                                                        "LEFT JOIN CalculationType AS ct ON ct.CalculationTypeID = calc.Status " +
		                                                        "WHERE tree.OID IN (SELECT OID FROM TreeObject WHERE Path LIKE @TreeObjectID);";

		/// <summary>
		/// Yields one row per attachment of the calculation and no row when it has none.
		/// </summary>
		public const string SelectCalculationContentById = "Select Content FROM Attachment WHERE CalculationID = @CalculationID";
		/// <summary>
		/// Includes the Content blob but has no CalculationType join, so CalculationTypeID and
		/// CalculationTypeName are absent here. A calculation with several attachments returns
		/// several rows.
		/// </summary>
		public const string SelectCalculationById = "SELECT calc.OID AS CalculationID, calc.TreeObjectID AS TreeObjectID, calc.Name AS CalculationName, calc.DesignCodeID AS DesignCodeID, calc.ProgramID AS ProgramID, calc.ProductName AS ProductName, " +
		                                            "calc.ToolID AS ToolID, calc.ToolVersion AS ToolVersion, calc.Comments AS Comments, calc.Description AS Description, calc.History AS History, calc.ImportedBy AS ImportedBy, " +
		                                            "calc.IsActive AS IsActive, calc.LastModified AS LastModified, calc.LockedBy AS LockedBy, calc.ModifiedBy AS ModifiedBy, calc.OfflineBy AS OfflineBy, " +
		                                            "cc.Content AS Content, cc.FileName AS FileName, s.Name AS SocietyName, dc.Chapter AS Chapter, dc.Version AS Version " +
		                                            "FROM Calculation AS calc " +
		                                            "LEFT JOIN Attachment AS cc ON calc.OID = cc.CalculationID " +
		                                            "LEFT JOIN DesignCode AS dc ON calc.DesignCodeID = dc.ID " +
		                                            "LEFT JOIN Society AS s ON dc.SocietyID = s.SocietyID " +
		                                            "WHERE calc.OID = @CalculationID;";

		/// <summary>
		/// Reads only the four modification and lock columns, without the joins and content of
		/// SelectCalculationById.
		/// </summary>
		public const string SelectCalculationStateById = "SELECT LastModified AS LastModified, ModifiedBy AS ModifiedBy, LockedBy AS LockedBy, OfflineBy AS OfflineBy FROM Calculation WHERE OID = @CalculationID;";

		/// <summary>
		/// Uses the same Path LIKE pattern as SelectCalculationsByTreeObjectId; the drawing's
		/// TreeObjectID is not returned.
		/// </summary>
		public const string SelectDrawingsByTreeObjectId = "SELECT DrawingID AS DrawingID, Content AS Content, Description AS Description, " +
		                                                   "DisplayName AS DisplayName, FileName AS FileName, Orientation AS Orientation, Revision AS Revision, DrawingNumber AS DrawingNumber " +
		                                                   "FROM Drawing WHERE TreeObjectID IN (SELECT OID From TreeObject WHERE Path LIKE @TreeObjectID);";

		/// <summary>
		/// Gives one OID per project linked to the node, or no row if none is.
		/// </summary>
		public const string SelectProjectIdByScopeId = "SELECT OID FROM Project WHERE TreeObjectID = @TreeObjectID;";

		/// <summary>
		/// Here NodeType is the raw integer TreeObject.Type. In the scope selects, that integer is
		/// TypeID and NodeType is the joined NodeType.Type value instead.
		/// </summary>
		public const string SelectTreeObjectById = "SELECT OID AS TreeObjectID, Path, Type AS NodeType FROM TreeObject WHERE OID = @TreeObjectID;";

		/// <summary>
		/// Plain = compares with SQLite's default binary collation, so ShortName must match case
		/// exactly unless the column declares another collation.
		/// </summary>
		public const string SelectDepartmentViaShortName = "SELECT * FROM Department WHERE ShortName = @ShortName;";

		public const string SelectAllDepartments = "SELECT * FROM Department;";

		/// <summary>
		/// Case-insensitive for ASCII, so "ab" finds a row stored as "AB".
		/// </summary>
		public const string SelectEmployeeBySignatureStatement = "SELECT * FROM Employee WHERE upper(Signature) = upper(@Signature);";

		public const string SelectAllEmployees = "SELECT * FROM Employee;";

		public const string SelectAllManufacturers = "SELECT OID, Name FROM Manufacturer;";

		public const string SelectManufacturerById = "SELECT OID, Name FROM Manufacturer WHERE OID = @OID;";

		/// <summary>
		/// Matches the name ignoring ASCII case, like the society lookup below.
		/// </summary>
		public const string SelectManufacturerByName = "SELECT OID, Name FROM Manufacturer WHERE upper(Name) = upper(@Name);";

		public const string SelectSocietyByName = "SELECT SocietyID AS SocietyID, Name AS SocietyName FROM Society WHERE upper(Name) = upper(@SocietyName);";

		/// <summary>
		/// Unlike the upper() variants, all three comparisons are exact, so society name and
		/// chapter must match the stored case. SocietyID comes from s, which equals dc.SocietyID on
		/// every row the s.Name filter keeps.
		/// </summary>
		public const string SelectDesignCodeBySocietyChapterVersion = "SELECT dc.ID AS DesignCodeID, s.SocietyID AS SocietyID, s.Name AS SocietyName, " +
		                                                              "dc.Chapter AS Chapter, dc.Version AS Version " +
		                                                              "FROM DesignCode AS dc " +
		                                                              "LEFT JOIN Society AS s ON dc.SocietyID = s.SocietyID " +
		                                                              "WHERE s.Name = @SocietyName AND dc.Chapter = @Chapter AND dc.Version = @Version;";

		/// <summary>
		/// m.OID is returned as Manufacturer, so a project pointing at an OID with no Manufacturer
		/// row reads Manufacturer and ManufacturerName as NULL, even though p.Manufacturer holds a
		/// value.
		/// </summary>
		public const string SelectAllProjectsStatement = "SELECT p.OID AS OID, p.TreeObjectID AS TreeObjectID, p.Folder AS Folder, " +
		                                                 "p.CreatedDate AS CreatedDate, p.Description AS Description, p.IsHistorical AS IsHistorical, p.CompletedDate AS CompletedDate, p.Reference AS Reference, " +
		                                                 "p.Category AS Category, p.Responsible AS Responsible, p.Parent AS Parent, m.Name AS ManufacturerName, m.OID AS Manufacturer " +
		                                                 "FROM Project AS p LEFT JOIN Manufacturer AS m ON p.Manufacturer = m.OID;";

		/// <summary>
		/// Filters by the tree node OID bound through ParamOID. A node without a Scope row still
		/// returns, with JobTitle and JobInformation NULL.
		/// </summary>
		public const string SelectScopeById = "SELECT tree.OID AS OID, tree.Path AS Path, tree.Type AS TypeID, nt.Type AS NodeType, s.JobTitle AS JobTitle, s.JobInformation AS JobInformation " +
		                                       "FROM TreeObject AS tree LEFT JOIN NodeType AS nt ON tree.Type = nt.OID " +
		                                       "LEFT JOIN Scope AS s ON tree.OID = s.TreeObjectID " +
		                                       "WHERE tree.OID = @OID;";

		/// <summary>
		/// Starts from TreeObject, so every node of every Type yields at least one row, whether or
		/// not it has Scope data.
		/// </summary>
		public const string SelectAllScopes = "SELECT tree.OID AS OID, tree.Path AS Path, tree.Type AS TypeID, nt.Type AS NodeType, s.JobTitle AS JobTitle, s.JobInformation AS JobInformation " +
		                                      "FROM TreeObject AS tree LEFT JOIN NodeType AS nt ON tree.Type = nt.OID " +
		                                      "LEFT JOIN Scope AS s ON tree.OID = s.TreeObjectID;";
		/// <summary>
		/// Returns the full Content blob for each attachment row of the calculation.
		/// </summary>
		public const string SelectAttachmentsByCalculation = "SELECT AttachmentID AS AttachmentID, CalculationID AS CalculationID, DisplayName AS DisplayName, Description AS Description, " +
		                                                     "FileName AS FileName, LastModified AS LastModified, ModifiedBy AS ModifiedBy, Content AS Content FROM Attachment " +
		                                                     "WHERE CalculationID = @CalculationID;";

		/// <summary>
		/// Returns one row per tool, carrying the revision description and content of its highest
		/// ToolContent version. SQLite takes bare columns in a MAX aggregate from the row that
		/// holds the maximum, so for versions 1, 2 and 3 the values come from version 3 and the
		/// HAVING test holds. A tool with no ToolContent row has NULL for both tc.Version and MAX;
		/// NULL = NULL is not true, so that tool is left out.
		/// </summary>
		public const string SelectToolsStatement = "SELECT t.ToolID AS ToolID, t.ToolType AS ToolType, t.ToolName AS ToolName, t.OriginalPath AS OriginalPath, t.CheckoutStatus AS CheckoutStatus, t.CheckoutResponsible AS CheckoutResponsible, " +
                                                   "t.RuleReference AS RuleReference, t.ToolDescription AS ToolDescription, tc.RevisionDescription AS RevisionDescription, tc.Content AS Content FROM Tool AS t " +
                                                   "LEFT JOIN ToolContent AS tc ON t.ToolID = tc.ToolID " +
                                                   "GROUP BY t.ToolID HAVING tc.Version = MAX(tc.Version);";

		/// <summary>
		/// Groups on tc.ToolID, so ToolResponsible rows whose tool has no ToolContent fall into a
		/// NULL group that HAVING drops. Each remaining tool gives one row, with tr values taken
		/// from the highest-Version row under SQLite's bare-column rule, so a tool with several
		/// ToolResponsible rows returns only one of them.
		/// </summary>
		public const string SelectToolResponsibleStatement = "SELECT tr.ToolID as ToolID ,tr.ResponsibleUnit AS ResponsibleUnit, tr.RuleEdition AS RuleEdition FROM ToolResponsible AS tr " +
															 "LEFT JOIN ToolContent AS tc ON tr.ToolID = tc.ToolID " +
															 "GROUP BY tc.ToolID HAVING tc.Version = MAX(tc.Version);";

		/// <summary>
		/// Picks the newest content by sorting versions in descending order and keeping the first
		/// row. Unlike SelectToolsStatement, a tool with no ToolContent still returns one row with
		/// Content NULL, and an unknown ToolID returns none.
		/// </summary>
		public const string SelectToolByID = "SELECT t.ToolName AS ToolName, t.OriginalPath AS OriginalPath, tc.Content AS Content FROM Tool AS t " +
		                                     "LEFT JOIN ToolContent AS tc ON t.ToolID = tc.ToolID WHERE t.ToolID = @ToolID ORDER BY tc.Version DESC LIMIT 1;";

		/// <summary>
		/// Returns one row per calculation with that ProgramID, so several rows, possibly with
		/// different versions, can come back.
		/// </summary>
		public const string SelectToolVersionByProgamID = "SELECT ToolVersion FROM Calculation WHERE ProgramID = @ProgramID;";

		/// <summary>
		/// Newest version first, so the first row read is the current content.
		/// </summary>
		public const string SelectAllToolVersionsByToolID = "SELECT ToolContentID, Version, RevisionDate, RevisionResponsible, RevisionDescription, Content " +
		                                                    "FROM ToolContent WHERE ToolID = @ToolID ORDER BY Version DESC;";

		/// <summary>
		/// All revision dates for the tool, newest version first; the first row is the latest date.
		/// </summary>
		public const string SelectRevisionDateByTool = "SELECT RevisionDate FROM ToolContent WHERE ToolID = @ToolID ORDER BY Version DESC;";

		/// <summary>
		/// MAX over no rows still yields one row holding NULL, so a tool without content gives NULL
		/// rather than an empty result; for versions 1 and 4 it gives 4.
		/// </summary>
		public const string SelectLatestVersionByTool = "SELECT Max(Version) FROM ToolContent WHERE ToolID = @ToolID;";

		public const string SelectEnginesByType = "SELECT EngineID, EngineFileTypeID, FileName, FileType, ModifiedBy, LastModified, EngineType, " +
		                                           "DataFormat, Content, Properties FROM Engine WHERE EngineFileTypeID = @EngineFileTypeID;";

		/// <summary>
		/// Misc is a key/value table; a missing key gives an empty result, not a NULL row.
		/// </summary>
		public const string SelectPropertiesStatment = "SELECT Value AS Value FROM Misc WHERE Key = @Key";

		#endregion Select Statements

		#region Update Statements

		/// <summary>
		/// Matches Signature exactly, unlike the upper() comparison in
		/// SelectEmployeeBySignatureStatement, so the stored casing must be passed. A row stored as
		/// "AB" is found by the select with "ab", but this update with "ab" changes zero rows.
		/// </summary>
		public const string UpdateEmployeeBySignatureStatement =
			"UPDATE OR ROLLBACK Employee " +
			"SET FirstName = @FirstName, LastName = @LastName, IsHistorical = @IsHistorical, " +
			"IsOrgAdmin = @IsOrgAdmin, IsToolAdmin = @IsToolAdmin, DEPARTMENT = @Department WHERE Signature = @Signature;";

		/// <summary>
		/// Leaves TreeObjectID and CreatedDate as inserted. With no OR ROLLBACK clause, a
		/// constraint failure aborts only this statement under SQLite's default conflict handling.
		/// </summary>
		public const string UpdateProjectStatement =
			"UPDATE Project SET Folder = @Folder, Description = @Description, " +
			"IsHistorical = @IsHistorical, CompletedDate = @CompletedDate, Reference = @Reference, Manufacturer = @Manufacturer, Category = @Category, Responsible = @Responsible, Parent = @Parent WHERE OID = @OID;";

		/// <summary>
		/// Only the row with this OID changes. Rows whose Path begins with the old Path keep their
		/// text, and the Path LIKE selects match on the stored text.
		/// </summary>
		public const string UpdateTreeObjectStatement =
			"UPDATE TreeObject SET Path = @Path WHERE OID = @TreeObjectID;";

		public const string UpdateScopeStatement =
			"UPDATE Scope SET JobTitle = @JobTitle, JobInformation = @JobInformation WHERE TreeObjectID = @TreeObjectID;";

		/// <summary>
		/// Updates only an existing key; a missing key changes zero rows and inserts nothing.
		/// </summary>
		public const string UpdatePropertyStatement =
			"UPDATE Misc SET Value = @Value WHERE Key = @Key";

		public const string UpdateCalculationStatement =
			"UPDATE Calculation SET Name = @Name, ProductName = @ProductName, Status = @CalculationTypeID, DesignCodeID = @DesignCodeID, ProgramID = @ProgramID, ToolVersion = @ToolVersion, Comments = @Comments, " +
			"Description = @Description, History = @History, LastModified = @LastModified, LockedBy = @LockedBy, ModifiedBy = @ModifiedBy, OfflineBy = @OfflineBy " +
			"WHERE OID = @CalculationID;";

		/// <summary>
		/// Keyed by CalculationID rather than AttachmentID, so every attachment of the calculation
		/// receives the same content and metadata.
		/// </summary>
		public const string UpdateCalculationContentStatement =
			"UPDATE Attachment SET Content = @Content, FileName = @FileName, Description = @Description, DisplayName = @DisplayName, LastModified = @LastModified, ModifiedBy = @ModifiedBy " +
			"WHERE CalculationID = @CalculationID;";

		/// <summary>
		/// Touches only the history and modification stamp, leaving locks and content alone.
		/// </summary>
		public const string UpdateCalculationModifiedInfoStatement =
			"UPDATE Calculation SET History = @History, LastModified = @LastModified, ModifiedBy = @ModifiedBy " +
			"WHERE OID = @CalculationID;";

		public const string UpdateCalculationActiveStatement = "UPDATE Calculation SET IsActive = @IsActive WHERE OID = @CalculationID;";

		/// <summary>
		/// Content and TreeObjectID are not changed, so a drawing keeps its file bytes and its
		/// node.
		/// </summary>
		public const string UpdateDrawingStatement = "UPDATE Drawing SET Description = @Description, DisplayName = @DisplayName, FileName = @FileName, " +
		                                             "Orientation = @Orientation, Revision = @Revision, DrawingNumber = @DrawingNumber WHERE DrawingID = @DrawingID;";

		/// <summary>
		/// OriginalPath and the checkout columns are left as they are; checkout changes go through
		/// CheckinoutStatement.
		/// </summary>
		public const string UpdateToolInformationStatement = "UPDATE Tool SET ToolName = @ToolName, ToolDescription = @ToolDescription, ToolType = @ToolType, RuleReference = @RuleReference WHERE ToolID = @ToolID;";

		/// <summary>
		/// Only the row whose ToolID and Version both match changes; other versions keep their
		/// descriptions.
		/// </summary>
		public const string UpdateRevisionInformationStatement = "UPDATE ToolContent SET RevisionDescription = @RevisionDescription WHERE ToolID = @ToolID AND Version = @Version;";
		
        /// <summary>
        /// Applies to every ToolResponsible row of the tool, not a single ToolResponsibleID.
        /// </summary>
        public const string UpdateToolResponsibleStatement = "UPDATE ToolResponsible SET ResponsibleUnit = @ResponsibleUnit, RuleEdition=@RuleEdition WHERE ToolID = @ToolID;";

		/// <summary>
		/// Changes only the two checkout columns of one tool.
		/// </summary>
		public const string CheckinoutStatement = "UPDATE Tool SET CheckoutStatus = @CheckoutStatus, CheckoutResponsible = @CheckoutResponsible WHERE ToolID = @ToolID;";

		/// <summary>
		/// EngineFileTypeID is not set here, so an engine stays under its insert-time type for
		/// SelectEnginesByType.
		/// </summary>
		public const string UpdateEngineStatement = "UPDATE Engine SET FileName = @FileName, FileType = @FileType, ModifiedBy = @ModifiedBy, " +
		                                            "LastModified = @LastModified, EngineType = @EngineType, DataFormat = @DataFormat, Content = @Content, Properties = @Properties WHERE EngineID = @EngineID;";

		#endregion Update Statements

		#region Parameters

		/// <summary>
		/// Each value includes the @ prefix and must equal a placeholder's text exactly for the
		/// bound value to reach that statement.
		/// </summary>
		public const string ParamSignature = "@Signature";
		public const string ParamFirstName = "@FirstName";
		public const string ParamLastName = "@LastName";
		public const string ParamIsOrgAdmin = "@IsOrgAdmin";
		public const string ParamIsToolAdmin = "@IsToolAdmin";
		public const string ParamDepartment = "@Department";
		public const string ParamCategory = "@Category";
		public const string ParamCompletedDate = "@CompletedDate";
		public const string ParamCreatedDate = "@CreatedDate";
		public const string ParamDescription = "@Description";
		public const string ParamFolder = "@Folder";
		public const string ParamIsHistorical = "@IsHistorical";
		public const string ParamManufacturer = "@Manufacturer";
		public const string ParamName = "@Name";
		public const string ParamOID = "@OID";
		public const string ParamParent = "@Parent";
		public const string ParamPath = "@Path";
		public const string ParamReference = "@Reference";
		public const string ParamResponsible = "@Responsible";
		/// <summary>
		/// Serves two roles: an exact OID in the TreeObject, scope and delete statements, and a
		/// Path LIKE pattern in the calculation and drawing selects.
		/// </summary>
		public const string ParamTreeObjectID = "@TreeObjectID";
		public const string ParamType = "@Type";
		public const string ParamJobTitle = "@JobTitle";
		public const string ParamJobInformation = "@JobInformation";
		public const string ParamShortName = "@ShortName";
		public const string ParamLongName = "@LongName";
		public const string ParamDesignCodeID = "@DesignCodeID";
		public const string ParamSocietyID = "@SocietyID";
		public const string ParamChapter = "@Chapter";
		public const string ParamVersion = "@Version";
		public const string ParamSocietyName = "@SocietyName";
		public const string ParamCalculationID = "@CalculationID";
		public const string ParamToolVersion = "@ToolVersion";
		public const string ParamComments = "@Comments";
		public const string ParamHistory = "@History";
		public const string ParamImportedBy = "@ImportedBy";
		public const string ParamIsActive = "@IsActive";
		public const string ParamLastModified = "@LastModified";
		public const string ParamLockedBy = "@LockedBy";
		public const string ParamModifiedBy = "@ModifiedBy";
		public const string ParamOfflineBy = "@OfflineBy";
		public const string ParamContent = "@Content";
		public const string ParamFileName = "@FileName";
		public const string ParamFileExtension = "@FileExtension";
		public const string ParamProgramID = "@ProgramID";
		public const string ParamProductName = "@ProductName";
		public const string ParamKey = "@Key";
		public const string ParamValue = "@Value";
		public const string ParamToolID = "@ToolID";
		public const string ParamAttachmentID = "@AttachmentID";
		public const string ParamCalculationTypeId = "@CalculationTypeID";
		public const string ParamDisplayName = "@DisplayName";
		public const string ParamDrawingID = "@DrawingID";
		public const string ParamOrientation = "@Orientation";
		public const string ParamRevision = "@Revision";
		public const string ParamDrawingNumber = "@DrawingNumber";
		public const string ParamToolType = "@ToolType";
		public const string ParamToolResponseUnit = "@ResponsibleUnit";
		public const string ParamToolResponsibleID = "@ToolResponsibleID";
		public const string ParamToolRuleEdition = "@RuleEdition";
		public const string ParamToolName = "@ToolName";
		public const string ParamOriginalPath = "@OriginalPath";
		public const string ParamCheckoutStatus = "@CheckoutStatus";
		public const string ParamCheckoutResponsible = "@CheckoutResponsible";
		public const string ParamToolDescription = "@ToolDescription";
		public const string ParamToolContentID = "@ToolContentID";
		public const string ParamRevisionDate = "@RevisionDate";
		public const string ParamRevisionResponsible = "@RevisionResponsible";
		public const string ParamRevisionDescription = "@RevisionDescription";
		public const string ParamRuleReference = "@RuleReference";
		public const string ParamEngineFileTypeID = "@EngineFileTypeID";
		public const string ParamEngineID = "@EngineID";
		public const string ParamFileType = "@FileType";
		public const string ParamEngineType = "@EngineType";
		public const string ParamDataFormat = "@DataFormat";
		public const string ParamProperties = "@Properties";


		#endregion Parameters

		#region Columns

		/// <summary>
		/// Names under which readers find values; for aliased selects these are the AS names, not
		/// the table column names.
		/// </summary>
		public const string ColDepartment = "DEPARTMENT";
		public const string ColFirstName = "FirstName";
		public const string ColLastName = "LastName";
		public const string ColSignature = "Signature";
		public const string ColIsOrgAdmin = "IsOrgAdmin";
		public const string ColIsToolAdmin = "IsToolAdmin";
		public const string ColCategory = "Category";
		public const string ColCompletedDate = "CompletedDate";
		public const string ColCreatedDate = "CreatedDate";
		public const string ColDescription = "Description";
		public const string ColFolder = "Folder";
		public const string ColIsHistorical = "IsHistorical";
		/// <summary>
		/// Reads a manufacturer OID, not a name, in both project selects; the name comes from
		/// ManufacturerName.
		/// </summary>
		public const string ColManufacturer = "Manufacturer";
		public const string ColName = "Name";
		public const string ColOID = "OID";
		public const string ColReference = "Reference";
		public const string ColResponsible = "Responsible";
		public const string ColTreeObjectID = "TreeObjectID";
		public const string ColPath = "Path";
		/// <summary>
		/// The meaning depends on the query: the integer Type in SelectTreeObjectById, and the
		/// joined NodeType.Type in the scope selects.
		/// </summary>
		public const string ColNodeType = "NodeType";
		public const string ColTypeID = "TypeID";
		public const string ColJobTitle = "JobTitle";
		public const string ColJobInformation = "JobInformation";
		public const string ColLongName = "LongName";
		public const string ColShortName = "ShortName";
		public const string ColDesignCodeID = "DesignCodeID";
		public const string ColSocietyID = "SocietyID";
		public const string ColChapter = "Chapter";
		public const string ColVersion = "Version";
		public const string ColSocietyName = "SocietyName";
		public const string ColAttachmentID = "AttachmentID";
		public const string ColCalculationID = "CalculationID";
		public const string ColDisplayName = "DisplayName";
		public const string ColFileName = "FileName";
		public const string ColLastModified = "LastModified";
		public const string ColModifiedBy = "ModifiedBy";
		public const string ColContent = "Content";
		public const string ColProgramID = "ProgramID";
		public const string ColProductName = "ProductName";
		public const string ColToolName = "ToolName";
		public const string ColToolResponsibleUnit = "ResponsibleUnit";
		public const string ColToolResponsibleID = "ToolResponsibleID";
		public const string ColToolRuleEdition = "RuleEdition";
		public const string ColToolVersion = "ToolVersion";
		public const string ColValue = "Value";
		public const string ColToolID = "ToolID";
		/// <summary>
		/// An alias produced by the calculation selects; the table column itself is Name.
		/// </summary>
		public const string ColCalculationName = "CalculationName";
		public const string ColComments = "Comments";
		public const string ColHistory = "History";
		public const string ColImportedBy = "ImportedBy";
		public const string ColIsActive = "IsActive";
		public const string ColLockedBy = "LockedBy";
		public const string ColOfflineBy = "OfflineBy";
		public const string ColFileExtension = "FileExtension";
		public const string ColCalculationTypeID = "CalculationTypeID";
		public const string ColCalculationTypeName = "CalculationTypeName";
		public const string ColDrawingID = "DrawingID";
		public const string ColDrawingNumber = "DrawingNumber";
		public const string ColDrawingOrientation = "Orientation";
		public const string ColRevision = "Revision";
		public const string ColCheckoutStatus = "CheckoutStatus";
		public const string ColCheckoutResponsible = "CheckoutResponsible";
		public const string ColToolDescription = "ToolDescription";
		public const string ColRevisionDate = "RevisionDate";
		public const string ColRevisionResponsible = "RevisionResponsible";
		public const string ColOriginalPath = "OriginalPath";
		public const string ColRevisionDescription = "RevisionDescription";
		public const string ColToolType = "ToolType";
		public const string ColRuleReference = "RuleReference";
		public const string ColEngineId = "EngineID";
		/// <summary>
		/// Reads EngineFileTypeID; EngineType is a separate column read through ColEngineType.
		/// </summary>
		public const string ColEngineTypeID = "EngineFileTypeID";
		public const string ColFileType = "FileType";
		public const string ColEngineType = "EngineType";
		public const string ColDataFormat = "DataFormat";
		public const string ColProperties = "Properties";

		#endregion Columns
	}
}
