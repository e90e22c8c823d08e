/*
 * Exposes a Part through IPart. Each interface member forwards to the matching base member, and
 * the stream methods pass data in and out unchanged. The copy constructor rebuilds the part from
 * the source part's Task, and ClonePart wraps the base clone the same way.
 */
using System;
using System.IO;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class PartAdapter : Part, IPart
    {
        /// <summary>
        /// Uses the base Part's default construction with no Task given.
        /// </summary>
        public PartAdapter()
        {
        }

        public PartAdapter(Part part):base(part.Task)
        { }

        /// <summary>
        /// The base clone is wrapped again so callers keep getting IPart objects.
        /// </summary>
        public IPart ClonePart()
        {
            return new PartAdapter(base.ClonePart());
        }

        #region IPartStuff
        Guid IPart.OID
        {
            get { return OID; }
        }

        string IPart.ModelName
        {
            get { return ModelName; }
            set { ModelName = value; }
        }

        string IPart.Category
        {
            get { return Category; }
            set { Category = value; }
        }

        DateTime IPart.LastModified
        {
            get { return LastModified; }
            set { LastModified = value; }
        }

        string IPart.ModifiedBy
        {
            get { return ModifiedBy; }
            set { ModifiedBy = value; }
        }

        void IPart.SaveDataFromStream(Stream stream)
        {
            base.SaveDataFromStream(stream);
        }

        Stream IPart.LoadDataToStream()
        {
            return base.LoadDataToStream();
        }

        void IPart.Delete()
        {
            base.Delete();
        }

        #endregion
    }
}
