using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.WasimSetup;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// A meshsetting contains settings for one patch of a mesh model
    /// </summary>
    /// <remarks>
    /// This is de-facto a data transporter for the meshsetting object. 
    /// Hence, which properties to be Scriptable is crucial.
    /// </remarks>
    public class MeshSetting : WorkspaceObject
    {
        /// <summary>
        /// Parameterless constructor, which serialization and scripting can use to create an
        /// instance before the properties are assigned.
        /// </summary>
        public MeshSetting()
        {
        }

        /// <summary>
        /// Copies the current values into a new MeshInfo, so later edits to this setting do not
        /// change an already returned object. IsAboveWaterline and Index are not carried over.
        /// </summary>
        public MeshInfo GetMeshInfo()
        {
            return new MeshInfo
            {
                Name = PatchName,
                Include = Include,
                ElementsAcross = ElementsAcross,
                ElementsAlong = ElementsAlong,
                GrowthAcross = GrowthAcross,
                GrowthAlong = GrowthAlong,
                CurveIntersection = CurveIntersection
            };
        }

        #region Fields
        /// <summary>
        /// Each backing field is only written through SetValue in its property, so that every
        /// change raises a notification.
        /// </summary>
        private int index;
        private string patchName;
        private bool include;
        private int elementsAcross;
        private int elementsAlong;
        private double growthAcross;
        private double growthAlong;
        private bool curveIntersection;
        private bool isAboveWaterline;
        #endregion

        #region Properties
        /// <summary>
        /// Int type index. 
        /// </summary>
        [DataMember]
        [Scriptable]
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                // Index and PatchName change without RefreshView, so editing them does not ask the
                // view to redraw.
                SetValue(ref index, value);
            }
        }

        /// <summary>
        /// String type patchname. This needs to be really scriptable!
        /// </summary>
        [DataMember]
        [Scriptable]
        public string PatchName
        {
            get
            {
                return patchName;
            }
            set
            {
                SetValue(ref patchName, value);
            }
        }

        /// <summary>
        /// Flag to define whether to include in meshing.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool Include
        {
            get
            {
                return include;
            }
            set
            {
                // RefreshView asks for a redraw, because the included patches and their mesh
                // density are what the view shows.
                SetValue(ref include, value, PropertyChangedFlags.Refresh);
            }
        }

        /// <summary>
        /// Number of element across.
        /// </summary>
        [DataMember]
        [Scriptable]
        public int ElementsAcross
        {
            get
            {
                return elementsAcross;
            }
            set
            {
                // Element counts are stored as given; the setter applies no lower bound, so zero
                // or negative values reach MeshInfo unchanged.
                SetValue(ref elementsAcross, value, PropertyChangedFlags.Refresh);
            }
        }

        /// <summary>
        /// Number of element along.
        /// </summary>
        [DataMember]
        [Scriptable]
        public int ElementsAlong
        {
            get
            {
                return elementsAlong;
            }
            set
            {
                SetValue(ref elementsAlong, value, PropertyChangedFlags.Refresh);
            }
        }

        /// <summary>
        /// Growth in across direction.
        /// </summary>
        [DataMember]
        [Scriptable]
        public double GrowthAcross
        {
            get
            {
                return growthAcross;
            }
            set
            {
                // Growth factors are stored as given, with no range check in this setter.
                SetValue(ref growthAcross, value, PropertyChangedFlags.Refresh);
            }
        }

        /// <summary>
        /// Growth in along direction.
        /// </summary>
        [DataMember]
        [Scriptable]
        public double GrowthAlong
        {
            get
            {
                return growthAlong;
            }
            set
            {
                SetValue(ref growthAlong, value, PropertyChangedFlags.Refresh);
            }
        }

        /// <summary>
        /// Wheter to include curve intersection in meshing algorithm.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool CurveIntersection
        {
            get
            {
                return curveIntersection;
            }
            set
            {
                SetValue(ref curveIntersection, value, PropertyChangedFlags.Refresh);
            }
        }

        /// <summary>
        /// Does not have an XML summary. It is serialized and scriptable like the others, but
        /// GetMeshInfo does not copy it.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool IsAboveWaterline
        {
            get
            {
                return isAboveWaterline;
            }
            set
            {
                SetValue(ref isAboveWaterline, value, PropertyChangedFlags.Refresh);
            }
        }
        #endregion
    }
}
