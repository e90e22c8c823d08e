/*
 * Acts as a dry-run IDataMigration: each Migrate overload walks one kind of BRUM data and prints
 * its fields to the console instead of storing them. The parameterless Migrate fetches
 * departments, employees, misc settings, design codes, icons, tools, projects and the crankshaft
 * library from BRUMReader in that order and hands each to the matching overload. Failures are
 * caught per item, library or project and their message printed as ordinary progress text, so a
 * run keeps going past bad data. Project output recurses through functions into calculations,
 * drawings and attachments via the private Print overloads.
 */
using GALDALOR.NMCP.Server.DataMigration;
using GALDALOR.NMCP.WorkflowManager.BRUM;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Attachment = GALDALOR.NMCP.WorkflowManager.BRUM.Attachment;
using LightCalculation = GALDALOR.NMCP.WorkflowManager.BRUM.LightCalculation;
using IAttachment = GALDALOR.NMCP.WorkflowManager.Models.IAttachment;

namespace GALDALOR.NMCP.Server.EF.DataMigration
{
    public class MigrateSimulator : IDataMigration
    {
        /// <summary>
        /// Wires both progress events to the console printers, so raising MigrateProgressInfo or
        /// MigrateProgressError ends up on the console the same way the direct calls do.
        /// </summary>
        public MigrateSimulator()
        {
            this.MigrateProgressInfo += (str) => { PrintProgressInfo(str); };
            this.MigrateProgressError += (ex, str) =>
                                             {
                                                 PrintProgressError(ex, str);
                                             };
            
        }

        /// <summary>
        /// Nothing here catches exceptions, so one thrown by a BRUMReader getter, or one that
        /// escapes an overload, stops all remaining steps.
        /// </summary>
        public void Migrate()
        {
            //Migrate all kinds of files from BRUM Db

            this.Migrate(BRUMReader.GetAllDepartments());
            this.Migrate(BRUMReader.GetEmployees());
            this.Migrate(BRUMReader.GetMiscs());
            this.Migrate(BRUMReader.GetDesignCodes());
            this.Migrate(BRUMReader.GetIconLibrary());
            this.Migrate(BRUMReader.GetToolLibrary());
            this.Migrate(BRUMReader.GetAllProjects(true, 300));
            // The crankshaft library is printed as CrankShaft, so each file is cast to
            // ICrankShaftFile in the excitation overload.
            this.Migrate(BRUMReader.GetCrankShaftLibrary(), ExcitationLibraryType.CrankShaft);
            
        }

        /// <summary>
        /// Empty, as the simulator only prints and has nothing to set up or release.
        /// </summary>
        public void Prepare()
        {
            
        }

        public void CleanUp()
        {
            
        }

        public event MigrateProgressInfoHandler MigrateProgressInfo;
        public event MigrateProgressErrorHandler MigrateProgressError;

        /// <summary>
        /// A null ShortName prints as an empty line, and an exception reading one department is
        /// printed before the loop moves on; unlike the other overloads, no dashed separator
        /// follows.
        /// </summary>
        public void Migrate(IList<IDepartment> departments)
        {
            foreach (var item in departments)
            {
                try
                {
                    PrintProgressInfo(item.ShortName ?? "");
                }
                catch (Exception ex)
                {
                    PrintProgressInfo(ex.Message);
                }
            }
        }

        public void Migrate(IList<IEmployee> employees)
        {
            foreach (var item in employees)
            {
                try
                {
                    // Concatenation turns a null Signature or FullName into empty text, so only a
                    // throwing getter reaches the catch.
                    PrintProgressInfo(item.Signature + " (" + item.FullName + ")");
                }
                catch (Exception ex)
                {
                    PrintProgressInfo(ex.Message);
                }
            }

            // Twenty dashes: PadLeft widens the one-character string to a total width of 20.
            PrintProgressInfo("-".PadLeft(20, '-'));
        }

        public void Migrate(IDesignCodeLibrary library)
        {
            foreach (var item in library.DesignCodes)
            {
                try
                {
                    PrintProgressInfo(item.Society + " (" + item.Chapter + ")[" + item.Version + "]");
                }
                catch (Exception ex)
                {
                    PrintProgressInfo(ex.Message);
                }
            }
            PrintProgressInfo("-".PadLeft(20, '-'));
        }

