/*
 * Wraps a native, reference-counted table of 3D node coordinates, with optional integer node ids
 * chosen at construction. Coordinates can be set one at a time after resize, or all at once from a
 * Vec3dArr, a flat double array or a flat float array; ids can be set in the same two ways. nodeId
 * and nodeIndex translate between a position and an id. values and ids fill caller-supplied arrays
 * with the stored data. Every call goes through native code and rethrows any pending native error.
 */
namespace Ixrivex.NordeRa.UnstructGrid {
    using System;
    using System.Runtime.InteropServices;

    public class DataNodes : RefCountedObject {
        private HandleRef swigCPtr;

        /// <summary>
        /// Upcasts for the reference-counted base while this level keeps the DataNodes pointer for
        /// its own calls.
        /// </summary>
        public DataNodes(IntPtr cPtr, bool cMemoryOwn) : base(SytavelUnstructGrid_modulePINVOKE.DataNodes_SWIGUpcast(cPtr), cMemoryOwn) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public static HandleRef getCPtr(DataNodes obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~DataNodes() {
            Dispose();
        }

        /// <summary>
        /// Deletes only when owned and clears the handle before the base releases its state, so
        /// repeat calls are harmless.
        /// </summary>
        public override void Dispose() {
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwn) {
                      swigCMemOwn = false;
                      SytavelUnstructGrid_modulePINVOKE.delete_DataNodes(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
                base.Dispose();
            }
        }

        public override String ToString()
        {
          // Both values are native reads, for example giving "nodeCount=4 - hasNodeIds=Yes".
          return "nodeCount=" + this.NodeCount + " - hasNodeIds=" + (this.HasNodeIds ? "Yes" : "No");
        }

        /// <summary>
        /// hasNodeIds is fixed here, because HasNodeIds has no setter.
        /// </summary>
        public DataNodes(bool hasNodeIds) : this(SytavelUnstructGrid_modulePINVOKE.new_DataNodes(hasNodeIds), true) {
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Each call creates a separate owned Vec3d wrapper around the native result.
        /// </summary>
        public Vec3d node(uint index) {
            Vec3d ret = new Vec3d(SytavelUnstructGrid_modulePINVOKE.DataNodes_node(swigCPtr, index), true);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Sets the node count that setNode and setNodeId index into one node at a time.
        /// </summary>
        public void resize(uint nodeCount) {
            SytavelUnstructGrid_modulePINVOKE.DataNodes_resize(swigCPtr, nodeCount);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        public void setNode(uint index, Vec3d node) {
            SytavelUnstructGrid_modulePINVOKE.DataNodes_setNode(swigCPtr, index, Vec3d.getCPtr(node));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Replaces the coordinates from an array of vectors in one native call.
        /// </summary>
        public void setNodes(Vec3dArr nodes) {
            SytavelUnstructGrid_modulePINVOKE.DataNodes_setNodes__SWIG_0(swigCPtr, Vec3dArr.getCPtr(nodes));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// nodes is a flat array passed with an explicit node count. For 3D nodes that is three
        /// values each, so 4 nodes take 12 doubles.
        /// </summary>
        public void setNodes(double[] nodes, uint nodeCount) {
            SytavelUnstructGrid_modulePINVOKE.DataNodes_setNodes__SWIG_1(swigCPtr, nodes, nodeCount);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Float counterpart of the flat overload, for callers holding single-precision data.
        /// </summary>
        public void setNodesFloat(float[] nodes, uint nodeCount) {
            SytavelUnstructGrid_modulePINVOKE.DataNodes_setNodesFloat(swigCPtr, nodes, nodeCount);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Position-to-id lookup, the reverse of nodeIndex.
        /// </summary>
        public int nodeId(uint index) {
            int ret = SytavelUnstructGrid_modulePINVOKE.DataNodes_nodeId(swigCPtr, index);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Id-to-position lookup. The unsigned result is the kind of index that node, setNode and
        /// setNodeId take.
        /// </summary>
        public uint nodeIndex(int nodeId) {
            uint ret = SytavelUnstructGrid_modulePINVOKE.DataNodes_nodeIndex(swigCPtr, nodeId);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void setNodeId(uint index, int nodeId) {
            SytavelUnstructGrid_modulePINVOKE.DataNodes_setNodeId(swigCPtr, index, nodeId);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Sets all ids from an IntArr. The int[] overload below does the same from a plain array
        /// plus a count.
        /// </summary>
        public void setNodeIds(IntArr nodeIds) {
            SytavelUnstructGrid_modulePINVOKE.DataNodes_setNodeIds__SWIG_0(swigCPtr, IntArr.getCPtr(nodeIds));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// nodeCount tells native code how many entries of nodeIds to read, one id per node.
        /// </summary>
        public void setNodeIds(int[] nodeIds, uint nodeCount) {
            SytavelUnstructGrid_modulePINVOKE.DataNodes_setNodeIds__SWIG_1(swigCPtr, nodeIds, nodeCount);
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// An output parameter: native code writes the stored coordinates into val instead of
        /// returning them.
        /// </summary>
        public void values(DoubleArr val) {
            SytavelUnstructGrid_modulePINVOKE.DataNodes_values(swigCPtr, DoubleArr.getCPtr(val));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Fills val with the node ids, the counterpart of values.
        /// </summary>
        public void ids(IntArr val) {
            SytavelUnstructGrid_modulePINVOKE.DataNodes_ids(swigCPtr, IntArr.getCPtr(val));
            if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
        }



        /// <summary>
        /// Read live from native code on each access.
        /// </summary>
        public uint NodeCount {
            get {
                uint ret = SytavelUnstructGrid_modulePINVOKE.DataNodes_NodeCount_get(swigCPtr);
                if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            } 
        }

        public bool HasNodeIds {
            get {
                bool ret = SytavelUnstructGrid_modulePINVOKE.DataNodes_HasNodeIds_get(swigCPtr);
                if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
                return ret;
            } 
        }
    }
}
