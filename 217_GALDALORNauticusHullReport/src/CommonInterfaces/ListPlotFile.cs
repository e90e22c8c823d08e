/*
 * A list of PlotFile entries with helpers that move entries to and from untyped object
 * collections. Every object coming in is cast to PlotFile, so any other type throws
 * InvalidCastException, while a null passes the cast and is stored as a null entry.
 */
using System.Collections.Generic;


namespace GALDALOR.Nauticus.Hull.Report.CommonInterfaces
{
    public class ListPlotFile:List<PlotFile>
    {
        private object _addLock = new object();
        /// <summary>
        /// Only calls made through this method hold _addLock while adding.
        /// </summary>
        public void AddLocked(object objEntry)
        {
            lock (_addLock)
            {
                this.Add((PlotFile)objEntry);
            }
        }
        
        public static ListPlotFile FromObjectList(List<object> objectList)
        {
            ListPlotFile bList = new ListPlotFile();
            foreach (object o in objectList)
            {
                bList.Add((PlotFile)o);
            }
            return bList;
        }
        
        public void AddObjectList(List<object> objectList)
        {
            foreach (object o in objectList)
            {
                this.Add((PlotFile)o);
            }
        }
        
        /// <summary>
        /// Keeps both count and order, so a list of three entries gives an object[3] with the same
        /// entries at the same indexes.
        /// </summary>
        public static object[] ToObjectArray(List<PlotFile> typeList)
        {
            object[] oblist = new object[typeList.Count];
            for (int i = 0; i < typeList.Count; i++)
            {
                object o = typeList[i];
                oblist[i] = o;
            }
            return oblist;
        }
        public object[] ToObjectArray()
        {
            return ListPlotFile.ToObjectArray(this);
        }
    }
}
