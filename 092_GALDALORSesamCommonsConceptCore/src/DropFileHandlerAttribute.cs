using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// The file extensions (upper case, with the dot) that a concept implementing <see cref="IDropFileHandler"/> takes
    /// when a file is dropped on it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DropFileHandlerAttribute : Attribute
    {
        public DropFileHandlerAttribute(params string[] extensions)
        {
            Extensions = extensions;
        }

        public string[] Extensions { get; private set; }
    }

    /// <summary>
    /// A concept that takes a file dropped on it.
    /// </summary>
    public interface IDropFileHandler
    {
        void HandleFileDrop(string droppedFilePath, string upperInvariantFileExtension);
    }
}
