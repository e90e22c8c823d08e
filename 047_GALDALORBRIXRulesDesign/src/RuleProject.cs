namespace GALDALOR.BRIX.Rules.Design {
    using System;
    using System.Collections;
    using System.IO;
    using System.Xml;
    using System.Xml.XPath;
    using GALDALOR.BRIX.Rules;

    /// <summary>
    /// Summary description for RuleProject.
    /// </summary>
    public class RuleProject
    {

        public const String FileCategoryRulebase    = "rulebase";
        public const String FileCategoryTable       = "ruletable";
        public const String FileCategoryInterface   = "interface";
        public const String FileCategoryTaskModel   = "taskmodel";
        public const String FileCategoryDiagram     = "diagram";

       #region Public Events
        public event EventHandler RuleProjectUpdated;
       #endregion // Public Events

       #region Event Handling
        private void OnRuleProjectUpdated()
        { // Call any event listeners
            if (RuleProjectUpdated != null)
            RuleProjectUpdated(this, new EventArgs());
        }
       #endregion // Event Handling

       #region Private Fields
        private string _projectFilePath;
        private Guid _projectId;
        private XmlDocument _projectXml;
        private string _name;
        /// <summary>
        /// This starts as true, so a project that has never been saved counts as needing a save.
        /// </summary>
        private bool _isDirty = true;
       #endregion // Private Fields

       #region Construction & Initialization
        public RuleProject(){ }
       #endregion // Construction & Initialization


       #region Public Properties
        /// <summary>
        /// .Name
        /// Gets or sets the name of this Rule Project.
        /// </summary>
        public String Name
        {
            get { return _name; }
            set
            { // update the Xml as well
                _name = value;
                // The name is stored both in the field and in the XML, so the saved project file
                // matches. This throws when no project is open, because _projectXml is null.
                XmlNode hn = _projectXml.SelectSingleNode("ruleproject/name");
                if (hn != null)
                    hn.InnerText = _name;
                Touch();
            }
        }

        /// <summary>
        /// .ProjectId
        /// Gets the Rule Project's unique identifier.
        /// </summary>
        public Guid ProjectId
        {
            get { return _projectId; }
        }

        /// <summary>
        /// .GetRulebasePaths
        /// Gets a list of all the Rulebases in this Rule Project.
        /// </summary>
        public String[] GetRulebasePaths()
        {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager; xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            ArrayList arlist = new ArrayList();
            // The returned strings are the stored paths, so they are usually relative to the
            // project directory. Older-layout entries that have no <name> child are not included.
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/rulebases/rulebase/name", xmnsmanager);
            while( xpnodeselect.MoveNext() )
             { XPathNavigator xpimagenode = xpnodeselect.Current;
                arlist.Add(xpimagenode.InnerXml);
             }
            return (String[])arlist.ToArray(typeof(String));
        }

        /// <summary>
        /// .GetTablePaths
        /// Gets a list of all the RuleTables in this Rule Project.
        /// </summary>
        public String[] GetTablePaths()
        {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager; xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            ArrayList arlist = new ArrayList();
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/ruletables/ruletable/name", xmnsmanager);
            while( xpnodeselect.MoveNext() )
             { XPathNavigator xpimagenode = xpnodeselect.Current;
                arlist.Add(xpimagenode.InnerXml);
             }
            return (String[])arlist.ToArray(typeof(String));
        }

        /// <summary>
        /// .GetInterfacePaths
        /// Gets a list of all the Interfaces in this Rule Project.
        /// </summary>
        public String[] GetInterfacePaths()
        {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager; xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            ArrayList arlist = new ArrayList();
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/interfaces/interface/name", xmnsmanager);
            while( xpnodeselect.MoveNext() )
             { XPathNavigator xpimagenode = xpnodeselect.Current;
                arlist.Add(xpimagenode.InnerXml);
             }
            return (String[])arlist.ToArray(typeof(String));
        }

        /// <summary>
        /// .GetTaskModelPaths
        /// Gets a list of all the TaskModels in this Rule Project.
        /// </summary>
        public String[] GetTaskModelPaths()
        {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager; xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            ArrayList arlist = new ArrayList();
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/taskmodels/taskmodel/name", xmnsmanager);
            while( xpnodeselect.MoveNext() )
             { XPathNavigator xpimagenode = xpnodeselect.Current;
                arlist.Add(xpimagenode.InnerXml);
             }
            return (String[])arlist.ToArray(typeof(String));
        }

        /// <summary>
        /// .GetDiagramPaths
        /// Gets a list of all the Diagrams in this Rule Project.
        /// </summary>
        public String[] GetDiagramPaths()
        {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager; xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            ArrayList arlist = new ArrayList();
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/diagrams/diagram/name", xmnsmanager);
            while( xpnodeselect.MoveNext() )
             { XPathNavigator xpimagenode = xpnodeselect.Current;
                arlist.Add(xpimagenode.InnerXml);
             }
            return (String[])arlist.ToArray(typeof(String));
        }

        /// <summary>
        /// .IsProjectOpen
        /// Gets a value indicating if a project is active.
        /// </summary>
        public bool IsProjectOpen
        {
            get
            {
                // A project counts as open whenever a document is loaded or created. CloseProject
                // sets the document to null, and most members then throw.
                if (_projectXml != null)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// .ProjectDirectory
        /// Gets the path where the project file resides
        /// </summary>
        public String ProjectDirectory
        { get { return Path.GetDirectoryName(_projectFilePath); } }


        /// <summary>
        /// .ProjectPath
        /// Gets the path to the current project file.
        /// </summary>
        public String ProjectPath
        { get { return _projectFilePath; } }

        /// <summary>
        /// .ProjectXML
        /// Gets the XML for the entire rule project.
        /// </summary>
        public XmlDocument ProjectXML
        { get { return _projectXml; } }


        /// <summary>
        /// .IsDirty
        /// Gets and sets whether the rule project needs saving.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }
       #endregion

       #region Public Methods

        /// <summary>
        /// .New
        /// This creates a new Rule Project.
        /// </summary>
        public void New(String projectName, String projectPath)
        { // Name the rulebase
            _name = projectName;
            _projectFilePath = projectPath;

            _projectId = Guid.NewGuid();

            // Create the XML code structure
            _projectXml = new XmlDocument();

            // Create the root node
            XmlElement rootNode = _projectXml.CreateElement("ruleproject");
            rootNode.SetAttribute("id", _projectId.ToString());
            // Set up the name element
            XmlElement nameElem = _projectXml.CreateElement("name");
            nameElem.InnerText = _name;
            rootNode.AppendChild(nameElem);
            // Attach the whole thing to the doc now
            _projectXml.AppendChild(rootNode);

            // Add placeholder nodes for rulebases, tables and interfaces
            //  (leaving this out will cause a lot of exception flags!!)
            _VerifyAndCreateStaticXml(rootNode);
            // Enable saving and set as changed
            Touch();
        }

        /// <summary>
        /// .Open
        /// Loads an existing rule project, given its path on disk.
        /// </summary>
        public void Open(String projectFilePath)
        { // Load the Xml from this file
            XmlDocument loadedXml = new XmlDocument();
            // Load throws on a missing or malformed file. The new document is assigned only after
            // Load succeeds, so a failure leaves the current project in place.
            loadedXml.Load(projectFilePath);
            _projectXml = loadedXml;
            // Once it loaded okay, save the project filepath
            _projectFilePath = projectFilePath;

            XmlNode projectNode = _projectXml.SelectSingleNode("ruleproject");
            if (projectNode != null)
            { // Cast the root node as an element
                XmlElement projectElem = (XmlElement)projectNode;

                XmlNode nameNode = projectNode.SelectSingleNode("name");
                // An empty or missing name element leaves _name unchanged, so a value from an
                // earlier project may remain.
                if ((nameNode != null) && (nameNode.InnerText.Length > 0))
                _name = nameNode.InnerText;

                // Read in the GUID
                String guidAsString = projectElem.GetAttribute("id");
                // A project with no id attribute gets a new GUID written into the XML, so the same
                // id is kept from the next save onward. A malformed value makes the Guid
                // constructor throw.
                if (guidAsString != "")
                {
                    _projectId = new Guid(guidAsString);
                }
                else
                {
                    _projectId = Guid.NewGuid();
                    projectElem.SetAttribute("id", _projectId.ToString());
                }
            }

            // see if there are common, rulebase, interface, table elements
            //  if not, add them
            _VerifyAndCreateStaticXml(projectNode as XmlElement);

            // ok
            Touch();
            Untouch();
        }

        /// <summary>
        /// .CloseProject
        /// Just closes the rule project.
        /// </summary>
        public void CloseProject()
        { _projectXml = null; }

        /// <summary>
        /// .AddFile
        /// Adds a file under the heading of its category.
        /// </summary>
        public XmlNode AddFile(String category, String filepath)
        {
            XmlNode newNode = null;
            String kindname;
            // The category is lower-cased before matching, so "Rulebase" is accepted. The element
            // is still named by the constant, so stored names are always lower case.
            switch (category.ToLower())
            {
                case FileCategoryRulebase:
                        newNode = _projectXml.CreateElement(FileCategoryRulebase);
                        kindname = "rulebases";
                        break;
                case FileCategoryTable:
                        newNode = _projectXml.CreateElement(FileCategoryTable);
                        kindname = "ruletables";
                        break;
                case FileCategoryInterface:
                        newNode = _projectXml.CreateElement(FileCategoryInterface);
                        kindname = "interfaces";
                        break;
                case FileCategoryTaskModel:
                        newNode = _projectXml.CreateElement(FileCategoryTaskModel);
                        kindname = "taskmodels";
                        break;
                case FileCategoryDiagram:
                        newNode = _projectXml.CreateElement(FileCategoryDiagram);
                        kindname = "diagrams";
                        break;
                default:
                        throw new ApplicationException("RuleProject.AddFile: Illegal file category name " + category);
            }

            // Add the file path
            XmlElement valueNode;
            valueNode = _projectXml.CreateElement("name");
            // Find the parent
            XmlNode parentNode = _projectXml.SelectSingleNode("ruleproject");
            if (parentNode != null)
            { // Locate and/or Create the kind node (ruleset, ruletables, interfaces)
                XmlNode groupNode = parentNode.SelectSingleNode(kindname);
                if (groupNode == null)
                {
                    groupNode = _projectXml.CreateElement(kindname);
                    parentNode.AppendChild(groupNode);
                }

                // Add the entry location to the project file
                // Save the relative path to the file in Xml
                string relativePath;
                // A path that is not rooted, such as "rules\a.xml", is stored unchanged and taken
                // as relative to the project directory. A rooted path is converted against
                // _projectFilePath, which is the project file rather than its directory;
                // GetFilePath passes the directory instead.
                if (! Path.IsPathRooted(filepath)) // it is a single filename
                    relativePath = filepath;
                else  // filepath is fully qualified - need to strip off leading directory name
                    relativePath = RuleProjectManager.RelativePath(_projectFilePath, filepath);
                valueNode.InnerText = relativePath;

                newNode.AppendChild(valueNode);
                // Add to the parent node (and thence to the project document)
                groupNode.AppendChild(newNode);

                // Save changes
                Touch();
            }
            else
            {
                throw new Exception("Inconsistent rulebase project; no root element");
            }

            // Each call appends a new entry even when the same path is already listed, so
            // duplicates are possible. RemoveFile deletes all of them.
            return newNode;
        }

        /// <summary>
        /// .RemoveFile
        /// Removes a file from the Rule Project, searching across all sections.
        /// </summary>
        public void RemoveFile(String filename)
        {
            // Setup query paths
            String xpathRb = "//rulebase[.=\"" + filename + "\"]";
            String xpathIf = "//interface[.=\"" + filename + "\"]";
            String xpathRt = "//ruletable[.=\"" + filename + "\"]";
            XmlNodeList nl;

            // Query for and remove specified node...
            nl = _projectXml.SelectNodes(xpathRb);
            // SelectNodes returns a snapshot of the matching nodes, so removing them inside the
            // loop does not disturb the iteration.
            foreach (XmlNode xn in nl)
            {
                xn.ParentNode.RemoveChild(xn);
            }
            nl = _projectXml.SelectNodes(xpathIf);
            foreach (XmlNode xn in nl)
            {
                xn.ParentNode.RemoveChild(xn);
            }
            nl = _projectXml.SelectNodes(xpathRt);
            foreach (XmlNode xn in nl)
            {
                xn.ParentNode.RemoveChild(xn);
            }

            // Setup query paths - for .old filenames
            xpathRb = "//rulebase[name=\"" + filename + "\"]";
            xpathIf = "//interface[name=\"" + filename + "\"]";
            xpathRt = "//ruletable[name=\"" + filename + "\"]";
            String xpathTm = "//taskmodel[name=\"" + filename + "\"]";
            String xpathDi = "//diagram[name=\"" + filename + "\"]";
            XmlNodeList nl2;

            // Query for and remove specified node...
            nl2 = _projectXml.SelectNodes(xpathRb);
            foreach (XmlNode xn in nl2)
            {
                xn.ParentNode.RemoveChild(xn);
            }
            nl2 = _projectXml.SelectNodes(xpathIf);
            foreach (XmlNode xn in nl2)
            {
                xn.ParentNode.RemoveChild(xn);
            }
            nl2 = _projectXml.SelectNodes(xpathRt);
            foreach (XmlNode xn in nl2)
            {
                xn.ParentNode.RemoveChild(xn);
            }
            nl2 = _projectXml.SelectNodes(xpathTm);
            foreach (XmlNode xn in nl2)
            {
                xn.ParentNode.RemoveChild(xn);
            }
            nl2 = _projectXml.SelectNodes(xpathDi);
            foreach (XmlNode xn in nl2)
            {
                xn.ParentNode.RemoveChild(xn);
            }

            // Save changes
            Touch();
        }

        /// <summary>
        /// .GetFiles
        /// Builds a collection of file paths based on the searching criteria.
        /// Note: - the files are FULLY qualified (i.e. the project directory has been extracted)
        /// </summary>
        /// <param name="category">The kind of file(s) to return (ie. rulebase, ruletable, or interface).</param>
        /// <param name="relativePaths">Whether to return the file paths as relative or absolute.</param>
        /// <returns>A collection of file paths.</returns>
        public ICollection GetFiles(String category, bool relativePaths)
        {
            ArrayList fileList = new ArrayList();

            AssembleFiles(fileList, category, relativePaths);

            return fileList;
        }

        /// <summary>
        /// .GetFiles
        /// Builds a collection of file paths based on the searching criteria.
        /// Note: - the files are FULLY qualified (i.e. the project directory has been extracted)
        /// </summary>
        /// <param name="relativePaths">Whether to return the file paths as relative or absolute.</param>
        /// <returns>A collection of file paths.</returns>
        public ICollection GetFiles(bool relativePaths)
        {
            ArrayList fileList = new ArrayList();

            AssembleFiles(fileList, FileCategoryRulebase, relativePaths);
            AssembleFiles(fileList, FileCategoryInterface, relativePaths);
            AssembleFiles(fileList, FileCategoryTable, relativePaths);
            AssembleFiles(fileList, FileCategoryTaskModel, relativePaths);
            AssembleFiles(fileList, FileCategoryDiagram, relativePaths);

            return fileList;
        }

        /// <summary>
        /// .SaveProject
        /// Saves the project to the original Xml file.
        /// </summary>
        public void SaveProject()
        {
            if (_isDirty)
            {
                _projectXml.Save(_projectFilePath);
                Untouch();
            }
        }

        /// <summary>
        /// .SaveProjectAs
        /// Saves the project to a new file, and gives the project a new ID,
        /// copies all associated rulebase, interface and ruletable files to the new project directory
        /// and changes references to point to the newly copied files.
        /// </summary>
        public void SaveProjectAs(String projectFilePath)
        { SaveProjectAs(_name, projectFilePath); }

        /// <summary>
        /// The order matters. The files are read from ProjectDirectory while _projectFilePath still
        /// points to the old project, and only then is the path switched and the project saved.
        /// Swapping these steps would make the copies read from the new directory.
        /// </summary>
        public void SaveProjectAs(String projectName, String projectFilePath)
        {
            String newProjectDir = Path.GetDirectoryName(projectFilePath);

            // Get copies of all the rulebases, and save each one to the new project directory
            RulebaseManager rbManager = new RulebaseManager();
            // Each relative path is recreated under the new directory, creating folders as needed.
            // A rooted path gives a saveToFile equal to the source itself, because Path.Combine
            // returns the rooted argument. Task model and diagram files are not copied.
            foreach (Object rbFile in this.GetFiles(FileCategoryRulebase, true))
                if (rbFile is String)
                {
                    String fqFileName = Path.Combine(ProjectDirectory, (rbFile as String));
                    Rulebase rb = rbManager.CopyFrom(fqFileName);

                    // Now save the copy into the new directory
                    String saveToFile = Path.Combine(newProjectDir, (rbFile as String));
                    String saveToDir = Path.GetDirectoryName(saveToFile);
                    if (!Directory.Exists(saveToDir))
                        Directory.CreateDirectory(saveToDir);
                    // Any failure message from Save is ignored, so a rulebase that failed to copy
                    // does not stop the project save.
                    String failMsg; rb.Save(saveToFile, out failMsg);
                }

            // Get copies of all the tables, and save each one to the new project directory
            foreach (Object rtFile in GetFiles(FileCategoryTable, true))
                if (rtFile is String)
                {
                    String fqFileName = Path.Combine(ProjectDirectory, (rtFile as String));
                    Table rt = new Table("", "");
                    rt.OpenXML(fqFileName);
                    // Now save the copy into the new directory
                    String saveToFile = Path.Combine(newProjectDir, (rtFile as String));
                    String saveToDir = Path.GetDirectoryName(saveToFile);
                    if (!Directory.Exists(saveToDir))
                        Directory.CreateDirectory(saveToDir);
                    String failMsg; rt.SaveAsXML(saveToFile, out failMsg);
                }

            // Get copies of all the interfaces, and save each one to the new project directory
            RuleInterfaceManager ifManager = new RuleInterfaceManager();
            foreach (Object ifFile in GetFiles(FileCategoryInterface, true))
                if (ifFile is String)
                {
                    String fqFileName = Path.Combine(ProjectDirectory, (ifFile as String));
                    RuleInterface rif = ifManager.LoadInterfaceFromFile(fqFileName);
                    // Now save the copy into the new directory
                    String saveToFile = Path.Combine(newProjectDir, (ifFile as String));
                    String saveToDir = Path.GetDirectoryName(saveToFile);
                    if (!Directory.Exists(saveToDir))
                        Directory.CreateDirectory(saveToDir);
                    ifManager.SaveInterface(rif, saveToFile);
                }

            // Now, reset the GUID, save the new name, file paths, mark the new project isDirty, and save the project
            _projectId = Guid.NewGuid();
            ((XmlElement)_projectXml.SelectSingleNode("ruleproject")).SetAttribute("id", _projectId.ToString());
            _name = projectName;
            XmlElement nameElem = _projectXml.SelectSingleNode("ruleproject/name") as XmlElement;
            nameElem.InnerText = _name;
            // Touch must come before SaveProject, because SaveProject writes only when the project
            // is dirty.
            Touch();
            _projectFilePath = projectFilePath;
            SaveProject();
        }

        /// <summary>
        /// .GetFilePath
        /// Gets the file path, using the node values.  If 'relativePath' is false, returns the
        /// fully-qualified path to the file.
        /// </summary>
        /// <param name="node">The Xml file containing the file name, can be anchored anywhere within the project tree.</param>
        /// <param name="relativePath">If true, will extract the name of the project directory from the file path.</param>
        /// <exception cref="ApplicationException">Thrown if the filename cannot be found.</exception>
        /// <returns>The qualified path to the file.</returns>
        public String GetFilePath(XmlNode node, bool relativePath)
        {
            String fName = "";
            String fPath = "";

            // This is either a value element, or one that contains the value element as a child
            if (node.HasChildNodes && node.FirstChild.NodeType == XmlNodeType.Text)
                fName = node.InnerText;
            else // Child node will contain the file path
            {
                XmlNode nameNode = node.SelectSingleNode("name");
                if (nameNode != null)
                    fName = nameNode.InnerText;
                else
                    throw new ApplicationException("Unknown XML node, could not find a file name");
            }

            // Build the fully qualified path to the file
            // Assumes the path to the file is stored as relative to the project directory!!
            if (relativePath)
            { // see if file is in the project directory
                // A stored relative path is returned unchanged. A rooted one is made relative to
                // the project directory.
                if (Path.IsPathRooted(fName))
                    fPath = RuleProjectManager.RelativePath(Path.GetDirectoryName(_projectFilePath), fName);
                else
                    fPath = fName;
            }
            else
                fPath = RuleProjectManager.AbsolutePath(Path.GetDirectoryName(_projectFilePath), fName);

            return fPath;
        }

        /// <summary>
        /// .SetFilePath
        /// Sets the value of the file name.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="newPath"></param>
        public void SetFilePath(XmlNode node, String newPath)
        {
            // The corePath value is computed but not used in this method.
            string corePath = RuleProjectManager.RelativePath(Path.GetDirectoryName(_projectFilePath), newPath);
            // This is either a value element, or one that contains the value element as a child
            if (node.HasChildNodes && node.FirstChild.NodeType == XmlNodeType.Text)
            { // Blow it away and rebuild with the new path
                XmlElement parentElem = node.ParentNode as XmlElement;
                String category = node.Name;
                parentElem.RemoveChild(node);
                AddFile(category, newPath);
            }
            else // Child node will contain the file path
            {
                XmlNode nameNode = node.SelectSingleNode("name");
                if (nameNode != null)
                    nameNode.InnerText = RuleProjectManager.RelativePath(Path.GetDirectoryName(_projectFilePath), newPath);
                else
                    throw new ApplicationException("Unknown XML node, could not find a file name");
            }

            // Only the flag is set here; on the "name" child path no RuleProjectUpdated event is
            // raised.
            IsDirty = true;
        }


        // Project-wide properties
        public String GetGeneralNamespace() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            String _generalNamespace = String.Empty;
            // When several matching nodes exist, the loop keeps the last one's text. With none, it
            // returns String.Empty. InnerXml returns markup, so escaped characters such as &amp;
            // come back still escaped rather than as plain text.
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/common/CodeGen/namespace", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _generalNamespace = xpimagenode.InnerXml; }
            return _generalNamespace; }

        // Rulebase-specific properties
        public String GetRbClassname() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            String _rbClassname = String.Empty;
            // As with the general namespace, the last matching node wins, and an absent or empty
            // element gives String.Empty.
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/rulebases/CodeGen/ClassName", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _rbClassname = xpimagenode.InnerXml; }
            return _rbClassname; }
        public String GetRbBaseType() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            String _rbBaseType = String.Empty;
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/rulebases/CodeGen/BaseType", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _rbBaseType = xpimagenode.InnerXml; }
            return _rbBaseType; }
        public String GetRbCSharpTarget() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            String _rbCsharpTarget = String.Empty;
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/rulebases/CodeGen/CSharp/target", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _rbCsharpTarget = xpimagenode.InnerXml; }
            return _rbCsharpTarget; }
        public String GetRbCPlusPlusTarget() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            String _rbCPlusPlusTarget = String.Empty;
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/rulebases/CodeGen/Cpp/target", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _rbCPlusPlusTarget = xpimagenode.InnerXml; }
            return _rbCPlusPlusTarget; }
        public String GetRbNamespace() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            String _rbNamespace = String.Empty;
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/rulebases/CodeGen/namespace", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _rbNamespace = xpimagenode.InnerXml; }
            return _rbNamespace; }

        // Interface-specific properties
        public String GetIfCSharpTarget() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            String _rbCsharpTarget = String.Empty;
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/interfaces/CodeGen/CSharp/target", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _rbCsharpTarget = xpimagenode.InnerXml; }
            return _rbCsharpTarget; }
        public String GetIfCPlusPlusTarget() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            String _rbCPlusPlusTarget = String.Empty;
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/interfaces/CodeGen/Cpp/target", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _rbCPlusPlusTarget = xpimagenode.InnerXml; }
            return _rbCPlusPlusTarget; }
        public String GetIfNamespace() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            String _rbNamespace = String.Empty;
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/interfaces/CodeGen/namespace", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _rbNamespace = xpimagenode.InnerXml; }
            return _rbNamespace; }

        // Collections
        public String[] GetGeneralCSharpUsings() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            ArrayList _generalCSharpUsings = new ArrayList();
            // Each matching element adds one entry, in document order. Duplicates are kept as they
            // are.
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/common/CodeGen/CSharp/using", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _generalCSharpUsings.Add(xpimagenode.InnerXml); }
            return (String[])_generalCSharpUsings.ToArray(typeof(String)); }
        public String[] GetRulebaseCSharpUsings() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            ArrayList _rbCSharpUsings = new ArrayList();
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/rulebases/CodeGen/CSharp/using", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _rbCSharpUsings.Add(xpimagenode.InnerXml); }
            return (String[])_rbCSharpUsings.ToArray(typeof(String));}
        public String[] GetInterfaceCSharpUsings() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            ArrayList _ifCSharpUsings = new ArrayList();
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/interfaces/CodeGen/CSharp/using", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _ifCSharpUsings.Add(xpimagenode.InnerXml); }
            return (String[])_ifCSharpUsings.ToArray(typeof(String));}

        public String[] GetGeneralCPlusPlusIncludes() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            ArrayList _generalCPlusPlusIncludes = new ArrayList();
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/common/CodeGen/Cpp/include", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _generalCPlusPlusIncludes.Add(xpimagenode.InnerXml); }
            return (String[])_generalCPlusPlusIncludes.ToArray(typeof(String)); }
        public String[] GetRulebaseCPlusPlusIncludes() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            ArrayList _rbCPlusPlusIncludes = new ArrayList();
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/rulebases/CodeGen/Cpp/include", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _rbCPlusPlusIncludes.Add(xpimagenode.InnerXml); }
            return (String[])_rbCPlusPlusIncludes.ToArray(typeof(String));}
        public String[] GetInterfaceCPlusPlusIncludes() {
            XPathNavigator xpnavigator = _projectXml.CreateNavigator();
            XmlNamespaceManager xmnsmanager = new XmlNamespaceManager(xpnavigator.NameTable);
            ArrayList _ifCPlusPlusIncludes = new ArrayList();
            XPathNodeIterator xpnodeselect = xpnavigator.Select("/ruleproject/interfaces/CodeGen/Cpp/include", xmnsmanager);
            while( xpnodeselect.MoveNext() )
            { XPathNavigator xpimagenode = xpnodeselect.Current; _ifCPlusPlusIncludes.Add(xpimagenode.InnerXml); }
            return (String[])_ifCPlusPlusIncludes.ToArray(typeof(String));}

        // Project-wide setters
        public void SetGeneralNamespace(String generalNamespace) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "common");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "namespace");
            workingNode.InnerText = generalNamespace;
            Touch();
        }

        public void SetGeneralCSharpUsings(String[] generalCSharpUsings) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "common");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "CSharp");
            UpdateChildNodes(_projectXml, workingNode, "using", generalCSharpUsings);
            Touch();
        }

        public void SetGeneralCPlusPlusIncludes(String[] generalCPlusPlusIncludes) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "common");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "Cpp");
            UpdateChildNodes(_projectXml, workingNode, "include", generalCPlusPlusIncludes);
            Touch();
        }

        // Rulebase-specific setters
        public void SetRbClassname(String name) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "rulebases");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "ClassName");
            workingNode.InnerText = name;
            Touch();
        }

        public void SetRbBaseType(String baseType) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "rulebases");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "BaseType");
            workingNode.InnerText = baseType;
            Touch();
        }

        public void SetRbCSharpTarget(String target) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "rulebases");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "CSharp");
            workingNode = GetChildNode(_projectXml, workingNode, "target");
            workingNode.InnerText = target;
            Touch();
        }

        public void SetRbCPlusPlusTarget(String target) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "rulebases");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "Cpp");
            workingNode = GetChildNode(_projectXml, workingNode, "target");
            workingNode.InnerText = target;
            Touch();
        }

        public void SetRbCSharpUsings(String[] rbCSharpUsings) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "rulebases");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "CSharp");
            UpdateChildNodes(_projectXml, workingNode, "using", rbCSharpUsings);
            Touch();
        }

        public void SetRbCPlusPlusIncludes(String[] rbCPlusPlusIncludes) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "rulebases");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "Cpp");
            UpdateChildNodes(_projectXml, workingNode, "include", rbCPlusPlusIncludes);
            Touch();
        }

        public void SetRbNamespace(String rbNamespace) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "rulebases");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "namespace");
            workingNode.InnerText = rbNamespace;
            Touch();
        }

        // Interface-specific setters
        public void SetIfCSharpTarget(String target) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "interfaces");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "CSharp");
            workingNode = GetChildNode(_projectXml, workingNode, "target");
            workingNode.InnerText = target;
            Touch();
        }

        public void SetIfCPlusPlusTarget(String target) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "interfaces");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "Cpp");
            workingNode = GetChildNode(_projectXml, workingNode, "target");
            workingNode.InnerText = target;
            Touch();
        }

        public void SetIfCSharpUsings(String[] ifCSharpUsings) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "interfaces");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "CSharp");
            UpdateChildNodes(_projectXml, workingNode, "using", ifCSharpUsings);
            Touch();
        }

        public void SetIfCPlusPlusIncludes(String[] ifCPlusPlusIncludes) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "interfaces");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "Cpp");
            UpdateChildNodes(_projectXml, workingNode, "include", ifCPlusPlusIncludes);
            Touch();
        }

        public void SetIfNamespace(String ifNamespace) {
            XmlNode workingNode = null;
            workingNode = GetChildNode(_projectXml, _projectXml, "ruleproject");
            workingNode = GetChildNode(_projectXml, workingNode, "interfaces");
            workingNode = GetChildNode(_projectXml, workingNode, "CodeGen");
            workingNode = GetChildNode(_projectXml, workingNode, "namespace");
            workingNode.InnerText = ifNamespace;
            Touch();
        }
       #endregion // Public Methods

       #region Private Methods

        /// <summary>
        /// .CreateSingleElement
        /// Given the rootNode and the element to search for under that root,
        /// will create the elementName node in the _projectXml.
        /// </summary>
        /// <param name="rootNode"></param>
        /// <param name="elementName"></param>
        /// <returns></returns>
        private XmlNode _VerifyCreateSingleElement(XmlNode rootNode, String elementName)
        {
            // SelectSingleNode takes elementName as a relative XPath, so only a direct child with
            // this exact, case-sensitive name counts as already present.
            XmlNode node = rootNode.SelectSingleNode(elementName);
            if (node == null)
            {
                node = _projectXml.CreateElement(elementName);
                rootNode.AppendChild(node);
            }
            return node;
        }
        /// <summary>
        /// This ensures the fixed skeleton exists: common/CodeGen/{Cpp,CSharp};
        /// rulebases/CodeGen/{ClassName,BaseType,Cpp,CSharp}; ruletables; and
        /// interfaces/CodeGen/{Cpp,CSharp}. Existing elements are kept, so running it again adds
        /// nothing. It creates no taskmodels or diagrams group; AddFile creates those when they are
        /// first needed.
        /// </summary>
        private void _VerifyAndCreateStaticXml(XmlElement rootElement)
        {
            XmlNode commonNode;
            XmlNode commonCodeGenNode;

            // The rootElement must not be null. Open passes null here when the document has no
            // "ruleproject" root, and that throws before any element is added.
            commonNode = _VerifyCreateSingleElement(rootElement, "common");
            commonCodeGenNode = _VerifyCreateSingleElement(commonNode, "CodeGen");
            _VerifyCreateSingleElement(commonCodeGenNode, "Cpp");
            _VerifyCreateSingleElement(commonCodeGenNode, "CSharp");

            XmlNode rbNode;
            XmlNode rbCodeGenNode;
            rbNode = _VerifyCreateSingleElement(rootElement, "rulebases");
            rbCodeGenNode = _VerifyCreateSingleElement(rbNode, "CodeGen");
            _VerifyCreateSingleElement(rbCodeGenNode, "ClassName");
            _VerifyCreateSingleElement(rbCodeGenNode, "BaseType");
            _VerifyCreateSingleElement(rbCodeGenNode, "Cpp");
            _VerifyCreateSingleElement(rbCodeGenNode, "CSharp");
            _VerifyCreateSingleElement(rootElement, "ruletables");

            XmlNode ifNode;
            XmlNode ifCodeGenNode;
            ifNode = _VerifyCreateSingleElement(rootElement, "interfaces");
            ifCodeGenNode = _VerifyCreateSingleElement(ifNode, "CodeGen");
            _VerifyCreateSingleElement(ifCodeGenNode, "Cpp");
            _VerifyCreateSingleElement(ifCodeGenNode, "CSharp");
        }

        /// <summary>
        /// .AssembleFiles
        /// Expands the node list into a collection of file names.
        /// </summary>
        /// <param name="fileList">The currently assembled list of files.</param>
        /// <param name="category">The next block of file path to add.</param>
        /// <param name="relativePaths">Whether to return the files as relative or absolute paths.</param>
        private void AssembleFiles (IList fileList, String category, bool relativePaths)
        {
            // The fileName is not reset for each node. A node with no text and no "name" child
            // reuses the previous node's name and adds it to the list a second time.
            String fileName = "";
            String filePath = "";

            // Get all files of applicable type
            XmlNodeList fileNodes = _projectXml.SelectNodes("//" + category);
            foreach (XmlNode node in fileNodes)
            {
                // This is either a value element, or one that contains the value element as a child
                if (node.HasChildNodes && node.FirstChild.NodeType == XmlNodeType.Text)
                    fileName = node.InnerText;
                else
                { // Child node will contain the file path
                    XmlNode nameNode = node.SelectSingleNode("name");
                    if (nameNode != null)
                        fileName = nameNode.InnerText;
                }

                if (fileName != "")
                {
                    // Build the fully qualified path to the file
                    // Assumes the path to the file is stored as relative to the project directory!!
                    bool isRooted = Path.IsPathRooted(fileName);
                    // The three cases are: relative requested and stored relative, returned as is;
                    // relative requested and stored rooted, converted against the project file
                    // path; and absolute requested, resolved against the project directory.
                    if (relativePaths && (!isRooted))
                        filePath = fileName;
                    else if (relativePaths && (isRooted != false))
                        filePath = RuleProjectManager.RelativePath(_projectFilePath, fileName);
                    else
                        filePath = RuleProjectManager.AbsolutePath(Path.GetDirectoryName(_projectFilePath), fileName);
                    
                    // Once verified, add the file name to the array list
                    if (filePath != "")
                        fileList.Add(filePath);
                }
            }
        }

        /// <summary>
        /// .Touch
        /// Sets the original xml document as needing save.
        /// </summary>
        private void Touch ()
        {
            // Every mutation goes through this method, so listeners are notified even when the
            // project was already dirty.
            _isDirty = true;
            // Inform listeners of change, if any are registered
            OnRuleProjectUpdated();
        }
        /// <summary>
        /// .Untouch
        /// Sets the original xml document as no changes needed.
        /// </summary>
        private void Untouch ()
        { _isDirty = false; }

        // "Generic find or create" utility method for Xml processing
        private XmlNode GetChildNode(XmlDocument doc, XmlNode parentNode, String nodename) {
            // This finds or creates one direct child by name. Only direct children are searched,
            // so a match deeper in the tree is not found.
            XmlNode retVal = null;
            // try to find the specified child
            foreach (XmlNode child in parentNode.ChildNodes) {
                // The match ignores case, so a child named "codegen" or "cpp" is reused instead of
                // a second element being created. The XPath readers such as GetRbClassname are
                // case-sensitive, so they may not see a value written into a child whose case
                // differs.
                if (String.Compare(child.Name, nodename, true) == 0) {
                    retVal = child;
                    break;
                }
            }
            if (retVal == null) {
                // couldn't find the child - so create a new one
                retVal = parentNode.AppendChild(doc.CreateNode(XmlNodeType.Element, nodename, String.Empty));
            }
            return retVal;
        }
        /// <summary>
        /// This replaces every child whose name matches childname (ignoring case) with one element
        /// per string, in array order. Children with other names stay where they are.
        /// </summary>
        private void UpdateChildNodes(XmlDocument doc, XmlNode parentNode, String childname, String[] strings) {
            // Get all the existing like-named child nodes
            ArrayList childrenToRemove = new ArrayList();
            // The like-named children are first collected into a list. Removing them while
            // enumerating ChildNodes would change that live list and skip the node after each one
            // removed.
            foreach (XmlNode child in parentNode.ChildNodes) {
                if (String.Compare(child.Name, childname, true) == 0) childrenToRemove.Add(child);
            }
            // Delete all the existing like-named child nodes
            foreach (XmlNode childToRemove in (XmlNode[]) childrenToRemove.ToArray(typeof(XmlNode))) {
                parentNode.RemoveChild(childToRemove);
            }
            // Create new nodes for each string, with the value of the corresponding string
            XmlNode newChild;
            // An empty array leaves no child elements behind, so the matching getter returns an
            // empty array. A null array throws here, after the old children have already been
            // removed.
            foreach (String str in strings) {
                newChild = doc.CreateNode(XmlNodeType.Element, childname, String.Empty);
                newChild.InnerText = str;
                parentNode.AppendChild(newChild);
            }
        }
       #endregion // Private Methods
    }
}
