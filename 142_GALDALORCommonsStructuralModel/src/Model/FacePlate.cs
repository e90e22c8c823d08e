/*
 * Models a face plate as a composite concept that holds a thickness parameter, a material id, edge
 * ids and a child stiffener group. The group and the thickness parameter are created lazily
 * through relational properties on first read. Any member that reads them, including detaching,
 * copying and deserialisation, can therefore create them. Copying runs inside an initialisation
 * scope built from the undo/redo, data flow, journal and geometry services.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using QuantityTypes;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public class FacePlate : CompositeConcept
    {
        private RelationalProperty<StiffenerGroup> _stiffenerGroup;
        private RelationalProperty<LengthParameter> _t;
        private int _materialId;

        public string Name
        {
            get;
            set;
        }
        #region Constructors

        public FacePlate()
        {
        }

        #endregion

        public StiffenerGroup StiffenerGroup
        {
            get
            {
                if (_stiffenerGroup == null)
                {
                    _stiffenerGroup = new RelationalProperty<StiffenerGroup>(this, "StiffenerGroup", () =>
                    {
                        return CreateGroup(Name + "StiffenerGroup"); // groupname must be different from building object
                    });
                }
                return _stiffenerGroup.Value;
            }
        }

        public StiffenerGroup CreateGroup(string name)
        {
            // The child's scriptable name adds this plate's scriptable name to the given name,
            // while the group's Name stays as given. For example, name FP1StiffenerGroup on a
            // plate whose scriptable name is S gives the child FP1StiffenerGroup_S.
            var returnStiffenerGroup = CreateChild<StiffenerGroup>(name + "_" + ScriptableName, "Geometry");
            returnStiffenerGroup.Name = name;

            // Without a parent group, the new group's ParentPanel is left unset.
            if (ParentGroup != null)
                returnStiffenerGroup.ParentPanel = ParentGroup.ParentPanel;

            return returnStiffenerGroup;
        }

        public LengthParameter T
        {
            get
            {
                if (_t == null)
                {
                    // Registered under the name _t rather than T.
                    _t = new RelationalProperty<LengthParameter>(this, "_t", CreateParameter<LengthParameter>);
                }
                return _t.Value;
            }
        }

        #region Constructors

        public FacePlate(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #endregion

        #region Properties

        public StiffenerGroup StiffenerGroupExpression
        {
            get { return StiffenerGroup; }
            set
            {
                // Reading StiffenerGroup first creates the relational property if needed, so
                // _stiffenerGroup is not null when it is assigned. A null current value skips the
                // assignment.
                if (StiffenerGroup != null)
                    _stiffenerGroup.Value = value;
            }
        }

        public string ThicknessExpression
        {
            get { return T.Expression; }
            set { T.Expression = value; }
        }

        public List<int> EdgeIds { get; set; } = new List<int>();
        public int MaterialId
        {
            get { return _materialId; }
            set
            {
                _materialId = value;
                // The value is stored even before the plate is attached to data flow, but change
                // notifications are raised only once DataFlowEntry exists.
                if (DataFlowEntry == null)
                    return;
                DataFlowEntry.NotifyChanged(this);
                RaisePropertyChanged(() => MaterialId);
            }
        }

        [XmlIgnore]
        public FacePlateGroup ParentGroup { get; set; }
        #endregion

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Reading StiffenerGroup here creates the group if it did not exist yet.
            foreach (var fpStiff in StiffenerGroup.Stiffeners)
                fpStiff.TagForGraphicModel = null;
        }

        #region Public
        public void CopyFrom(FacePlate fp, TransformationInfo transInfo)
        {
            using (new InitializationScope(GetUndoRedoService(), GetDataFlowService(),
                GetJournalService(), GeometryAsyncService.Service as IGeometryAsyncService))
            {
                T.Expression = fp.T.Expression;
                MaterialId = fp.MaterialId;
                StiffenerGroup.CopyFrom(fp.StiffenerGroup, transInfo, null);
            }
        }
        #endregion
        #region IDataflowSource implementation
        /// <summary>
        /// Does nothing for any data flow source.
        /// </summary>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
        }
        #endregion

        protected override void OnDeserialized()
        {
            // Each stiffener of the group gets its own deserialisation callback through the
            // IRelationalObject interface.
            foreach (var fpStiff in StiffenerGroup.Stiffeners)
                ((IRelationalObject)fpStiff).OnDeserialized();
        }
    }
}
