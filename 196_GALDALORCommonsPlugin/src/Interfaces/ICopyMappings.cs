namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.Collections.Generic;
    using GALDALOR.Commons.ModelCore;

    public interface ICopyMappings
    {
        /// <summary>
        /// Adds a one to one mapping 
        /// </summary>
        /// <typeparam name="T">the copy type</typeparam>
        /// <param name="original">The original that has a copy</param>
        /// <param name="copy">The copy of the original</param>
        void AddNewMapping<T>(T original, T copy) where T:class;
        /// <summary>
        /// Replaces an existing mapping for the original instead of adding a new one.
        /// </summary>
        void ReplaceNewMapping<T>(T original, T copy) where T : class;

        /// <summary>
        /// Adds one copy to the list of copies for the original.
        /// </summary>
        void AddNewOneToManyMapping<T>(T original, T copy) where T : class;
        /// <summary>
        /// Adds a maping that is one original to many copies
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="original">The Original typed object</param>
        /// <param name="copy">The copy typed object</param>
        void AddNewOneToManyMapping<T>(T original, List<T> copy) where T:class;

        /// <summary>
        /// Gets the copy of the original object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="original">The original object that has a copy in this mapping</param>
        /// <returns></returns>
        T GetCopy<T>(T original) where T : class;

        /// <summary>
        /// Gets the copy of the original object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="originalScriptableName">The original scriptable object name that has a copy in this mapping</param>
        /// <param name="service">scripting service of workspace where the object is</param>
        /// <returns></returns>
        T GetCopy<T>(string originalScriptableName, IScriptingService service) where T : class;

        /// <summary>
        /// Gets the copy of the original object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="original">The original id that has a copy in this mapping</param>
        /// <param name="copy">The copy of the id</param>
        /// <returns></returns>
        bool TryGetCopy<T>(T original, out T copy) where T : class;

        /// <summary>
        /// Gets the list of copies that maps to the original object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="original">The id of the original to search for</param>
        /// <returns></returns>
        List<T> GetCopies<T>(T original) where T : class;

        /// <summary>
        /// Gets all the one to one mappings in this map for the given type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        List<KeyValuePair<T, T>> GetOneToOneMappings<T>() where T : class;
        
        /// <summary>
        /// Gets all the one to many mappingss in this map for the given type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        List<KeyValuePair<T, List<T>>> GetOneToManyMappings<T>() where T : class;    

        /// <summary>
        /// Gets all the T object instances stored as the mapped items in this map
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        List<T> GetValues<T>() where T : class;

        /// <summary>
        /// Makes a union of the two maps
        /// </summary>
        /// <param name="otherMap"></param>
        void Add(ICopyMappings otherMap);

        /// <summary>
        /// Gets a reverse mapping from copy to original
        /// </summary>
        /// <returns></returns>
        ICopyMappings GetCopyToOriginalMapping();
    }

}
