-- The workflow manager's local database, with the tables and columns the Sqlite classes read and write.
-- Every statement is guarded so that the script can run again on an existing database.
CREATE TABLE IF NOT EXISTS Misc (Key TEXT PRIMARY KEY, Value TEXT);
CREATE TABLE IF NOT EXISTS Department (LongName TEXT, ShortName TEXT PRIMARY KEY, IsHistorical INTEGER NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS Employee (FirstName TEXT, LastName TEXT, Signature TEXT PRIMARY KEY, IsHistorical INTEGER NOT NULL DEFAULT 0,
    IsOrgAdmin INTEGER NOT NULL DEFAULT 0, IsToolAdmin INTEGER NOT NULL DEFAULT 0, DEPARTMENT TEXT);
CREATE TABLE IF NOT EXISTS Manufacturer (OID TEXT PRIMARY KEY, Name TEXT);
CREATE TABLE IF NOT EXISTS NodeType (OID INTEGER PRIMARY KEY, Type TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS TreeObject (OID TEXT PRIMARY KEY, Path TEXT, Type INTEGER REFERENCES NodeType (OID));
CREATE TABLE IF NOT EXISTS Scope (TreeObjectID TEXT PRIMARY KEY, JobTitle TEXT, JobInformation TEXT);
CREATE TABLE IF NOT EXISTS Project (OID TEXT PRIMARY KEY, TreeObjectID TEXT, Folder TEXT, CreatedDate TEXT, Description TEXT,
    IsHistorical INTEGER NOT NULL DEFAULT 0, CompletedDate TEXT, Reference TEXT, Manufacturer TEXT, Category TEXT, Responsible TEXT, Parent TEXT);
CREATE TABLE IF NOT EXISTS Society (SocietyID TEXT PRIMARY KEY, Name TEXT);
CREATE TABLE IF NOT EXISTS DesignCode (ID TEXT PRIMARY KEY, SocietyID TEXT, Chapter TEXT, Version TEXT);
CREATE TABLE IF NOT EXISTS CalculationType (CalculationTypeID INTEGER PRIMARY KEY, TypeName TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS Calculation (OID TEXT PRIMARY KEY, TreeObjectID TEXT, Name TEXT, DesignCodeID TEXT, Status INTEGER,
    ProgramID TEXT, ProductName TEXT, ToolID TEXT, ToolVersion TEXT, Comments TEXT, Description TEXT, History TEXT, ImportedBy TEXT,
    IsActive INTEGER NOT NULL DEFAULT 1, LastModified TEXT, LockedBy TEXT, ModifiedBy TEXT, OfflineBy TEXT);
CREATE TABLE IF NOT EXISTS Attachment (AttachmentID TEXT PRIMARY KEY, CalculationID TEXT, DisplayName TEXT, Description TEXT,
    FileName TEXT, LastModified TEXT, ModifiedBy TEXT, Content BLOB);
CREATE TABLE IF NOT EXISTS Drawing (DrawingID TEXT PRIMARY KEY, TreeObjectID TEXT, Content BLOB, Description TEXT, DisplayName TEXT,
    FileName TEXT, Orientation INTEGER, Revision TEXT, DrawingNumber TEXT);
CREATE TABLE IF NOT EXISTS Tool (ToolID TEXT PRIMARY KEY, ToolType TEXT, ToolName TEXT, OriginalPath TEXT, CheckoutStatus INTEGER NOT NULL DEFAULT 0,
    CheckoutResponsible TEXT, RuleReference TEXT, ToolDescription TEXT);
CREATE TABLE IF NOT EXISTS ToolContent (ToolContentID TEXT PRIMARY KEY, ToolID TEXT, Version INTEGER, RevisionDate TEXT,
    RevisionResponsible TEXT, RevisionDescription TEXT, Content BLOB);
CREATE TABLE IF NOT EXISTS ToolResponsible (ToolResponsibleID TEXT PRIMARY KEY, ToolID TEXT, ResponsibleUnit TEXT, RuleEdition TEXT);
CREATE TABLE IF NOT EXISTS Engine (EngineID TEXT PRIMARY KEY, EngineFileTypeID INTEGER, FileName TEXT, FileType TEXT, ModifiedBy TEXT,
    LastModified TEXT, EngineType TEXT, DataFormat TEXT, Content BLOB, Properties TEXT);
