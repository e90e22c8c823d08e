/*
 * Sets up Entity Framework migrations for the MachineryDataModel context, with automatic schema
 * updates and no seed data.
 */
using System.Data.Entity.Migrations;
using GALDALOR.NMCP.WorkflowManager.EntityFramework;

namespace GALDALOR.ZALRELIO.WorkflowManager.EntityFramework.Migrations
{
    internal sealed class Configuration : DbMigrationsConfiguration<MachineryDataModel>
    {
        public Configuration()
        {
            // Lets model changes update the database schema without explicit migration classes.
            AutomaticMigrationsEnabled = true;
        }

        protected override void Seed(MachineryDataModel context)
        {
        }
    }
}