        /// <summary>
        /// No try here, so a failure while enumerating the dictionary propagates to the caller.
        /// </summary>
        public void Migrate(IDictionary<string, string> miscs)
        {
            foreach (var misc in miscs)
            {
                PrintProgressInfo("(" + misc.Key + "): (" + misc.Value + ")");
            }
            PrintProgressInfo("-".PadLeft(20, '-'));
        }

        public void Migrate(IIconLibrary library)
        {
            foreach (var item in library.Icons)
            {
                PrintProgressInfo(item.FileName + " : (" + item.ImageKey + ")");
            }
            PrintProgressInfo("-".PadLeft(20, '-'));
        }

        /// <summary>
        /// The outer try covers fetching and enumerating ToolsFromLibrary, including the cast to
        /// ICalculationTool that foreach applies to each element, so a failed cast ends the loop.
        /// An exception reading one tool's properties is caught by the inner try and only skips
        /// that tool's remaining lines.
        /// </summary>
        public void Migrate(ICalculationToolLibrary library)
        {
            try
            {
                foreach (ICalculationTool item in library.ToolsFromLibrary)
                {
                    try
                    {
                        PrintProgressInfo(item.Name);
                        PrintProgressInfo(string.Format("{0} ({1}) [{2}] ({3})", item.FullName, item.OriginalPath, item.ToolTypeDescription, item.OID));
                        PrintProgressInfo(string.Format("{0}: {1}: {2}: {3}: {4}: {5}", item.ResponsibleUnit, item.RevisionAction, item.RevisionDate, item.RevisionDateSort, item.RevisionDescription, item.RevisionResponsible));
                        PrintProgressInfo(string.Format("{0} [{1}]: {2}", item.RuleEdition, item.RuleReference, item.Version));
                        PrintProgressInfo("_-_-_-_-_-_-_-");
                    }
                    catch (Exception ex)
                    {
                        PrintProgressInfo(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintProgressInfo(ex.Message);
            }
            PrintProgressInfo("-".PadLeft(20, '-'));
        }

        /// <summary>
        /// One try wraps the whole loop, so the first exception stops the remaining files. The as
        /// casts yield null when a file is not of the type the enum value implies, and the member
        /// access after them then throws into that catch. OriginalContent?.Length prints as empty
        /// text when there is no content, and an enum value with no case prints only the two common
        /// lines.
        /// </summary>
        public void Migrate(IExcitationLibrary library, ExcitationLibraryType excitationType)
        {
            try
            {
                PrintProgressInfo("Excitation Library, Type = " + excitationType.ToString());
                foreach (IToolFile item in library.Files)
                {
                    PrintProgressInfo(string.Format("{0} [{1}] [{2}] [{3}]", item.FileName, item.FileType, item.DataFormat, item.OriginalContent?.Length));
                    PrintProgressInfo(string.Format("\t[{0}] [{1}] [{2}]", item.EngineType, item.LastModifiedBy, item.LastModifiedDate));
                    switch (excitationType)
                    {
                        case ExcitationLibraryType.EngineExcitation:
                            IEngineExcitationFile de = item as IEngineExcitationFile;
                            PrintProgressInfo("\t[" + de.EngineFamily + "] [" + de.EngineMark + "] [" + de.EngineType + "] [" + de.FiringType + "]");
                            break;
                        case ExcitationLibraryType.CrankShaft:
                            ICrankShaftFile cskf = item as ICrankShaftFile;
                            PrintProgressInfo("\t[" + cskf.CrankShaftType + "] [" + cskf.DrawingNo + "]");
                            break;
                        case ExcitationLibraryType.MANMassElastic:
                            IMANMassElasticFile mel = item as IMANMassElasticFile;
                            PrintProgressInfo("\t[" + mel.CrankpinBore + "] [" + mel.CrankThrow + "] [" + mel.Cylinders + "] [" + mel.FiringId + "]");
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                PrintProgressInfo(ex.Message);
            }
            PrintProgressInfo("-".PadLeft(20, '-'));
        }

        /// <summary>
        /// Each project has its own try, so a failure prints its message, skips that project's
        /// remaining sections and closing separator, and moves on to the next project. bscope is
        /// the same scope cast to the BRUM Scope class; if that cast yields null, the
        /// LightCalculations loop throws and the project's drawings and attachments are not
        /// printed.
        /// </summary>
        public void Migrate(ILightProjectsProxy projects)
        {
            try
            {
                foreach (var project in projects)
                {
                    try
                    {
                        PrintProgressInfo(project.ProjectName);
                        PrintProgressInfo("Responsible: " + project.Responsible + " Status: " + project.Status + " Created date: " + project.CreatedDate);
                        IScope scope = project.RealLightProject.Scope;
                        Scope bscope = project.RealLightProject.Scope as Scope;

                        PrintProgressInfo("~~~~~~" + scope.OID.ToString() + "~~~~~~");

                        foreach (var item in scope.Functions)
                        {
                            Print(item);
                        }
                        foreach (var item in scope.Calculations)
                        {
                            Print(item);
                        }
                        foreach (LightCalculation item in bscope.LightCalculations)
                        {
                            Print(item);
                        }

                        foreach (var item in scope.Drawings)
                        {
                            Print(item);
                        }
                        foreach (var item in scope.Attachments)
                        {
                            Print(item);
                        }

                        PrintProgressInfo("_-_-_-_-_-_-_-");
                    }
                    catch (Exception ex)
                    {
                        PrintProgressInfo(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintProgressInfo(ex.Message);
            }
        }

        /// <summary>
        /// Picks the first project whose name equals projectName exactly (ordinal, case-sensitive)
        /// and prints it as the overload above does. Success and the project's LightProjectID are
        /// reported only when printing finishes; a missing project or any exception returns
        /// Guid.Empty and false, even if some lines were already printed.
        /// </summary>
        public ProjectMigrationStatus Migrate(ILightProjectsProxy projects, string projectName, DuplicateNameMigrateOptions option)
        {
            try
            {
                var thisOne = projects.FirstOrDefault(p => p.ProjectName == projectName);
                if (thisOne == null)
                {
                    return new ProjectMigrationStatus() { ProjectName = projectName, OriginalID = Guid.Empty, IsSuccessfullyMigrated = false};
                }
                PrintProgressInfo(thisOne.ProjectName);
                PrintProgressInfo("Responsible: " + thisOne.Responsible + " Status: " + thisOne.Status + " Created date: " + thisOne.CreatedDate);
                IScope scope = thisOne.RealLightProject.Scope;
                Scope bscope = thisOne.RealLightProject.Scope as Scope;

                PrintProgressInfo("~~~~~~" + scope.OID.ToString() + "~~~~~~");

                foreach (var item in scope.Functions)
                {
                    Print(item);
                }
                foreach (var item in scope.Calculations)
                {
                    Print(item);
                }
                foreach (LightCalculation item in bscope.LightCalculations)
                {
                    Print(item);
                }

                foreach (var item in scope.Drawings)
                {
                    Print(item);
                }
                foreach (var item in scope.Attachments)
                {
                    Print(item);
                }

                PrintProgressInfo("_-_-_-_-_-_-_-");
                return new ProjectMigrationStatus() { ProjectName = projectName, OriginalID = thisOne.LightProjectID, IsSuccessfullyMigrated = true };
            }
            catch (Exception ex)
            {
                PrintProgressInfo(ex.Message);
                return new ProjectMigrationStatus() { ProjectName = projectName, OriginalID = Guid.Empty, IsSuccessfullyMigrated = false };
            }
        }

        /// <summary>
        /// Depth first: the function's header, then each nested function recursively, then its
        /// light calculations, drawings and attachments. Nested functions and light calculations
        /// have their own try, so a failure there leaves siblings printing; an exception from a
        /// drawing or attachment, whose printers have none, lands in this catch and skips the rest
        /// of this function, separator included.
        /// </summary>
        private void Print(IMachineryFunction func)
        {
            try
            {
                PrintProgressInfo(string.Format("---Func Name:{0} OID:({1}) ShortName:[{2}]---", func.DisplayName, func.OID, func.ShortName));
                foreach (IMachineryFunction item in func.Functions)
                {
                    Print(item);
                }
                foreach (ILightCalculation item in func.LightCalculations)
                {
                    Print(item);
                }
                foreach (IDrawing item in func.Drawings)
                {
                    Print(item);
                }
                foreach (IAttachment item in func.Attachments)
                {
                    Print(item);
                }
                PrintProgressInfo("_-_-_-_-_-_-_-");
            }
            catch (Exception ex)
            {
                PrintProgressInfo(ex.Message);
            }
            
        }
        /// <summary>
        /// Attachments[0] is indexed directly, so a calculation with no attachments throws, prints
        /// the exception message and skips the closing separator; the ICalculation overload uses
        /// FirstOrDefault instead.
        /// </summary>
        private void Print(LightCalculation calc)
        {
            try
            {
                PrintProgressInfo(string.Format("---Calc Name:{0} OID:({1}) LastModified:[{2}]---", calc.Name, calc.Calculation.OID, calc.LastModified));
                PrintProgressInfo(string.Format("ProgID:{0} Tool:{1} ToolType:{2}", calc.ProgID, calc.Tool, calc.ToolType));
                Print(calc.Calculation.Attachments[0]);
                PrintProgressInfo("_-_-_-_-_-_-_-");
            }
            catch (Exception ex)
            {
                PrintProgressInfo(ex.Message);
            }
            
        }

        /// <summary>
        /// Only the first attachment is shown; an empty list prints nothing extra, while a null
        /// Data array throws into the catch.
        /// </summary>
        private void Print(ICalculation calc)
        {
            try
            {
                PrintProgressInfo("Calc Name: " + calc.CalculationName + " " + calc.Description + " " + calc.ProgID);
                var att = calc.Attachments.FirstOrDefault();
                if (att != null)
                {
                    PrintProgressInfo(string.Format("Attachment {0} [{1}] [{2}]", att.DisplayName, att.FilePath, att.Data.Length));
                }
            }
            catch (Exception ex)
            {
                PrintProgressInfo(ex.Message);
            }            
        }
        /// <summary>
        /// Same layout as the LightCalculation overload, but passes the single Attachment property
        /// on to an attachment printer, and those skip null.
        /// </summary>
        private void Print(ILightCalculation calc)
        {
            try
            {
                PrintProgressInfo(string.Format("---Calc Name:{0} OID:({1}) LastModified:[{2}]---", calc.Name, calc.Calculation.OID, calc.LastModified));
                PrintProgressInfo(string.Format("ProgID:{0} Tool:{1} ToolType:{2}", calc.ProgID, calc.Tool, calc.ToolType));
                Print(calc.Attachment);
                PrintProgressInfo("_-_-_-_-_-_-_-");
            }
            catch (Exception ex)
            {
                PrintProgressInfo(ex.Message);
            }
            
        }

        /// <summary>
        /// A null drawing prints nothing; with no try here, a null Data array throws to the
        /// caller's catch.
        /// </summary>
        private void Print(IDrawing drawing)
        {
            if (drawing != null)
            {
                PrintProgressInfo(string.Format("Drawing Name:{0} OID:{1} size:{2}", drawing.DisplayName, drawing.OID, drawing.Data.Length));
            }
        }

        /// <summary>
        /// As with drawings, null is skipped and any exception from Data propagates to the caller.
        /// </summary>
        private void Print(IAttachment att)
        {
            if (att != null)
            {
                PrintProgressInfo(string.Format("Attachment Name:{0} OID:{1} size:{2}", att.DisplayName, att.OID, att.Data.Length));
            }
        }

        /// <summary>
        /// The BRUM attachment type is printed without an OID, only its name and byte count.
        /// </summary>
        private void Print(Attachment att)
        {
            if (att != null)
            {
                PrintProgressInfo(string.Format("Attachment name:{0} size:{1}", att.DisplayName, att.Data.Length));
            }
        }

        /// <summary>
        /// Every progress line and every caught exception message goes to standard output through
        /// this one method.
        /// </summary>
        private void PrintProgressInfo(string msg)
        {
            Console.WriteLine(msg);
        }
        /// <summary>
        /// Prints the message, then the exception's own message and stack trace, each on its own
        /// line.
        /// </summary>
        private void PrintProgressError(Exception ex, string msg)
        {
            Console.WriteLine(msg);
            Console.WriteLine(ex.Message);
            Console.WriteLine(ex.StackTrace);
        }
    }

}
