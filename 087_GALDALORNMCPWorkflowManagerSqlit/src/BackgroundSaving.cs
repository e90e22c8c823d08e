/*
 * Turns calculations, projects, drawings and calculation tools into parameterized SQLite statement
 * batches and runs them on background threads. Each public Save overload returns early on null
 * input and builds a name-to-value parameter dictionary with one of the Generate...Parameters
 * helpers. It then picks a statement batch by SavingType; a tool edit goes through
 * ChooseEditStatement, where the tool's revision action decides the batch. Save passes both to
 * SaveImpl in a SavingArgument. SaveImpl starts a fresh BackgroundWorker whose DoWork handler,
 * SavingOnDoWork, executes the batch in one transaction under a lock shared by all instances.
 * Callers get control back before the write happens, and the optional CallBack runs once the
 * worker completes.
 */
namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.SQLite;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using GALDALOR.NMCP.WorkflowManager.Models;
    using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

    /// <summary>
    /// An implemenation for background saving services.
    /// </summary>
    public class BackgroundSaving : IBackgroundSaving
    {
        /// <summary>
        /// Static, so one lock object is shared by every BackgroundSaving instance and serializes
        /// statement execution and commit across all of them in the process.
        /// </summary>
        private static readonly object _thislock = new object();

        /// <summary>
        /// Each constructed instance adds one more ConsoleTraceListener to the process-wide
        /// Debug.Listeners collection, so three instances mean three console listeners receiving
        /// the same debug output.
        /// </summary>
        public BackgroundSaving()
        {
            Debug.Listeners.Add(new ConsoleTraceListener());
        }

        /// <summary>
        /// The callback is stored before any save is queued, so it is in place for the first save
        /// from this instance.
        /// </summary>
        public BackgroundSaving(Action callback) : this()
        {
            CallBack = callback;
        }

        /// <summary>
        /// Gets or sets call back.
        /// </summary>
        public Action CallBack { get; set; }

        #region IBackgroundSaving Members

        /// <summary>
        /// The save.
        /// </summary>
        /// <param name="logmessage">
        /// The logmessage.
        /// </param>
        public void Save(string logmessage)
        {
        }

        /// <summary>
        /// The save.
        /// </summary>
        /// <param name="logmessage">
        /// The logmessage.
        /// </param>
        /// <param name="calculation">
        /// The calculation.
        /// </param>
        /// <param name="savingType">
        /// The saving type.
        /// </param>
        public void Save(string logmessage, ICalculation calculation, SavingType savingType)
        {
            // A null calculation queues nothing and so never triggers CallBack.
            if (calculation == null)
            {
                return;
            }

            // The dictionary is built before the switch and feeds whichever batch is chosen; keys
            // the chosen batch does not reference are still handed on with it.
            var parameters = this.GenerateCalculationParameters(calculation);
            var statement = string.Empty;

            // Any SavingType not listed below leaves the statement as an empty string, and that
            // empty batch is still queued.
            switch (savingType)
            {
                // The three inserts share @TreeObjectID and @CalculationID, so the TreeObject,
                // Calculation and Attachment rows point at one another. INSERT OR ROLLBACK makes a
                // constraint conflict on any of them roll back the whole transaction, undoing rows
                // already inserted earlier in the batch.
                case SavingType.Add:
                    statement = "INSERT OR ROLLBACK INTO TreeObject (OID, Path, Type) VALUES (@TreeObjectID, @Path, @Type);"
                                +
                                "INSERT OR ROLLBACK INTO Calculation (OID, TreeObjectID, Name, DesignCodeID, Status, ProgramID, ProductName, ToolID, ToolVersion, Comments, "
                                +
                                "Description, History, ImportedBy, IsActive, LastModified, LockedBy, ModifiedBy, OfflineBy) " +
                                "VALUES (@CalculationID, @TreeObjectID, @Name, @DesignCodeID, @CalculationTypeID, @ProgramID, @ProductName, @ToolID, @ToolVersion, @Comments, " +
                                "@Description, @History, @ImportedBy, @IsActive, @LastModified, @LockedBy, @ModifiedBy, @OfflineBy);" +
                                "INSERT OR ROLLBACK INTO Attachment (AttachmentID, CalculationID, DisplayName, Description, " +
                                "FileName, LastModified, ModifiedBy, Content) " +
                                "VALUES (@AttachmentID, @CalculationID, @DisplayName, @Description, @FileName, @LastModified, @ModifiedBy, @Content);";
                    break;
                // PartialBoth falls through to Edit, so both rewrite the calculation row and every
                // Attachment row with that CalculationID. ToolID, ImportedBy, IsActive and the
                // TreeObject row are not touched on an edit.
                case SavingType.PartialBoth:
                case SavingType.Edit:
                    statement = "UPDATE Calculation " +
                                "SET Name = @Name, " +
                                "ProductName = @ProductName, " +
                                "Status = @CalculationTypeID, " +
                                "DesignCodeID = @DesignCodeID, " +
                                "ProgramID = @ProgramID, " +
                                "ToolVersion = @ToolVersion, " +
                                "Comments = @Comments, " +
                                "Description = @Description, " +
                                "History = @History, " +
                                "LastModified = @LastModified, " +
                                "LockedBy = @LockedBy, " +
                                "ModifiedBy = @ModifiedBy, " +
                                "OfflineBy = @OfflineBy " +
                                "WHERE OID = @CalculationID;" +
                                "UPDATE Attachment " +
                                "SET Content = @Content, " +
                                "FileName = @FileName, " +
                                "Description = @Description, " +
                                "DisplayName = @DisplayName, " +
                                "LastModified = @LastModified, " +
                                "ModifiedBy = @ModifiedBy " +
                                "WHERE CalculationID = @CalculationID;";
                    break;
                // The batch deletes only the Calculation row and issues no delete for its
                // TreeObject or Attachment rows.
                case SavingType.Delete:
                    statement = "DELETE FROM Calculation WHERE OID = @CalculationID;";
                    break;
            }

            // BackgroundWorker.RunWorkerAsync carries a single argument object, so the batch and
            // its parameters travel together in one SavingArgument.
            var saving = new SavingArgument
                             {
                                 Parameters = parameters,
                                 Statement = statement
                             };

            this.SaveImpl(saving);
        }

        /// <summary>
        /// The save.
        /// </summary>
        /// <param name="logmessage">
        /// The logmessage.
        /// </param>
        /// <param name="attachment">
        /// The attachment.
        /// </param>
        public void Save(string logmessage, IAttachment attachment)
        {
            // Always throws; in this class Attachment rows are written only by the calculation
            // overload's batches.
            throw new NotSupportedException("Saving a single attachment is not supported.");
        }

        /// <summary>
        /// The save.
        /// </summary>
        /// <param name="logmessage">
        /// The logmessage.
        /// </param>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <param name="savingType">
        /// The saving Type.
        /// </param>
        public void Save(string logmessage, ILightProjectProxy project, SavingType savingType)
        {
            // A null project queues nothing.
            if (project == null)
            {
                return;
            }

            // For a ProjectObject with a Scope, @TreeObjectID and @Path both carry the scope ID,
            // so the TreeObject, Project and Scope rows all refer to that scope.
            var parameters = GenerateProjectParameters(project);
            var statement = string.Empty;

            switch (savingType)
            {
                // The tree node is written first, then the project and its scope row, all keyed by
                // @TreeObjectID; a conflict on any insert rolls back the whole batch.
                case SavingType.Add:
                    statement = "INSERT OR ROLLBACK INTO TreeObject (OID, Path, Type) VALUES (@TreeObjectID, @Path, @Type);"
                                +
                                "INSERT OR ROLLBACK INTO Project (OID, TreeObjectID, Folder, CreatedDate, Description, IsHistorical, CompletedDate, Reference, Manufacturer, Category, Responsible, Parent) " +
                                "VALUES (@OID, @TreeObjectID, @Folder, @CreatedDate, @Description, @IsHistorical, @CompletedDate, @Reference, @Manufacturer, @Category, @Responsible, @Parent);" +
                                "INSERT OR ROLLBACK INTO Scope (TreeObjectID, JobTitle, JobInformation) " +
                                "VALUES (@TreeObjectID, @JobTitle, @JobInformation);";
                    break;
                // The tree node and scope row are matched by @TreeObjectID and the project by
                // @OID, the LightProjectID. CreatedDate is not in the SET list, so the value
                // chosen on Add stays.
                case SavingType.Edit:
                    statement = "UPDATE TreeObject " +
                                "SET Path = @Path " +
                                "WHERE OID = @TreeObjectID;" +
                                "UPDATE Project " +
                                "SET Folder = @Folder, " +
                                "Description = @Description, " +
                                "IsHistorical = @IsHistorical, " +
                                "CompletedDate = @CompletedDate, " +
                                "Reference = @Reference, " +
                                "Manufacturer = @Manufacturer, " +
                                "Category = @Category, " +
                                "Responsible = @Responsible, " +
                                "Parent = @Parent " +
                                "WHERE OID = @OID;" +
                                "UPDATE Scope " +
                                "SET JobTitle = @JobTitle, " +
                                "JobInformation = @JobInformation " +
                                "WHERE TreeObjectID = @TreeObjectID;";
                    break;
                // Only the Project row is deleted; this batch leaves its TreeObject and Scope rows
                // in place.
                case SavingType.Delete:
                    statement = "DELETE FROM Project WHERE OID = @OID;";
                    break;
            }

            var saving = new SavingArgument
            {
                Parameters = parameters,
                Statement = statement
            };

            this.SaveImpl(saving);
        }

        /// <summary>
        /// The save.
        /// </summary>
        /// <param name="logmessage">
        /// The logmessage.
        /// </param>
        /// <param name="treeObject">
        /// The tree Object.
        /// </param>
        /// <param name="drawing">
        /// The drawing.
        /// </param>
        /// <param name="savingType">
        /// The saving Type.
        /// </param>
        public void Save(string logmessage, ITreeObject treeObject, IDrawing drawing, SavingType savingType)
        {
            // Both objects are required; if either is null nothing is queued.
            if (treeObject == null || drawing == null)
            {
                return;
            }

            var parameters = GenerateDrawingParameters(treeObject, drawing);
            var statement = string.Empty;

            switch (savingType)
            {
                // The drawing row links to its tree node through @TreeObjectID and stores the
                // drawing's bytes in Content.
                case SavingType.Add:
                    statement =
                        "INSERT OR ROLLBACK INTO Drawing (DrawingID, TreeObjectID, Content, Description, DisplayName, FileName, Orientation, Revision, DrawingNumber) " +
                        "VALUES (@DrawingID, @TreeObjectID, @Content, @Description, @DisplayName, @FileName, @Orientation, @Revision, @DrawingNumber);";
                    break;
                // Content and TreeObjectID are not in the SET list, so an edit rewrites only the
                // descriptive fields and keeps the stored file bytes.
                case SavingType.Edit:
                    statement = "UPDATE Drawing " +
                                "SET Description = @Description, " +
                                "DisplayName = @DisplayName, " +
                                "FileName = @FileName, " +
                                "Orientation = @Orientation, " +
                                "Revision = @Revision, " +
                                "DrawingNumber = @DrawingNumber " +
                                "WHERE DrawingID = @DrawingID;";
                    break;
                case SavingType.Delete:
                    statement = "DELETE FROM Drawing WHERE DrawingID = @DrawingID;";
                    break;
            }

            var saving = new SavingArgument
            {
                Parameters = parameters,
                Statement = statement
            };

            this.SaveImpl(saving);
        }

        /// <summary>
        /// The save.
        /// </summary>
        /// <param name="logmessage">
        /// The logmessage.
        /// </param>
        /// <param name="tool">
        /// The tool.
        /// </param>
        /// <param name="savingType">
        /// The saving type.
        /// </param>
        public void Save(string logmessage, ICalculationTool tool, SavingType savingType)
        {
            // A null tool queues nothing.
            if (tool == null)
            {
                return;
            }

            // The content and responsible row IDs are new GUIDs on every call, so each batch that
            // inserts those rows creates new rows rather than reusing earlier IDs.
            var parameters = this.GenerateToolLibraryParameters(tool);
            var statement = string.Empty;

            switch (savingType)
            {
                // The tool, one responsible row and its first content row are created in one
                // batch, all sharing @ToolID.
                case SavingType.Add:
                    statement =
                        "INSERT OR ROLLBACK INTO Tool (ToolID, ToolType, ToolName, OriginalPath, CheckoutStatus, CheckoutResponsible, RuleReference, ToolDescription) " +
                        "VALUES (@ToolID, @ToolType, @ToolName, @OriginalPath, @CheckoutStatus, @CheckoutResponsible, @RuleReference, @ToolDescription);" +
                        "INSERT OR ROLLBACK INTO ToolResponsible (ToolResponsibleID, ToolID, ResponsibleUnit, RuleEdition) " +
                        "VALUES (@ToolResponsibleID, @ToolID, @ResponsibleUnit,@RuleEdition);" +
                        "INSERT OR ROLLBACK INTO ToolContent (ToolContentID, ToolID, Version, RevisionDate, RevisionResponsible, RevisionDescription, Content) " +
                        "VALUES (@ToolContentID, @ToolID, @Version, @RevisionDate, @RevisionResponsible, @RevisionDescription, @Content);";
                    break;
                case SavingType.Edit:
                    // For edits, the tool's revision action decides which tables change.
                    statement = this.ChooseEditStatement(tool.RevisionAction);
                    break;
                case SavingType.Delete:
                    statement = "DELETE FROM Tool WHERE ToolID = @ToolID;";
                    break;
            }

            var saving = new SavingArgument
            {
                Parameters = parameters,
                Statement = statement
            };

            this.SaveImpl(saving);
        }

        /// <summary>
        /// 用于将外部激励文件数据保存到目标支持数据库中去。
        /// <param name="excitation">外部激励文件对象</param>
        /// <param name="savingType">保存类型：新增、更新或删除</param>
        /// </summary>
        public void Save(string logmessage, IToolFile excitation, SavingType savingType)
        {
            // for sqlite, no need to do anything
        }

        /// <summary>
        /// Maps a tool's revision action to an edit batch. Tool and ToolResponsible updates match
        /// on ToolID alone, while ToolContent updates also match Version, so only the content row
        /// of the tool's current version gets the new revision description. Actions not listed,
        /// StoreUncShot among them, yield an empty batch.
        /// </summary>
        private string ChooseEditStatement(ActionType actionType)
        {
            switch (actionType)
            {
                // A tool edited by a contributing unit has no responsible row yet, so it gets one as a copy does.
                case ActionType.Contribute:
                // The inserted responsible row gets a fresh ToolResponsibleID. The final UPDATE
                // then sets ResponsibleUnit and RuleEdition on every ToolResponsible row of the
                // tool, the new one included, so all of them end up with the same values.
                case ActionType.CreateCopy:
                    return "INSERT OR ROLLBACK INTO ToolResponsible (ToolResponsibleID, ToolID, ResponsibleUnit, RuleEdition) " +
                           "VALUES (@ToolResponsibleID, @ToolID, @ResponsibleUnit,@RuleEdition);" +
                           "UPDATE Tool " +
                           "SET ToolName = @ToolName, ToolDescription = @ToolDescription, ToolType = @ToolType, RuleReference = @RuleReference " +
                           "WHERE ToolID = @ToolID;" +
                           "UPDATE ToolContent " +
                           "SET RevisionDescription = @RevisionDescription " +
                           "WHERE ToolID = @ToolID AND Version = @Version;" +
                           "UPDATE ToolResponsible " +
                           "SET ResponsibleUnit = @ResponsibleUnit, RuleEdition=@RuleEdition " +
                           "WHERE ToolID = @ToolID;";

                // Runs the same three updates as the copy case but inserts no responsible row, so
                // the number of ToolResponsible rows stays unchanged.
                case ActionType.EditInformation:
                case ActionType.Revise:
                case ActionType.Rename:
                    return "UPDATE Tool " +
                           "SET ToolName = @ToolName, ToolDescription = @ToolDescription, ToolType = @ToolType, RuleReference = @RuleReference " +
                           "WHERE ToolID = @ToolID;" +
                           "UPDATE ToolContent " +
                           "SET RevisionDescription = @RevisionDescription " +
                           "WHERE ToolID = @ToolID AND Version = @Version;" +
                           "UPDATE ToolResponsible " +
                           "SET ResponsibleUnit = @ResponsibleUnit, RuleEdition=@RuleEdition " +
                           "WHERE ToolID = @ToolID;";

                // Only the revision description of the content row matching both @ToolID and
                // @Version changes.
                case ActionType.EditRevisionInfo:
                    return "UPDATE ToolContent " +
                           "SET RevisionDescription = @RevisionDescription " +
                           "WHERE ToolID = @ToolID AND Version = @Version;";

                // Only the checkout flag and holder are written back, taken from the tool's
                // current CheckOutStatus (stored as 1 or 0) and CheckedOutResponsible.
                case ActionType.CancelCheckout:
                    return "UPDATE Tool " +
                           "SET CheckoutStatus = @CheckoutStatus, CheckoutResponsible = @CheckoutResponsible " +
                           "WHERE ToolID = @ToolID;";

                // Adds a content row with a fresh ToolContentID, the current local time and the
                // logon user's signature, then updates the checkout fields. The version number
                // stored is tool.Version as given.
                case ActionType.CheckIn:
                case ActionType.Version:
                    return
                        "INSERT OR ROLLBACK INTO ToolContent (ToolContentID, ToolID, Version, RevisionDate, RevisionResponsible, RevisionDescription, Content) " +
                        "VALUES (@ToolContentID, @ToolID, @Version, @RevisionDate, @RevisionResponsible, @RevisionDescription, @Content);" +
                        "UPDATE Tool " +
                        "SET CheckoutStatus = @CheckoutStatus, CheckoutResponsible = @CheckoutResponsible " +
                        "WHERE ToolID = @ToolID;";

                // Save still queues the empty batch returned here.
                default:
                    return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Runs on a worker thread. The transaction begins before the lock is taken, while
        /// execution and commit happen inside it, so at most one batch executes and commits at a
        /// time. On failure the transaction is rolled back and a new exception is thrown.
        /// BackgroundWorker captures it and reports it through RunWorkerCompleted rather than to
        /// the Save caller.
        /// </summary>
        private static void SavingOnDoWork(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            // The cast holds because SaveImpl is the only place that subscribes this handler, and
            // it always passes a SavingArgument.
            var argument = (SavingArgument) doWorkEventArgs.Argument;
            var savingStatement = argument.Statement;
            var parameters = argument.Parameters;

            // The batch runs on the transaction's own connection, so all of its statements commit
            // or roll back together.
            using (var tran = SqliteDataAccess.BeginTransaction(null))
            {
                try
                {
                    lock (_thislock)
                    {
                        SqliteDataAccess.ExecuteNoQuery(savingStatement, tran.Connection, parameters);
                        tran.Commit();
                    }
                }
                catch (Exception exception)
                {
                    tran.Rollback();
                    // The new exception keeps only the Source and Message text, not the original
                    // exception's type or stack trace.
                    throw new Exception("BackgroundSaving was interrupted due to error in assembly " + exception.Source + ".\n\nError message:\n" +
                                        exception.Message);
                }
            }
        }

        /// <summary>
        /// Each call creates its own BackgroundWorker and returns as soon as the work is queued.
        /// Separate workers race for the lock, so two saves issued back to back are not guaranteed
        /// to reach the database in call order; an edit queued just after an add can run first.
        /// </summary>
        private void SaveImpl(SavingArgument argument)
        {
            var saving = new BackgroundWorker();
            saving.DoWork += SavingOnDoWork;

            // CallBack is checked once, when the save is queued; a save queued while it is null
            // gets no completion handler even if CallBack is set before the work finishes.
            if (CallBack != null)
            {
                // The lambda reads CallBack again when the worker completes and invokes it whether
                // the batch committed or threw, without passing on which.
                saving.RunWorkerCompleted += (sender, args) => CallBack();
            }

            saving.RunWorkerAsync(argument);
        }

        private IDictionary<string, object> GenerateToolLibraryParameters(ICalculationTool tool)
        {
            return new Dictionary<string, object>
                       {
                           {"@ToolID", tool.OID.ToString()},
                           {"@ToolType", tool.ToolTypeDescription},
                           {"@ToolName", tool.Name},
                           {"@OriginalPath", tool.OriginalPath},
                           {"@CheckoutStatus", tool.CheckOutStatus ? 1 : 0},
                           {"@CheckoutResponsible", tool.CheckedOutResponsible},
                           {"@ToolDescription", tool.Description},
                           {"@RuleReference", tool.RuleReference},
                           {"@ToolContentID", Guid.NewGuid().ToString()},
                           {"@ResponsibleUnit", tool.ResponsibleUnit},
                           {"@ToolResponsibleID", Guid.NewGuid().ToString()},
                           {"@RuleEdition", tool.RuleEdition},
                           {"@Version", tool.RevisionAction == ActionType.StoreUncShot ? 1 : tool.Version},
                           {"@RevisionDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                           {"@RevisionResponsible", Utility.LogonUser.Signature},
                           {"@RevisionDescription", tool.RevisionDescription},
                           {"@Content", tool.ByteArray}
                       };
        }

        private IDictionary<string, object> GenerateDrawingParameters(ITreeObject treeObject, IDrawing drawing)
        {
            return new Dictionary<string, object>()
                        {
                            {"@DrawingID", drawing.OID.ToString()},
                            {"@TreeObjectID", treeObject != null ? treeObject.OID.ToString() : string.Empty},
                            {"@Content", drawing.Data},
                            {"@Description", drawing.Description},
                            {"@DisplayName", drawing.DisplayName},
                            {"@FileName", drawing.FileName},
                            {"@Orientation", (int) drawing.DrawingOrientation},
                            {"@Revision", drawing.DrawingRevision},
                            {"@DrawingNumber", drawing.DrawingNumber}
                        };
        }

        private IDictionary<string, object> GenerateProjectParameters(ILightProjectProxy project)
        {
            var pars = new Dictionary<string, object>();
            pars.Add("@OID", project.LightProjectID.ToString());
            pars.Add("@Folder", project.ProjectName);
            // A blank or whitespace-only CreatedDate becomes the current local time; any other
            // value is passed through as the given string.
            pars.Add("@CreatedDate", string.IsNullOrWhiteSpace(project.CreatedDate) ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : project.CreatedDate);
            pars.Add("@Description", project.Description);
            pars.Add("@IsHistorical", project.Completed ? 1 : 0);
            // A blank CompletedDate becomes DateTime.MaxValue formatted to whole seconds, a
            // year-9999 string that compares later than any other date written in this format.
            pars.Add("@CompletedDate",
                     string.IsNullOrWhiteSpace(project.CompletedDate) ? DateTime.MaxValue.ToString("yyyy-MM-dd HH:mm:ss") : project.CompletedDate);
            pars.Add("@Reference", project.ProjectReference);
            pars.Add("@Category", project.ProjectCategory);
            pars.Add("@Responsible", project.Responsible);
            pars.Add("@Parent", DBNull.Value);

            // Only a ProjectObject supplies scope data. With a Scope, @Type is the Scope node
            // type; with no Scope, none of the five scope keys are added. Any other
            // ILightProjectProxy gets a new random @TreeObjectID and no @Path, @Type, @JobTitle or
            // @JobInformation.
            var ipro = project as ProjectObject;
            if (ipro != null)
            {
                // A linked manufacturer object takes precedence over the Manufacturer text and is
                // stored by its OID.
                if (ipro.ManufacturerObject != null)
                {
                    pars.Add("@Manufacturer", ipro.ManufacturerObject.OID.ToString());
                }
                else
                {
                    pars.Add("@Manufacturer", project.Manufacturer);
                }
                if (ipro.Scope != null)
                {
                    pars.Add("@TreeObjectID", ipro.Scope.ScopeID);
                    pars.Add("@Path", ipro.Scope.ScopeID);
                    pars.Add("@JobTitle", ipro.Scope.JobTitle);
                    pars.Add("@JobInformation", ipro.Scope.JobInformation);
                    pars.Add("@Type", (int) TreeNodeType.Scope);
                }
            }
            else
            {
                pars.Add("@Manufacturer", project.Manufacturer);
                pars.Add("@TreeObjectID", Guid.NewGuid().ToString());
            }
            return pars;
        }

        private IDictionary<string, object> GenerateCalculationParameters(ICalculation calculation)
        {
            var pars = new Dictionary<string, object>();
            pars.Add("@CalculationID", calculation.OID.ToString());
            pars.Add("@Name", calculation.CalculationName);
            pars.Add("@ProgramID", calculation.ProgID);
            pars.Add("@ToolVersion", calculation.ToolVersion);
            pars.Add("@Comments", calculation.Comments);
            pars.Add("@Description", calculation.Description);
            pars.Add("@ImportedBy", calculation.ImportedBy);
            pars.Add("@IsActive", calculation.IsActive ? 1 : 0);
            pars.Add("@LastModified", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            pars.Add("@LockedBy", string.IsNullOrWhiteSpace(calculation.LockedBy) ? null : calculation.LockedBy);

            // calculation.ModifiedBy is dereferenced without a check, so it has to be non-null
            // here.
            pars.Add("@ModifiedBy",
                     string.IsNullOrWhiteSpace(calculation.ModifiedBy.Signature) ? null : calculation.ModifiedBy.Signature);
            pars.Add("@OfflineBy", string.IsNullOrWhiteSpace(calculation.OfflineBy) ? null : calculation.OfflineBy);
            pars.Add("@ProductName", calculation.ProductName);
            pars.Add("@CalculationTypeID", (int) calculation.Status);
            pars.Add("@DisplayName", calculation.CalculationName);

            // The keys added from here on exist only for a CalculationObject; for any other
            // ICalculation, @TreeObjectID, @Path, @Content and the other keys in this block are
            // absent.
            var iCalculation = calculation as CalculationObject;
            if (iCalculation != null)
            {
                pars.Add("@History", iCalculation.HistoryXml);
                // The path joins the parent node's OID and the tree object ID with one space,
                // giving "<parentOID> <treeObjectID>".
                pars.Add("@Path", iCalculation.ParentNode.OID + " " + iCalculation.TreeObjectId);
                pars.Add("@TreeObjectID", iCalculation.TreeObjectId.ToString());
                pars.Add("@Type", (int) TreeNodeType.Calculation);
                pars.Add("@DesignCodeID", this.GetDesignCode(iCalculation));
                pars.Add("@AttachmentID", iCalculation.CalculationContentId.ToString());
                pars.Add("@FileName", iCalculation.FileName);
                pars.Add("@Content", iCalculation.Content);
                // The tool type decides @ToolID and @FileExtension; any ToolType not listed adds
                // neither key.
                switch (calculation.ToolType)
                {
                    case ToolType.Nauticus:
                        pars.Add("@FileExtension", "XML");
                        pars.Add("@ToolID", null);
                        break;
                    // For a library tool, ProgID holds the tool's GUID as text, and new Guid
                    // throws FormatException if it is not one. The stored file name becomes the
                    // tool's original file name, while the extension comes from the calculation's
                    // own file name with its dots trimmed, so "report.xlsx" gives "xlsx".
                    case ToolType.Library:
                        pars.Add("@ToolID", iCalculation.ProgID);
                        var tool = new ToolObject(new Guid(iCalculation.ProgID));
                        pars["@FileName"] = Path.GetFileName(tool.OriginalPath);
                        var extension = Path.GetExtension(iCalculation.FileName);
                        pars.Add("@FileExtension", extension != null ? extension.Trim(new[] { '.' }) : string.Empty);
                        break;
                    // Unlike the library case, the extension keeps its leading dot, so
                    // "report.xlsx" gives ".xlsx".
                    case ToolType.Undefined:
                        pars.Add("@ToolID", null);
                        pars.Add("@FileExtension", Path.GetExtension(iCalculation.FileName));
                        break;

                }
            }

            return pars;
        }

        /// <summary>
        /// Resolves the calculation's rule edition to a design code ID as text. A null edition, or
        /// one made only of spaces and semicolons such as " ; ", yields null, as does a found or
        /// added code that is not a DesignCode.
        /// </summary>
        private object GetDesignCode(ILightCalculation sqliteCalc)
        {
            var desginCode = sqliteCalc.RuleEdition;

            if (sqliteCalc.RuleEdition != null && !string.IsNullOrWhiteSpace(desginCode.ToString().Trim(new[] {' ', ';'})))
            {
                var library = new DesignCodeLibrary();
                // An existing code whose ToString text equals the edition's, ignoring case, is
                // reused; only when none matches is a new code added from the edition's Society,
                // Chapter and Version.
                var iCode = library.DesignCodes.Any(x => x.ToString().Equals(desginCode.ToString(), StringComparison.OrdinalIgnoreCase))
                                ? library.DesignCodes.FirstOrDefault(x => x.ToString().Equals(desginCode.ToString(), StringComparison.OrdinalIgnoreCase))
                                : library.AddDesignCode(desginCode.Society, desginCode.Chapter, desginCode.Version);

                var code = iCode as DesignCode;
                if (code != null)
                {
                    return code.DesignCodeId.ToString();
                }
            }

            return null;
        }
    }
}
