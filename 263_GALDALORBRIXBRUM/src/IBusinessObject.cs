using System;

namespace GALDALOR.BRIX.BRUM {
    public interface IBusinessObject {
        /// <summary>
        /// Mark the object for deletion
        /// </summary>
        void Delete();
        
        Guid Oid { get; set; }
        
        string Uid { get; set; }

        /// <summary>
        /// Row version used to detect concurrent changes.
        /// </summary>
        byte[] TimeStamp {get;}

        bool IsNew { get; }
        
        bool IsDirty { get; }
        
        bool IsDeleted { get; }
        
        IUnitOfWork UnitOfWork { get; }

        /// <summary>
        /// Reads and writes properties by name. The set method returns false when the property
        /// cannot be set.
        /// </summary>
        string GetPropertyValue(string property);

        bool SetPropertyValue(string property, object value);

        bool HasProperty(string property);
        
        /// <summary>
        /// Disconnect detaches the object from its unit of work; Connect attaches it to another
        /// one.
        /// </summary>
        void Disconnect();

        void Connect(IUnitOfWork unitOfWork);

        /// <summary>
        /// Marks the object clean.
        /// </summary>
        void markClean();

        /// <summary>
        /// Reloads the object.
        /// </summary>
        void Refresh();
    }
}
