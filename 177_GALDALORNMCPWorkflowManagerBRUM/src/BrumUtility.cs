/*
 * Registers a file type or a file attribute type name with an IFileHandler, but only when the
 * handler does not already list that name. Both methods read the handler's current list, scan it
 * for an exact name match, and add a new Type that carries just the name when none is found.
 * Calling them again with the same name adds nothing.
 */
using System;
using GALDALOR.BRIX.FileHandler;
using GALDALOR.BRIX.BRUM;
using Type = GALDALOR.BRIX.FileHandler.Type;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public static class BrumUtility
    {
        public static void AddFileType(String fileType, IFileHandler fileHandlerFacade)
        {
            IFileHandler fileHandler = fileHandlerFacade;
            Type[] types = fileHandler.GetFileTypes();
            bool exists = false;
            foreach (Type type in types)
            {
                if (type.name == fileType)
                {
                    exists = true;
                    break;
                }
            }
            // Only a miss adds a type, and string == is ordinal and case-sensitive: with "dwg"
            // listed, "DWG" is still added as a separate type.
            if (!exists)
            {
                Type t = new Type();
                t.name = fileType;
                fileHandler.AddFileType(t);
            }
        }

        public static void AddAttributeType(String typename, IFileHandler fileHandlerFacade)
        {
            IFileHandler fileHandler = fileHandlerFacade;
            Type [] types = fileHandler.GetAttributeTypes();
            bool exists = false;
            foreach (Type type in types)
            {
                if (type.name == typename)
                {
                    exists = true;
                    break;
                }
            }
            if (!exists)
            {
                Type t = new Type();
                t.name = typename;
                fileHandler.AddFileAttributeType(t);
            }
        }
    }
}
