/*
 * Persists pending changes for the workflow manager's data contexts and configures database
 * creation. Every Save overload ends in SaveImpl, which flushes each context in
 * MachineryDataModel.Pool and then runs the optional CallBack. Only the calculation and project
 * overloads first hand their item to a service together with the SavingType. The other overloads
 * rely entirely on changes already tracked by the pooled contexts. InitializeDatabase is an Entity
 * Framework initializer that creates the database only when it is absent.
 */
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using System;
using System.Data.Entity;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    internal class InitializeDatabase : CreateDatabaseIfNotExists<MachineryDataModel>
    {
        /// <summary>
        /// Adds no seed data beyond what the base initializer does.
        /// </summary>
        protected override void Seed(MachineryDataModel context)
        {
            base.Seed(context);
        }
    }

    public class BackgroundSaving : IBackgroundSaving
    {
        #region ctors

        public BackgroundSaving()
        {
        }

        public BackgroundSaving(Action action)
        {
            CallBack = action;
        }
        #endregion

        #region property

        /// <summary>
        /// Runs after all pooled contexts have saved, so observers see persisted state. It can be
        /// null, and then nothing is notified.
        /// </summary>
        public Action CallBack { get; set; }

        #endregion

        #region public method

        #region Implementation of IBackgroundSaving

        public void Save(string logmessage)
        {
            SaveImpl();
        }

        public void Save(string logmessage, ICalculation calculation, SavingType savingType)
        {
            // Uses an "as" cast, so a calculation that is not a CalculationEntity reaches the
            // service as null.
            CalculationEntity calc = calculation as CalculationEntity;
            new Services.CalculationServices().SaveCalculation(calc, savingType);
            SaveImpl();
        }

        public void Save(string logmessage, IAttachment attachment)
        {
            SaveImpl();
        }

        public void Save(string logmessage, ILightProjectProxy project, SavingType savingType)
        {
            ProjectEntity prj = project.RealLightProject.Project as ProjectEntity;
            // The service is called only when the wrapped project is a ProjectEntity, but the
            // pooled contexts are flushed either way.
            if (prj != null)
            {
                new Services.ProjectServices().SaveProject(prj, savingType);
            }
            SaveImpl();
        }

        public void Save(string logmessage, ITreeObject treeObject, IDrawing drawing, SavingType savingType)
        {
            SaveImpl();
        }

        public void Save(string logmessage, ICalculationTool tool, SavingType savingType)
        {
            SaveImpl();
        }

        public void Save(string logmessage, IToolFile excitation, SavingType savingType)
        {
            SaveImpl();
        }

        #endregion

        #endregion

        #region protected & internal

        /// <summary>
        /// Contexts are saved one at a time in pool order. If one SaveChanges throws, the later
        /// contexts are not saved and CallBack is not invoked.
        /// </summary>
        internal void SaveImpl()
        {
            foreach (MachineryDataModel ctx in MachineryDataModel.Pool)
            {
                ctx.SaveChanges();
            }
            if (CallBack != null) CallBack();
        }

        #endregion
    }
}
