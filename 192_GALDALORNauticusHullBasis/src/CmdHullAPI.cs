using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace GALDALOR.Nauticus.Hull.Basis
{
    /// <summary>
    /// Every call needs CmdHullR.dll on the load path at run time; a missing library only fails on
    /// the first call, with DllNotFoundException. The messages buffer is filled by the library with
    /// log text; its size and encoding are set by the caller.
    /// </summary>
    internal class CmdHullAPI
    {
        //Hull exchange between Nauticus and CmdHull:
        //API call 1: int aShipHandle = importNHM(filename, log),             // Handle = integer index, filename = nhm file, log = messages from DLL
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr ImportDXFFile(string fileName, int dxfType, int lengthUnit, Byte[] messages);

        /// <summary>
        /// The returned IntPtr is a handle owned by the library; it must be released with
        /// DeleteShip, since the runtime cannot free it.
        /// </summary>
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr OpenNHMFile(string fileName, Byte[] messages);

        // API call 2: export_ship(aShipHandle, filename, log),                // Save the ship data structure to an XML/text file = NHM file format.
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SaveNHMFile(IntPtr shipHandle, string fileName, Byte[] messages);

        // API call 3: delete_ship(aShipHandle, log)                             // Erase ship from memory to free up memory.
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DeleteShip(IntPtr shipHandle, Byte[] messages);

        // API call 4: aIntersection = intersection(aShipHandle, surf, zpos, log) // trim the hull and capture the resulting curves
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CreateIntersectionSection(IntPtr shipHandle, double xPosition, string fileName, Byte[] messages);

        /// <summary>
        /// limitXAft and limitXFwd bound the cut along x; the resulting curves go to fileName.
        /// </summary>
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CreateIntersectionWaterline(IntPtr shipHandle, double zPosition, double limitXAft, double limitXFwd, string fileName, Byte[] messages);
        /// <summary>
        /// Same as the waterline cut, but at a fixed y position.
        /// </summary>
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CreateIntersectionButtock(IntPtr shipHandle, double yPosition, double limitXAft, double limitXFwd, string fileName, Byte[] messages);
        /// <summary>
        /// The plane is given by three points, so the points must not lie on one line.
        /// </summary>
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CreateIntersectionPlane(IntPtr shipHandle, double p1x, double p1y, double p1z, double p2x, double p2y, double p2z, double p3x, double p3y, double p3z, double limitXAft, double limitXFwd, string fileName, Byte[] messages);
        /// <summary>
        /// Needs only the handle; output goes to fileName like the intersection calls.
        /// </summary>
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CreateDeckCornerCurves(IntPtr shipHandle, string fileName, Byte[] messages);

        // API call:
        // Get xyz of bounding box around CmdHullModel
        // Get min extent in x and in y
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetHullGeometryBoundingBox(IntPtr shipHandle, ref double minX, ref double minY, ref double minZ, ref double maxX, ref double maxY, ref double maxZ, Byte[] messages);
        // API:
        // Make a fuction in PyslDLL to scale an existing geomety in x, y and z or another direction.
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ScaleHullGeometry(IntPtr shipHandle, double scaleX, double scaleY, double scaleZ, Byte[] messages);
        // API:
        // Function in PyslDLL to move an existing geometry with dx, dy and dz.
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int MoveHullGeometry(IntPtr shipHandle, double dX, double dY, double dZ, Byte[] messages);
        // API:
        // Function in PyslDLL to Mirror hull YZ.
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int MirrorHullGeometryYZ(IntPtr shipHandle, Byte[] messages);

        // API:
        // Function in PyslDLL to set attribute to CmdHull model (for example to add unique human readable id to the model to have it in ship relational NHM file...
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetAttribute(IntPtr shipHandle, [MarshalAs(UnmanagedType.LPStr)] string attributeName, [MarshalAs(UnmanagedType.LPStr)] string attributeValue, Byte[] messages);
        // API:
        // Function in PyslDLL to get attribute from CmdHull model
        [DllImport("CmdHullR.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetAttribute(IntPtr shipHandle, [MarshalAs(UnmanagedType.LPStr)] string attributeName, Byte[] attributeValue, Byte[] messages);
    }
}
