/*
 * Wraps a native OpenGL context group as a reference-counted managed object. The constructor hands
 * an upcast pointer to the base class and keeps its own handle for native calls. Each native call
 * is followed by a pending-exception check, and Dispose calls the native delete only when this
 * object owns the memory.
 */
namespace Ixrivex.SelvaVan.Visualization
{
    using System;
    using System.Runtime.InteropServices;

    public class OpenGLContextGroup : RefCountedObject
    {
        private HandleRef swigCPtr;
        public OpenGLContextGroup(IntPtr cPtr, bool cMemoryOwn) : base(visPINVOKE.OpenGLContextGroup_SWIGUpcast(cPtr), cMemoryOwn)
        {
            this.swigCPtr = new HandleRef(this, cPtr);
        }

        public static HandleRef getCPtr(OpenGLContextGroup obj)
        {
            // A null wrapper maps to a zero handle rather than throwing.
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        protected override void Dispose(bool disposing)
        {
        lock(this)
        {
            if(this.swigCPtr.Handle != IntPtr.Zero)
            {
                if(swigCMemOwn)
                {
                    // Ownership is cleared before the delete call, and the handle is zeroed
                    // afterwards, so a repeated Dispose never deletes twice.
                    swigCMemOwn = false;
                    visPINVOKE.delete_OpenGLContextGroup(swigCPtr);
                }
                swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
            base.Dispose(disposing);
        }
        }

        public OpenGLInfo info()
        {
            // The result wrapper is created as owning its native pointer.
            OpenGLInfo ret = new OpenGLInfo(visPINVOKE.OpenGLContextGroup_info(swigCPtr), true);
            if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public uint ContextCount {
            get {
                uint ret = visPINVOKE.OpenGLContextGroup_ContextCount_get(swigCPtr);
                if (visPINVOKE.SWIGPendingException.Pending) throw visPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            } 
        }

    }

}
