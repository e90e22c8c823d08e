/*
 * Holds a point as three lengths, X, Y and Z, which start at zero metres and are serialized and
 * scriptable. Each setter passes the new value, the property name and the AffectsRender flag to
 * the base SetValue method.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Commons.ModelCore;
using System.Runtime.Serialization;
using QuantityTypes;
namespace GALDALOR.HydroD.HydroModeling {
    public class SectionPoint : WorkspaceObjectSlimAttachDetachNotifications {
        /// <summary>
        /// Sets each coordinate explicitly to zero metres, so a new point starts at the origin.
        /// </summary>
        public SectionPoint() {
            X = 0 * Length.Metre;
            Y = 0 * Length.Metre;
            Z = 0 * Length.Metre;
        }
        [DataMember]
        [Scriptable(true)]
        public Length X {
            get { return m_x; }
            // Y and Z use the same setter pattern.
            set { SetValue(ref m_x, value, nameof(X), PropertyChangedFlags.None | PropertyChangedFlags.AffectsRender); }
        }
        private Length m_x;
        [DataMember]
        [Scriptable(true)]
        public Length Y {
            get { return m_y; }
            set { SetValue(ref m_y, value, nameof(Y), PropertyChangedFlags.None | PropertyChangedFlags.AffectsRender); }
        }
        private Length m_y;
        [DataMember]
        [Scriptable(true)]
        public Length Z {
            get { return m_z; }
            set { SetValue(ref m_z, value, nameof(Z), PropertyChangedFlags.None | PropertyChangedFlags.AffectsRender); }
        }
        private Length m_z;
    }
}
