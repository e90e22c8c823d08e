/*
 * Keeps a model's modification time stamps and pushes them on to the owning StructuralPartModel.
 * Only SerializationVersion and LastActivated go through XmlSerializer; the other members are
 * marked XmlIgnore.
 */
using System;
using System.Xml.Serialization;

namespace GALDALOR.Commons.StructuralModel
{
    public class ModelState
    {
        public int SerializationVersion { get; set; } = 201706;

        /// <summary>
        /// XmlSerializer uses this constructor, and it leaves ParentModel null. Until ParentModel
        /// is set, the setters only store local values.
        /// </summary>
        public ModelState() { }

        public ModelState(StructuralPartModel parentModel)
        {
            ParentModel = parentModel;
        }

        public DateTime LastActivated { get; set; }

        private DateTime _structurePropertiesModified;

        [XmlIgnore]
        public DateTime StructurePropertiesModified
        {
            get { return _structurePropertiesModified; }
            set
            {
                _structurePropertiesModified = value;
                // Properties edits and layout edits both write the same LastModifiedStructure, so
                // the parent keeps whichever one was set last.
                if (ParentModel != null) ParentModel.LastModifiedStructure = value;
            }
        }

        private DateTime _structureLayoutModified;

        [XmlIgnore]
        public DateTime StructureLayoutModified
        {
            get { return _structureLayoutModified; }
            set
            {
                _structureLayoutModified = value;
                if (ParentModel != null) ParentModel.LastModifiedStructure = value;
            }
        }

        [XmlIgnore]
        public DateTime GeometryModified
        {
            // GeometryModified has no backing field. Reading it needs ParentModel to be set;
            // writing it without a parent is ignored.
            get { return ParentModel.LastModified; }
            set
            {
                if (ParentModel != null)
                    ParentModel.LastModified = value;
            }
        }

        [XmlIgnore]
        public bool IsOnDeserializedCalled { get; set; }

        [XmlIgnore]
        public StructuralPartModel ParentModel { get; set; }
    }
}
