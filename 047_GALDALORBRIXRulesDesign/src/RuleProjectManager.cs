using System;
using System.IO;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// RuleProjectManager is the centralized manager of RuleProject objects.
    /// At any time there is only one instance of RuleProjectManager.
    /// This instance manages all loaded RuleProject object.
    /// At any time there is only one loaded RuleProject object, which is called current.
    /// The code in this file provides public methods to create or load rule projects.
    /// </summary>
    public class RuleProjectManager
    {

        #region Public Events

        /// <summary>
        /// Subscribers receive only the action, not the project, so they read CurrentProject when
        /// the event fires.
        /// </summary>
        public delegate void CurrentProjectUpdatedHandler(ProjectUpdatedEventArgs e);
        public event CurrentProjectUpdatedHandler CurrentProjectUpdated;
        private void OnCurrentProjectUpdated(ProjectUpdateAction action)
        {
            if (CurrentProjectUpdated != null)
            {
                CurrentProjectUpdated(new ProjectUpdatedEventArgs(action));
            }
        }

        #endregion

        #region Public Methods

        public RuleProject NewProject(string projectName, string projectPath)
        {

            // The previous project is replaced without unsubscribing from its RuleProjectUpdated
            // event, so a replaced project that is still alive can still raise Modified through
            // this manager.
            _currentRuleProject = new RuleProject();
            _currentRuleProject.RuleProjectUpdated += new EventHandler(_currentRuleProject_RuleProjectUpdated);
            _currentRuleProject.New(projectName, projectPath);
            // Loaded is raised only after New returns, so handlers see a fully initialised current
            // project; if New throws, no event is raised but _currentRuleProject already points at
            // the new object.
            OnCurrentProjectUpdated(ProjectUpdateAction.Loaded);

            return _currentRuleProject;
        }

        void _currentRuleProject_RuleProjectUpdated(object sender, EventArgs e)
        {
            OnCurrentProjectUpdated(ProjectUpdateAction.Modified);
        }

        public RuleProject OpenProject(string projectFilePath)
        {

            RuleProject project = new RuleProject();
            project.Open(projectFilePath);
            project.RuleProjectUpdated += new EventHandler(_currentRuleProject_RuleProjectUpdated);
            _currentRuleProject = project;
            OnCurrentProjectUpdated(ProjectUpdateAction.Loaded);
         
            return _currentRuleProject;

        }

        public RuleProject CurrentProject
        {
            get { return _currentRuleProject; }
        }

        #endregion

        #region Private/Protected Members

        /// <summary>
        /// Static, so every RuleProjectManager instance shares one current project.
        /// </summary>
        private static RuleProject _currentRuleProject;

        #endregion


        #region Static Methods

        /// <summary>
        /// copied from http://forums.microsoft.com/MSDN/ShowPost.aspx?PostID=59093&SiteID=1
        /// This method compares an absolute path to another absolute path, but relative to the
        /// directory tree. I.E. if I am calling this method it is because I cannot specify that
        /// the file I am referencing is relative to the parent (ie: ../../test.txt) and must supply
        /// the entire path.
        /// </summary>
        /// <param name="absPathFromFile">This should be an absolute path to a file or directory</param>
        /// <param name="absPathTo">This should be an absolute path to a file or directory</param>
        /// <returns>This method will return the relative path that leads from absPathFromFile to absPathTo</returns>
        public static string RelativePath(string absPathFromFile, string absPathTo)
        {

            string pathFrom;
            // Taken before the path is made absolute, so a relative directory name is tested
            // against the process current directory.
            bool pathFromIsDirAndExists = Directory.Exists(absPathFromFile);
            if (!Path.IsPathRooted(absPathFromFile))
            {
                // A relative path is anchored at the process current directory, for example
                // "a\b.txt" becomes "C:\work\a\b.txt" when the current directory is C:\work.
                pathFrom = System.Environment.CurrentDirectory + "\\" + absPathFromFile;
            }
            else
            {
                pathFrom = absPathFromFile;
            }

            string pathTo;
            if (!Path.IsPathRooted(absPathTo))
            {
                pathTo = System.Environment.CurrentDirectory + "\\" + absPathTo;
            }
            else
            {
                pathTo = absPathTo;
            }

            string relativePath = "";
            string pathToCheck;
            string pathFromCheck;
            if (!pathFromIsDirAndExists)
            {
                // A path that is not an existing directory is treated as a file, so the walk
                // starts from its containing folder.
                pathFromCheck = System.IO.Path.GetDirectoryName(pathFrom);
            }
            else
            {
                pathFromCheck = pathFrom;
            }

            // Comparison is case-insensitive and ignores a trailing backslash on the target, but
            // the returned tail is cut from the original pathTo, keeping its case.
            pathToCheck = pathTo.ToLower().TrimEnd('\\');
            pathFromCheck = pathFromCheck.ToLower().TrimEnd('\\');

            // first, if the paths have no roots in common then just return the full
            // pathTo
            string pathToRoot = Path.GetPathRoot(pathToCheck);
            string pathFromRoot = Path.GetPathRoot(pathFrom.ToLower());
            // Different drives or shares have no relative form, so the absolute target is
            // returned.
            if (pathToRoot != pathFromRoot)
            {
                return pathTo;
            }

            string pathRootCommon = pathFromCheck;

            // Climb one directory per step, adding "..\" each time, until the target starts with
            // the remaining prefix. For example, from c:\a\b\f.txt to c:\a\c\g.txt the start is
            // c:\a\b, it climbs once to c:\a, and the result is "..\c\g.txt". The test matches
            // whole folder names, so c:\ab does not count as under c:\a.
            while (!(pathToCheck == pathRootCommon || pathToCheck.StartsWith(pathRootCommon + Path.DirectorySeparatorChar)) && pathRootCommon != "")
            {
                // Once no backslash is left, ParentDirectoryPath returns "" and the loop ends.
                pathRootCommon = ParentDirectoryPath(pathRootCommon);
                relativePath += "..\\";
            }

            if (pathRootCommon == "")
            {
                // no common path, same as root
                return pathTo;
            }
            else
            {
                // Nothing is appended when the target is the common prefix itself, which leaves
                // only "..\" segments or an empty string.
                if (pathTo.Length >= pathRootCommon.Length + 1)
                {

                    // This is the case when we're going down in the hierarchy only
                    if (pathFromCheck == pathFromRoot)
                    {
                        // A root such as "c:\" already ends in a backslash, so there is no
                        // separator to skip.
                        relativePath += pathTo.Substring(pathRootCommon.Length);
                    }
                    else
                    {
                        // The +1 skips the backslash between the common prefix and the rest of the
                        // target.
                        relativePath += pathTo.Substring(pathRootCommon.Length + 1);
                    }
                }

            }

            // If the 2 paths are the same there still won't be any slashes... make one.
            if (relativePath.Length == 0)
            {
                // An empty result means both paths name the same directory.
                relativePath = ".";
            }
            return relativePath;
        }

        /// <summary>
        /// copied from http://forums.microsoft.com/MSDN/ShowPost.aspx?PostID=59093&SiteID=1
        /// This method will compute the absolute path to a target, relative to an orgin
        /// Use this with RelativePath for cross platform compatibility
        /// </summary>
        /// <param name="absPathOrigin">The absolute path to the origin</param>
        /// <param name="relPathTarget">The relative path to the target</param>
        /// <returns>An aboslute path to the target</returns>
        public static string AbsolutePath(string absPathOrigin, string relPathTarget)
        {
            // Path.Combine returns relPathTarget unchanged when it is rooted; ".." segments are
            // kept, not collapsed.
            return Path.Combine(absPathOrigin, relPathTarget);
        }

        /// <summary>
        /// Splits at the last backslash only, so forward slashes are not separators here. A path
        /// with no backslash, or only one at index 0, gives "", which ends the loop in
        /// RelativePath.
        /// </summary>
        public static string ParentDirectoryPath(string dirPath)
        {
            string parentDirPath;
            int slashIndex = dirPath.LastIndexOf('\\');
            if(slashIndex > 0)
            {
                parentDirPath = dirPath.Substring(0, slashIndex);
            }
            else
            {
                parentDirPath = "";
            }

            return parentDirPath;

        }

        #endregion
    }

    public class ProjectUpdatedEventArgs : EventArgs
    {
        public ProjectUpdateAction Action;
        public ProjectUpdatedEventArgs(ProjectUpdateAction action)
        {
            this.Action = action;
        }
    }

}
