using System.Xml.Serialization;

using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel
{
    /// <summary>
    /// Each structural object may have an associated connection configuration 
    /// if the physical position of the structural object differs from the logical position. 
    /// This class holds information about the physical position, 
    /// information about the penetrated plate or stiffener (if penetration), and 
    /// references for brackets and web plates. 
    /// </summary>
    public class ConnectionConfiguration : WorkspaceObject
    {
        public string OcxId { get; set; }

        public new string Name { get; set; }

        /// <summary>
        /// Position of stiffener in logical work plane.
        /// </summary>
        public Point3D LogicalPosition { get; set; }

        /// <summary>
        /// Reference to the library item used to create the associated stiffener.
        /// </summary>
        public int LibraryId { get; set; }

        /// <summary>
        /// Reference to the library item used to create the associated stiffener.
        /// </summary>
        public int ShearConnectionLibraryId { get; set; }

        /// <summary>
        /// The stiffener is a penetration if this setting is true.
        /// Penetrations are not considered a stiffener type object according to the validation rules and my not have associated requirements.
        /// </summary>
        public bool IsPenetration { get; set; }

        /// <summary>
        /// References are assigned through SetReference so the base WorkspaceObject handles every
        /// change of a linked object the same way.
        /// </summary>
        private Reference<Plate> _penetratedPlate;

        /// <summary>
        /// REFERENCE: Penetrated structural object if stiffener is penetration.
        /// </summary>
        public Reference<Plate> PenetratedPlate
        {
            get { return _penetratedPlate; }
            set
            {
                SetReference(ref _penetratedPlate, value, () => PenetratedPlate);
            }
        }

        private Reference<Stiffener> _penetratedStiffener;

        /// <summary>
        /// REFERENCE: Penetrated structural object if stiffener is penetration.
        /// </summary>
        public Reference<Stiffener> PenetratedStiffener
        {
            get { return _penetratedStiffener; }
            set { SetReference(ref _penetratedStiffener, value, () => PenetratedStiffener); }
        }

        private Reference<Stiffener> _webStiffener;

        /// <summary>
        /// REFERENCE: Web stiffener.
        /// </summary>
        public Reference<Stiffener> WebStiffener
        {
            get { return _webStiffener; }
            set { SetReference(ref _webStiffener, value, () => WebStiffener); }
        }

        /// <summary>
        /// Null when the parent is not a Stiffener.
        /// </summary>
        public Stiffener ParentStiffener => GetParent() as Stiffener;

        private Reference<Plate> _bracket1;

        public Reference<Plate> Bracket1
        {
            get { return _bracket1; }
            set { SetReference(ref _bracket1, value, () => Bracket1); }
        }

        private Reference<Plate> _bracket2;

        public Reference<Plate> Bracket2
        {
            get { return _bracket2; }
            set { SetReference(ref _bracket2, value, () => Bracket2); }
        }

        /// <summary>
        /// A plain property, so changes here bypass the SetReference handling used by the reference
        /// properties.
        /// </summary>
        public StiffenerConnectionConcept StiffenerConnectionConcept { get; set; }

        /// <summary>
        /// Copies all values from argument connection to this instance.
        /// </summary>
        public void CopyFrom(ConnectionConfiguration source)
        {
            OcxId = source.OcxId;
            Name = source.Name;
            Bracket1 = source.Bracket1;
            Bracket2 = source.Bracket2;
            LibraryId = source.LibraryId;
            ShearConnectionLibraryId = source.ShearConnectionLibraryId;
            IsPenetration = source.IsPenetration;
            LogicalPosition = source.LogicalPosition;
            PenetratedStiffener = source.PenetratedStiffener;
            PenetratedPlate = source.PenetratedPlate;
            WebStiffener = source.WebStiffener;
            StiffenerConnectionConcept = source.StiffenerConnectionConcept;
        }

        public ConnectionConfiguration()
        {
        }
        public ConnectionConfiguration(CompositeConcept parent, string name) : base(parent, name)
        {

        }
    }

}
