/*
 * Wraps an IconRepo, built with the caller's MachineryDataModel when one is given and with none
 * otherwise, and forwards each call to it unchanged. Icon entities can be created from nothing, a
 * file path, a System.Drawing Icon or an icon library item. They can then be added, found by OID,
 * listed or deleted.
 */
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Repository;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Services
{
    public class IconServices
    {
        private IconRepo repo;

        public IconServices(MachineryDataModel model = null)
        {
            repo = (model == null) ? new IconRepo() : new IconRepo(model);
        }

        public IconEntity CreateIconEntity()
        {
            return repo.CreateIconEntity();
        }

        public IconEntity CreateIconEntity(string filePath)
        {
            return repo.CreateIconEntity(filePath);
        }

        public IconEntity CreateIconEntity(Icon icon)
        {
            return repo.CreateIconEntity(icon);
        }

        public IconEntity CreateIconEntity(IIconLibraryItem item)
        {
            return repo.CreateIconEntity(item);
        }

        /// <summary>
        /// Returns whatever the repository's AddIconEntity returns, not the argument itself.
        /// </summary>
        public IconEntity AddIconEntity(IconEntity icon)
        {
            return repo.AddIconEntity(icon);
        }

        public IconEntity FindIconEntity(Guid oid)
        {
            return repo.FindIconEntity(oid);
        }

        public IList<IconEntity> FindAllIcons()
        {
            return repo.FindAllIcons();
        }

        public void DeleteIconEntity(IconEntity icon)
        {
            repo.DeleteIconEntity(icon);
        }
    }
}
