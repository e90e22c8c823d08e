namespace GALDALOR.Sesam.Commons.ConceptCore
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.IO;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Text.RegularExpressions;
	using System.Xml;
	using System.Xml.Serialization;

	using OBBEBEX.Sigma.ModelCore;

	using GALDALOR.Commons.ModelCore;

	using GALDALOR.Sesam.Commons.ApplicationCore;

	/// <summary>
	/// The super-most <see cref="Concept"/> class from which all concepts must be derived.
	/// </summary>
	/// <remarks>Normally no concrete information specialists are inheriting directly from this class.</remarks>
	public abstract class Concept : WorkspaceObject, IConcept, ILocalizable, IComparable<Concept>, IFileObject, IMergeable<Concept>
	{
		#region Private static readonly fields

		/// <summary>
		/// Valid variable name: "^[A-Za-z_]+[A-Za-z_0-9]*$".
		/// </summary>
		private static readonly Regex ValidNameExpression = new Regex("^[a-zA-Z_]+[a-zA-Z_0-9]*$");

		/// <summary>
		/// Reserved words: JS and .NET reserved words in Regex coded.
		/// </summary>
		private static readonly Regex ReservedWordsExpression =
			new Regex(
				@"^(break|case|catch|continue|debugger|default|delete|do|else|finally|for|function|if|in|instanceof|new|return|switch|this|throw|try|typeof|var|void|while|with|true|false|null|undefined|NaN|abstract|boolean|byte|char|class|const|double|enum|export|extends|final|float|goto|implements|import|int|interface|long|native|package|private|protected|public|short|static|super|synchronized|throws|transient|volatile|let|yield)$");

		#endregion

		#region Private Fields

		/// <summary>
		/// The description of this <see cref="Concept"/>.
		/// </summary>
		private string description;

		/// <summary>
		/// The name of this <see cref="Concept"/>.
		/// </summary>
		private string name;

		/// <summary>
		/// The warning associated with this <see cref="Concept"/>, or <c>null</c> if this <see cref="Concept"/> has no warning.
		/// </summary>
		private string warning;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Concept"/> class.
		/// </summary>
		/// <remarks>
		/// A default constructor is needed for the marshaling framework to work.
		/// </remarks>
		protected Concept()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Concept"/> class.
		/// </summary>
		/// <param name="parent">The parent <see cref="Concept"/> under which this instance should be added.</param>
		/// <param name="name">The name to be given to this <see cref="Concept"/>.</param>
		protected Concept(CompositeConcept parent, string name)
			: base(parent, name)
		{
			// Refused before any naming or attaching, so a rejected type never enters the parent.
			if (!this.CanBeCreated(parent))
			{
				throw new NotSupportedException("Concept " + name + " of type " + this.GetType().Name + " can not be created");
			}

			// The name is validated here, before the concept is added to the parent.
			this.Name = name;

			if (parent != null)
			{
				var undoRedoService = parent.GetUndoRedoService();
				// Inside the initialization scope the Add itself is not recorded. The single undo
				// action below stands for the whole creation.
				using (new InitializationScope(undoRedoService, parent.GetJournalService()))
				{
					parent.Add(this);
				}

				var builder = parent.GetScriptBuilder();
				var scriptingService = parent.GetScriptingService();
				var journalService = parent.GetJournalService();

				var statements = string.Empty;
				Dictionary<string, object> references = null;

				// Script statements are built only while journaling runs. Otherwise the undo
				// action carries an empty statement and null references.
				if (journalService != null && !journalService.IsSuspended)
				{
					// The new object is a reference to the parent.
					var referenceNames = ScriptingUtilities.GetReferenceNames(parent);

					// Remove the context variables that are actually references to an existing object.
					var actualContext = scriptingService.RemoveReferencesInContext(referenceNames);

					statements = builder.BuildReferenceStatements(actualContext)
								+ builder.BuildCreateInstanceStatement(this, parent, referenceNames);

					// Added after the create statement is built, so the new variable name is bound
					// only in the references.
					referenceNames[name] = this;
					references = scriptingService.BindVariables(referenceNames);
				}

				if (undoRedoService != null)
				{
					undoRedoService.AddUndoRedoAction(
						new NewInstanceUndoRedoAction(
							parent,
							parent.Children,
							this,
							parent.Children.Count - 1,
							name,
							statements,
							references));
				}
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the description of this <see cref="Concept"/>.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		[DataMember]
		[Scriptable(isScriptable: true, isSettable: true)]
		public string Description
		{
			get
			{
				return this.description;
			}

			set
			{
				this.SetValue(ref this.description, value, PropertyChangedFlags.None, "Description");
			}
		}

		/// <summary>
		/// Gets or sets the name of this <see cref="Concept"/>.
		/// </summary>
		[Browsable(false)]
		[DataMember]
		public string Name
		{
			get
			{
				return this.name;
			}

			set
			{
				var oldName = this.name;
				// A null or unchanged value does nothing. Change notification is raised only after
				// the rename succeeds.
				if (this.name != value && this.TryRename(value))
				{
					this.RaisePropertyChanged(oldName, value, "Name");
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Concept"/> has a warning.
		/// </summary>
		/// <seealso cref="IConcept.Warning"/>
		[DataMember]
		[Browsable(false)]
		public bool HasWarning
		{
			// A warning of whitespace only counts as no warning.
			get { return !string.IsNullOrWhiteSpace(this.Warning); }
		}

		/// <summary>
		/// Gets or sets the warning associated with this <see cref="Concept"/>, or <c>null</c> if this <see cref="Concept"/> has no warning.
		/// </summary>
		/// <seealso cref="IConcept.Warning"/>
		[DefaultValue(null)]
		[DataMember]
		[Browsable(false)]
		public string Warning
		{
			get { return this.warning; }

			set
			{
				// HasWarning is derived from Warning, so it is announced only when Warning
				// actually changed.
				if (this.SetValue(ref this.warning, value, PropertyChangedFlags.None, "Warning"))
				{
					// If the Warning property changed, then notify that HasWarning changed also.
					this.RaisePropertyChanged("HasWarning");
				}
			}
		}

		/// <summary>
		/// Gets a localization service.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		ILocalizationService ILocalizable.LocalizationService
		{
			get { return this.LocalizationService; }
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// Gets a service for tasks that should not block the UI thread.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected IBackgroundWorkerService BackgroundWorkerService
		{
			get { return this.GetBackgroundWorkerService(); }
		}

		/// <summary>
		/// Gets the application's event aggregator.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected IEventAggregator EventAggregator
		{
			get { return this.GetEventAggregator(); }
		}

		/// <summary>
		/// Gets a service for displaying message boxes.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected IMessageBoxService MessageBoxService
		{
			get { return this.GetMessageBoxService(); }
		}

		/// <summary>
		/// Gets a JSON serializer.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected IJsonSerializer JsonSerializer
		{
			get { return this.GetJsonSerializer(); }
		}

		/// <summary>
		/// Gets a service for displaying file save dialogs.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected ISaveFileDialogService SaveFileDialogService
		{
			get { return this.GetSaveFileDialogService(); }
		}

		/// <summary>
		/// Gets a localization service.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected ILocalizationService LocalizationService
		{
			get { return this.GetLocalizationService(); }
		}

		/// <summary>
		/// Gets a service for exporting plots.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected IPlotExportService PlotExportService
		{
			get { return this.GetPlotExportService(); }
		}

		/// <summary>
		/// Gets a service for visualizing workspace objects.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected IVisualizationService VisualizationService
		{
			get { return this.GetVisualizationService(); }
		}

		/// <summary>
		/// Gets a service allowing to get and set preferences values.
		/// If no workspace is associated, the service cannot be created.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected IPreferencesService PreferencesService
		{
			get { return this.GetPreferencesService(); }
		}

		/// <summary>
		/// Gets a service for accessing application preferences.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected IApplicationPreferences ApplicationPreferences
		{
			get { return this.GetApplicationPreferences(); }
		}

		/// <summary>
		/// Gets a service for accessing application constants.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected IApplicationConstants ApplicationConstants
		{
			get { return this.GetApplicationConstants(); }
		}

		/// <summary>
		/// Gets a scripting service for updating scriptable properties.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected IScriptingService ScriptingService
		{
			get { return this.GetScriptingService(); }
		}

		/// <summary>
		/// Gets a task execution service for dispatching tasks.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected ITaskExecutionService TaskExecutionService
		{
			get { return this.GetTaskExecutionService(); }
		}

		/// <summary>
		/// Gets a service for request rendering of this <see cref="Concept"/>.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		protected IRenderingService RenderingService
		{
			get { return this.GetRenderingService(); }
		}

		#endregion

		#region Enums

		private enum LocalizationKeys
		{
			/// <summary>
			/// Concept name cannot be empty.
			/// </summary>
			ConceptNameCannotBeEmpty,

			/// <summary>
			/// Concept name contains invalid characters. Only 'a'-'z', 'A'-'Z', '_' and '0'-'9' are allowed, where the first character cannot be '0'-'9'.
			/// </summary>
			ConceptNameContainsInvalidCharacters,

			/// <summary>
			/// Concept name contains a word that is reserved by a programming language.
			/// </summary>
			ConceptNameContainsReservedWord,

			/// <summary>
			/// There is already a concept with the same name in this parent concept.
			/// </summary>
			ConceptNameExists,
		}
		#endregion

		#region Public Methods

		/// <inheritdoc />
		public virtual bool CanDelete() => true;

		/// <inheritdoc />
		public virtual bool CanRename() => true;

		/// <inheritdoc />
		public virtual bool CanBeAddedTo(CompositeConcept target) => true;

		/// <summary>
		/// Gets the concept path of this <see cref="Concept"/>.
		/// </summary>
		/// <returns>The concept path of this <see cref="Concept"/>.</returns>
		public string GetConceptPath()
		{
			// The root has no parent, so paths start with "/" followed by the root name, as in
			// "/Root/A".
			return string.Format("{0}/{1}", this.GetParent() == null ? string.Empty : this.GetParent().GetConceptPath(), this.Name);
		}

		/// <summary>
		/// Returns a standardized <c>.csv</c> file path based on the working directory of the workspace, the concept path of this object and the given <paramref name="fileName"/>.
		/// </summary>
		/// <remarks>The name of the <see cref="Concept"/> is used, if <paramref name="fileName"/> is <c>null</c>. The standard file extension is appended to the resulting <paramref name="fileName"/>. If the containing directory is not present, it is created automatically.</remarks>
		/// <param name="fileName">An optional file name.</param>
		/// <returns>A filename constructed from the working directory of the <see cref="Concept"/>s <see cref="Workspace"/>, the <see cref="Concept"/> path and the given <paramref name="fileName"/> and the <c>".csv"</c> file extension.</returns>
		public string GetCsvFilePath(string fileName = null)
		{
			return this.GetFilePath((fileName ?? this.Name) + ".csv");
		}

		/// <summary>
		/// Returns a standardized <c>.json</c> file path based on the working directory of the workspace, the concept path of this object and the given <paramref name="fileName"/>.
		/// </summary>
		/// <remarks>The name of the <see cref="Concept"/> is used, if <paramref name="fileName"/> is <c>null</c>. The standard file extension is appended to the resulting <paramref name="fileName"/>.</remarks>
		/// <param name="fileName">An optional file name.</param>
		/// <returns>A filename constructed from the working directory of the <see cref="Concept"/>s <see cref="Workspace"/>, the <see cref="Concept"/> path and the given <paramref name="fileName"/> and the <c>".json"</c> file extension.</returns>
		public string GetJsonFilePath(string fileName = null)
		{
			return this.GetFilePath((fileName ?? this.Name) + ".json");
		}

		/// <summary>
		/// Returns a standardized <c>.xlsx</c> file path based on the working directory of the workspace, the concept path of this object and the given <paramref name="fileName"/>.
		/// </summary>
		/// <remarks>The name of the <see cref="Concept"/> is used, if <paramref name="fileName"/> is <c>null</c>. The standard file extension is appended to the resulting <paramref name="fileName"/>.</remarks>
		/// <param name="fileName">An optional file name.</param>
		/// <returns>A filename constructed from the working directory of the <see cref="Concept"/>s <see cref="Workspace"/>, the <see cref="Concept"/> path and the given <paramref name="fileName"/> and the <c>".xlsx"</c> file extension.</returns>
		public string GetExcelFilePath(string fileName = null)
		{
			return this.GetFilePath((fileName ?? this.Name) + ".xlsx");
		}

		/// <summary>
		/// Returns a standardized file path based on the working directory of the workspace, the concept path of this object and the given <paramref name="filename"/>.
		/// </summary>
		/// <remarks>You must provide a filename with an extension.</remarks>
		/// <exception cref="ArgumentException"><paramref name="filename"/> is a zero lenght string, contains only white space, or includes one or more invalid characters.</exception>
		/// <exception cref="ArgumentNullException">filename is null.</exception>
		/// <param name="filename">A filename with an extension.</param>
		/// <returns>A filename constructed from the working directory of the <see cref="Concept"/>s <see cref="Workspace"/>, the <see cref="Concept"/> path and the given <paramref name="filename"/>.</returns>
		public string GetFilePath(string filename)
		{
			// Creates the folder as a side effect, so every Get…FilePath call ensures the
			// directory exists.
			this.CreateDirectory();
			return Path.Combine(this.GetPhysicalPath(), filename);
		}

		/// <summary>
		/// Deletes all files matchingthe given <paramref name="searchPattern"/> in the working directory of the workspace and the concept path of the object.
		/// </summary>
		/// <remarks>By default all files are deleted.</remarks>
		/// <param name="searchPattern">An optional file search pattern string. The default is <c>*.*</c>.</param>
		public void DeleteFiles(string searchPattern = "*.*")
		{
			var directory = this.GetPhysicalPath();
			string[] files;
			try
			{
				// A missing folder means there is nothing to delete. That is not an error.
				if (!Directory.Exists(directory))
				{
					return;
				}

				files = Directory.GetFiles(directory, searchPattern);
			}
			catch (Exception exception)
			{
				this.TraceException(exception);
				return;
			}

			// Each file is deleted separately, so one locked file does not stop the others.
			foreach (var file in files)
			{
				try
				{
					File.Delete(file);
				}
				catch (Exception exception)
				{
					this.TraceException(exception);
				}
			}
		}

		/// <summary>
		/// Returns a standardized <c>.lis</c> file path based on the working directory of the workspace, the concept path of this object and the given <paramref name="fileName"/>.
		/// </summary>
		/// <remarks>The name of the <see cref="Concept"/> is used, if <paramref name="fileName"/> is <c>null</c>. The standard file extension is appended to the resulting <paramref name="fileName"/>.</remarks>
		/// <param name="fileName">An optional file name.</param>
		/// <returns>A filename constructed from the working directory of the <see cref="Concept"/>s <see cref="Workspace"/>, the <see cref="Concept"/> path and the given <paramref name="fileName"/> and the <c>".lis"</c> file extension.</returns>
		public string GetLisFilePath(string fileName = null)
		{
			return this.GetFilePath((fileName ?? this.Name) + ".lis");
		}

		/// <summary>
		/// Gets the parent concept of this <see cref="Concept"/>.
		/// </summary>
		/// <returns>The parent <see cref="CompositeConcept"/> of this <see cref="Concept"/>.</returns>
		public CompositeConcept GetParent()
		{
			return RelationalObjectExtensions.GetParent(this) as CompositeConcept;
		}

		/// <summary>
		/// Gets the name of the working directory for this <see cref="Concept"/>, based on its <see cref="Concept.GetConceptPath()"/> in relation to the working directory of the root <see cref="Concept"/>.
		/// </summary>
		/// <returns>The name of the working directory.</returns>
		public string GetPhysicalPath()
		{
			var workspace = this.GetWorkspace();
			if (workspace != null)
			{
				// Example: concept path "/Root/A/B" with workspace "Root" becomes "\Root\A\B".
				// Cutting 1+4 characters and trimming gives "A\B". The root concept itself maps to
				// the workspace directory.
				var conceptPath = this.GetConceptPath().Replace('/', '\\').Substring(1 + workspace.Name.Length).Trim('\\');
				return Path.Combine(workspace.GetDirectoryName(), conceptPath);
			}

			// Without a workspace there is no folder. GetFilePath then passes null to
			// Path.Combine, which throws.
			return null;
		}

		/// <summary>
		/// Gets the path to this concept when considering only the <see cref="Concept.Name"/> of all the parent concept (excluding this <see cref="Concept"/>) relative to the root object including the <see cref="Concept.Name"/> of the root.
		/// </summary>
		/// <remarks>This function is used to fetch result files and similar from designated folders relative to the concept tree structure.</remarks>
		/// <returns>The path based on names.</returns>
		public string GetShortConceptPath()
		{
			// Unlike GetConceptPath, the root adds nothing. A child "A" of the root gives "/A".
			if (this.GetParent() != null)
			{
				return string.Format("{0}/{1}", this.GetParent().GetShortConceptPath(), this.Name);
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns a standardized <c>.xml</c> file path based on the working directory of the workspace, the concept path of this object and the given <paramref name="fileName"/>.
		/// </summary>
		/// <remarks>The name of the <see cref="Concept"/> is used, if <paramref name="fileName"/> is <c>null</c>. The standard file extension is appended to the resulting <paramref name="fileName"/>.</remarks>
		/// <param name="fileName">An optional file name.</param>
		/// <returns>A filename constructed from the working directory of the <see cref="Concept"/>s <see cref="Workspace"/>, the <see cref="Concept"/> path and the given <paramref name="fileName"/> and the <c>".xml"</c> file extension.</returns>
		public string GetXmlFilePath(string fileName = null)
		{
			return this.GetFilePath((fileName ?? this.Name) + ".xml");
		}

		/// <summary>
		/// Attempts to copy this <see cref="Concept"/> to the given position in the given parent concept.
		/// </summary>
		/// <param name="target">The parent concept to copy to.</param>
		/// <param name="index">The index in the parent concept.</param>
		public void Copy(CompositeConcept target, int index)
		{
			((WorkspaceService)this.GetWorkspaceService()).Copy(this, target, index);
		}

		/// <summary>
		/// Attempts to move this <see cref="Concept"/> to the given position in the given parent concept.
		/// </summary>
		/// <param name="newParent">The new parent.</param>
		/// <param name="index">The index in the parent.</param>
		/// <returns>
		/// This <see cref="Concept"/>.
		/// </returns>
		public Concept MoveTo(CompositeConcept newParent, int index)
		{
			if (newParent == null)
			{
				throw new ArgumentNullException(nameof(newParent));
			}

			if (newParent == this)
			{
				throw new InvalidOperationException("cannot move into itself");
			}

			// If the new parent and old parent is the same, decrement the target index
			// by one if the moving concept's current index is lower, since it will
			// first get removed and then re-inserted.
			var oldParent = this.GetParent();
			// Example: with children [X, Y, Z], moving X to index 3 in the same parent becomes
			// index 2, because X is removed first and the list is then one shorter.
			if (newParent == oldParent && oldParent.Children.IndexOf(this) < index)
			{
				index--;
			}

			// Checked after the adjustment, so index may equal Count, which means append.
			if (index < 0 || index > newParent.Children.Count)
			{
				throw new IndexOutOfRangeException("index is out of range");
			}

			var parent = this.GetParent();
			// Moving to the position it already holds records no undo step.
			if (parent == newParent && parent.Children.IndexOf(this) == index)
			{
				// No-op
				return this;
			}

			// Disambiguate the concept name, if there is already a concept with a
			// matching name in the target folder.
			string newName = null;
			// The renaming is needed only when changing parent. Within the same parent, the name
			// already passed the sibling check.
			if (newParent != oldParent && newParent.Children.Any(c => c.Name == this.Name))
			{
				newName = newParent.SuggestConceptName(this.Name);
			}

			var journalService = this.GetJournalService();
			// The move is recorded as one scripted MoveTo call. The journal is suspended inside,
			// so the Remove, the Insert and any rename are not also journaled one by one.
			using (var scope = this.BeginInvokeMethodUndoScope(newName, this, "MoveTo", newParent, index))
			{
				using (new JournalSuspensionScope(journalService))
				{
					if (parent != null)
					{
						parent.Children.Remove(this);
					}

					newParent.Children.Insert(index, this);
					if (newName != null)
					{
						// Set after insertion, so the new name is checked against the new siblings
						// and the folder is renamed under the new parent.
						this.Name = newName;
					}
				}

				// Without Complete the undo scope is disposed as not completed. An exception
				// before this line therefore leaves the scope uncommitted.
				scope.Complete();
			}

			return this;
		}

		/// <summary>
		/// Returns the name of this <see cref="Concept"/>.
		/// </summary>
		/// <returns>The name of this <see cref="Concept"/>.</returns>
		public override string ToString()
		{
			return this.Name;
		}

		/// <summary>
		/// Merges the given <paramref name="other"/> concept into this <see cref="Concept"/>. The base implementation does nothing.
		/// </summary>
		/// <param name="other">The concept to merge.</param>
		public void Merge(Concept other)
		{
		}

		/// <summary>
		/// Waits until the results of this <see cref="Concept"/> have been updated.
		/// </summary>
		public void WaitForResultsToUpdate()
		{
			this.WaitForUpdate();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Determines whether this <see cref="Concept"/> can be created under the given <paramref name="parent"/>.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the concept can be created; otherwise, <c>false</c>.
		/// </returns>
		private bool CanBeCreated(CompositeConcept parent)
		{
			var factory = parent?.GetObjectFactory();
			if (factory == null)
			{
				// Assume objects can be created by default if no factory is available.
				return true;
			}

			return factory.CanCreate(this.GetType());
		}

		/// <summary>
		/// Suggests an appropriate color when combining the given <paramref name="colors"/>.
		/// </summary>
		/// <returns>
		/// The suggested <see cref="Color"/>.
		/// </returns>
		protected static Color SuggestContrastColor(params Color[] colors)
		{
			// Hues are sorted and made distinct, so duplicate colours count once. If one hue or
			// none is left, the first given colour is returned as it is.
			var hues = colors.Select(c => OBBEBEX.One.Graphics.ColorExtensions.ToHsv(c).Hue).OrderBy(hue => hue).Distinct().ToArray();

			if (hues.Length <= 1)
			{
				return colors[0];
			}

			double maxAngle = 0;
			int maxAngleIndex = 0;
			for (int i = 0; i < hues.Length; i++)
			{
				var current = hues[i];
				// For the first hue, the neighbour is the largest hue shifted down by 1, which
				// closes the circle of hues. Example with hues 0.1, 0.4, 0.8: the gaps are
				// 0.1-(-0.2)=0.3, 0.3 and 0.4, so the largest gap ends at index 2.
				var next = i > 0 ? hues[i - 1] : hues[hues.Length - 1] - 1;
				var angle = current - next;
				if (angle > maxAngle)
				{
					maxAngleIndex = i;
					maxAngle = angle;
				}
			}

			// Takes the middle of the widest gap. In the example above, (0.8+0.4)*0.5 = 0.6. When
			// the widest gap is the wrap-around one, the shifted largest hue is used again.
			var bisectingAngle = maxAngleIndex > 0 ? (hues[maxAngleIndex] + hues[maxAngleIndex - 1]) * 0.5 : (hues[maxAngleIndex] + hues[hues.Length - 1] - 1) * 0.5;
			// Only the hue of the first colour is changed, so its other colour components are
			// kept.
			return (Color)OBBEBEX.One.Graphics.ColorExtensions.ChangeHue(colors[0], bisectingAngle);
		}

		/// <summary>
		/// Performs necessary tasks before this <see cref="Concept"/> is detached.
		/// </summary>
		protected override void OnDetaching()
		{
			// Children are notified before this concept's base detaching runs.
			this.DetachingChildren();
			base.OnDetaching();
		}

		/// <summary>
		/// Loads the given JSON <paramref name="fileName"/> as a deserialized object of type <typeparamref name="T"/>. Possible exceptions are logged to the trace.
		/// </summary>
		/// <typeparam name="T">The type of object to load.</typeparam>
		/// <param name="fileName">The name of the file to load.</param>
		/// <returns>A <see cref="T"/> object.</returns>
		protected T LoadJson<T>(string fileName)
			where T : class
		{
			try
			{
				using (var stream = File.OpenRead(fileName))
				{
					return this.LoadJson<T>(stream);
				}
			}
			catch (Exception exception)
			{
				this.TraceException(exception);
				// On any failure, including a missing file, the error is traced and null is
				// returned. Callers must check for null.
				return default(T);
			}
		}

		/// <summary>
		/// Loads the given JSON <paramref name="stream"/> as a deserialized object of type <typeparamref name="T"/>. Possible exceptions are logged to the trace.
		/// </summary>
		/// <typeparam name="T">The type of object to load.</typeparam>
		/// <param name="stream">The stream to load.</param>
		/// <returns>A <see cref="T"/> object.</returns>
		protected T LoadJson<T>(Stream stream)
			where T : class
		{
			var serializer = this.JsonSerializer;
			try
			{
				return serializer.Deserialize<T>(stream);
			}
			catch (Exception exception)
			{
				this.TraceException(exception);
				return default(T);
			}
		}

		/// <summary>
		/// Saves the given <paramref name="data"/> object as a serialized JSON <paramref name="fileName"/>. Possible exceptions are logged to the trace.
		/// </summary>
		/// <param name="data">The object to save.</param>
		/// <param name="fileName">The name of the file to save to.</param>
		/// <returns><c>true</c> if the object was successfully saved; otherwise <c>false</c>.</returns>
		protected bool SaveJson(object data, string fileName)
		{
			try
			{
				using (var stream = File.Create(fileName))
				{
					return this.SaveJson(data, stream);
				}
			}
			catch (Exception exception)
			{
				this.TraceException(exception);
				return false;
			}
		}

		/// <summary>
		/// Saves the given <paramref name="data"/> object as a serialized JSON <paramref name="stream"/>. Possible exceptions are logged to the trace.
		/// </summary>
		/// <param name="data">The object to save.</param>
		/// <param name="stream">The stream to save to.</param>
		/// <returns><c>true</c> if the object was successfully saved; otherwise <c>false</c>.</returns>
		protected bool SaveJson(object data, Stream stream)
		{
			var serializer = this.JsonSerializer;
			try
			{
				serializer.Serialize(stream, data);
				return true;
			}
			catch (Exception exception)
			{
				this.TraceException(exception);
				return false;
			}
		}

		/// <summary>
		/// Clears the <see cref="ValidationResult"/>s for the given property (if any exists).
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		protected void ClearErrors(string propertyName)
		{
			this.ErrorsContainer.SetErrors(propertyName, null);
		}

		/// <summary>
		/// Creates a <see cref="DataSource"/> based on the given <paramref name="localizationKey"/> to provide the <see cref="DataSource.Title"/> and <see cref="DataSource.Name"/> of the <see cref="DataSource"/>.
		/// </summary>
		/// <param name="localizationKey">The localization key for looking up the string to provide the <see cref="DataSource.Title"/> property of the <see cref="DataSource"/>.</param>
		/// <param name="items">The <see cref="DataSource"/>s of the series.</param>
		/// <param name="canPlot">Sets a value to mark if a <see cref="DataSource"/> can be plotted</param>
		/// <returns>A new <see cref="DataSource"/>.</returns>
		protected DataSource CreateDataSource(object localizationKey, IList items, bool canPlot = false)
		{
			return new DataSource
			{
				Items = items,
				Name = localizationKey.ToString(),
				Title = this.GetLocalizedString(localizationKey),
				CanPlot = canPlot
			};
		}

		/// <summary>
		/// Creates the physical directory for storing information related to this <see cref="Concept"/>.
		/// </summary>
		/// <remarks>The directory is created only if it does not already exist.</remarks>
		protected void CreateDirectory()
		{
			var directory = this.GetPhysicalPath();
			if (directory != null && !Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}
		}

		/// <summary>
		/// Gets the name of the variable holding a reference to this <see cref="Concept"/> in the scripting environment.
		/// </summary>
		/// <returns>Name of the variable holding a reference to this <see cref="Concept"/> in the scripting environment.</returns>
		protected override string GetVariableName()
		{
			// Because there are two Name properties for a Concept, it is important to override this method, which is otherwise implemented in ReferencedObject
			return this.name;
		}

		/// <summary>
		/// Called when the name changed.
		/// </summary>
		/// <param name="oldName">The old name.</param>
		/// <param name="newName">The new name.</param>
		protected virtual void OnNameChanged(string oldName, string newName)
		{
			this.RenamePhysicalFolder(oldName, newName);
		}

		/// <summary>
		/// Raises a new render request for rendering this <see cref="Concept"/> if this implements <see cref="IRenderable"/>.
		/// </summary>
		protected override void RaiseRenderRequest()
		{
			var renderable = this as IRenderable;
			// Ignored before services are initialized, so renders are not requested during
			// construction or loading.
			if (renderable != null && this.AreServicesInitialized())
			{
				this.RenderingService.RequestRendering(new RenderRequestMessage(this));
			}
		}

		/// <summary>
		/// Default implementation to save a dataset to a Csv file with the specified <paramref name="filePath"/>.
		/// </summary>
		/// <typeparam name="T">Any class derived from Concept.</typeparam>
		/// <param name="dataset">The dataset to save.</param>
		/// <param name="filePath">The file path to save. Default is the standard Csv file path for this Concept.</param>
		protected void SaveCsv<T>(IEnumerable<T> dataset, string filePath = null)
		{
			if (filePath == null)
			{
				filePath = this.GetCsvFilePath();
			}

			using (var sw = new StreamWriter(filePath))
			{
				// Written with the invariant culture, so numbers use "." whatever the user's
				// locale is.
				QuantityTypes.Csv.Csv.Save(dataset, sw, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Placeholder for saving a dataset to an Excel file; only the file path is resolved and nothing is written.
		/// </summary>
		/// <typeparam name="T">Any class derived from Concept.</typeparam>
		/// <param name="dataset">The dataset to save.</param>
		/// <param name="filePath">The file path to save. Default is the standard ExceL file path for this Concept.</param>
		protected void SaveExcel<T>(IEnumerable<T> dataset, string filePath = null)
		{
			if (filePath == null)
			{
				filePath = this.GetExcelFilePath();
			}
		}

		/// <summary>
		/// Sets the given <paramref name="propertyName"/> to have the given <paramref name="errorMessage"/>.
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		/// <param name="errorMessage">The error message.</param>
		protected void SetError(string propertyName, string errorMessage)
		{
			this.ErrorsContainer.SetErrors(propertyName, new[] { new ValidationResult(errorMessage) });
		}

		/// <summary>
		/// Loads the localized string for the given <paramref name="key"/> and calls the <see cref="SetError"/> method with <paramref name="propertyName"/> and the localized string.
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		/// <param name="key">The key of the string to localize.</param>
		/// <param name="args">An optional array containing zero or more objects to format.</param>
		protected void SetLocalizedError(string propertyName, object key, params object[] args)
		{
			var errorMessage = this.FormatLocalizedString(key, args);
			this.SetError(propertyName, errorMessage);
		}

		/// <summary>
		/// Fetches all instances of conceptType <typeparamref name="T"/> in the current dataset and suggests a color that is not already used if possible.
		/// </summary>
		/// <typeparam name="T">The type of colorable concept to check.</typeparam>
		/// <param name="parent">Reference to the root concept.</param>
		/// <param name="colors">The items to check.</param>
		/// <returns>
		/// The suggested color.
		/// </returns>
		protected Color SuggestColor<T>(CompositeConcept parent, params Color[] colors)
			where T : class, IColorable
		{
			if (this.GetParent() == null && parent == null)
			{
				throw new InvalidOperationException("A parent should be assigned.");
			}
			// Uses this concept's own parent when it has one. The parent argument is used only for
			// detached concepts.
			var usedColors = (this.GetParent() ?? parent).FindAll<T>().Select(child => child.Color).ToArray();

			// Returns the first candidate not yet used by any T in the tree. Only when all
			// candidates are taken is a contrasting hue made from the used colours.
			foreach (var color in colors)
			{
				if (!usedColors.Contains(color))
				{
					return color;
				}
			}

			return SuggestContrastColor(usedColors);
		}

		/// <summary>
		/// Validates the given <paramref name="newName"/> to the <paramref name="parent"/> container, to ensure that the given <paramref name="newName"/> is acceptable to set.
		/// </summary>
		/// <param name="parent">The parent <see cref="WorkspaceObject"/>.</param>
		/// <param name="newName">The new name.</param>
		protected override void ValidateVariableName(ScriptableObject parent, string newName)
		{
			// We need to validate, both that the variable name follows the standard, and that the
			// specific (localized) name is appropriate and not already used.
			base.ValidateVariableName(parent, this.name);
			this.ValidateNameWithUniqueNameRule((CompositeConcept)parent, newName);
			this.ValidateNewName(newName);
		}

		/// <summary>
		/// Writes the given <paramref name="context"/> to the given <paramref name="fileName"/>.
		/// </summary>
		/// <exception cref="Exception">Any exception thrown when invoking the method, is rethrown.</exception>
		/// <typeparam name="T">The type of the context.</typeparam>
		/// <param name="context">The context to save.</param>
		/// <param name="fileName">Optional filename. If this parameter is <c>null</c> (default),
		/// the filename of the current concept is used.</param>
		protected void WriteExecutionContext<T>(T context, string fileName = null)
		{
			try
			{
				// FileMode.Create truncates an existing file of the same name.
				using (var stream = new FileStream(this.GetXmlFilePath(fileName), FileMode.Create, FileAccess.Write, FileShare.Write))
				{
					this.WriteExecutionContext(context, stream);
				}
			}
			catch (Exception exception)
			{
				this.TraceException(exception);
				// Unlike the JSON helpers, the exception is traced and then rethrown.
				throw;
			}
		}

		/// <summary>
		/// Writes the given <paramref name="context"/> to the given <paramref name="stream"/>.
		/// </summary>
		/// <typeparam name="T">The type of the context.</typeparam>
		/// <param name="context">The context to save.</param>
		/// <param name="stream">The stream to save to.</param>
		protected void WriteExecutionContext<T>(T context, Stream stream)
		{
			var settings = new XmlWriterSettings
				{
					Indent = true,
				};
			using (var xmlWriter = XmlWriter.Create(stream, settings))
			{
				var serializer = new XmlSerializer(typeof(T));
				serializer.Serialize(xmlWriter, context);
			}
		}

		/// <summary>
		/// Signals the beginning of an initialization phase, during which
		/// the notification service are suspended and changes are not propagated.
		/// </summary>
		/// <returns>
		/// The initialization scope.
		/// </returns>
		protected InitializationScope BeginInitialization()
		{
			// Requires a parent. Calling this on the root concept fails on null.
			var workspace = this.GetParent().GetWorkspace();
			var undoRedoService = ((IWorkspace)workspace).GetUndoRedoService();
			var journalService = ((IWorkspace)workspace).GetJournalService();
			return new InitializationScope(undoRedoService, journalService);
		}

		/// <summary>
		/// Gets the preference value stored for the given <paramref name="key"/>, or <paramref name="defaultValue"/> if none is stored.
		/// </summary>
		/// <typeparam name="T">The type of the preference value.</typeparam>
		/// <param name="key">The preference key.</param>
		/// <param name="defaultValue">The value to use when no preference is stored.</param>
		/// <returns>The preference value.</returns>
		protected T GetPreference<T>(object key, T defaultValue)
		{
			return this.PreferencesService.Get(key, defaultValue);
		}

		/// <summary>
		/// Begins an undo scope for invoking the given <paramref name="methodName"/> on the given <paramref name="instance"/>.
		/// </summary>
		/// <param name="assignTo">The name of the variable to assign the result to, or <c>null</c>.</param>
		/// <param name="instance">The instance on which the method is invoked.</param>
		/// <param name="methodName">The name of the method.</param>
		/// <param name="arguments">The method arguments.</param>
		/// <returns>The undo transaction scope.</returns>
		protected UndoTransactionScope BeginInvokeMethodUndoScope(string assignTo, IScriptableObject instance, string methodName, params object[] arguments)
		{
			return this.GetWorkspaceService().BeginInvokeMethodUndoScope(assignTo, instance, methodName, arguments);
		}

		/// <summary>
		/// Gets the application's backgroud worker service.
		/// </summary>
		/// <remarks>
		/// The service enables asynchronous non-UI bound tasks.
		/// </remarks>
		/// <returns>The application's background worker service.</returns>
		protected virtual IBackgroundWorkerService GetBackgroundWorkerService()
		{
			return this.GetWorkspace()?.BackgroundWorkerService;
		}

		/// <summary>
		/// Gets the application's Json serializer.
		/// </summary>
		/// <remarks>
		/// The serializer enables raw serialize/deserialize of an object.
		/// </remarks>
		/// <returns>A Json serializer.</returns>
		protected virtual IJsonSerializer GetJsonSerializer()
		{
			return this.GetWorkspace()?.JsonSerializer;
		}

		/// <summary>
		/// Gets the application's file save dialog service. 
		/// </summary>
		/// <remarks>
		/// The service enables a UI-representation of a save file dialog box with desired filter.
		/// </remarks>
		/// <returns>The application's save file dialog service.</returns>
		protected virtual ISaveFileDialogService GetSaveFileDialogService()
		{
			return this.GetWorkspace()?.SaveFileDialogService;
		}

		/// <summary>
		/// Gets the application's localization service.
		/// </summary>
		/// <remarks>
		/// The service enables conversion of a key name to its value string.
		/// </remarks>
		/// <returns>The application's localization service.</returns>
		protected virtual ILocalizationService GetLocalizationService()
		{
			return this.GetWorkspace()?.LocalizationService;
		}

		/// <summary>
		/// Gets the application's plot export service. 
		/// </summary>
		/// <returns>The application's plot export service.</returns>
		protected virtual IPlotExportService GetPlotExportService()
		{
			return this.GetWorkspace()?.PlotExportService;
		}

		/// <summary>
		/// Gets the application's visualization service.
		/// </summary>
		/// <returns>The application's visualization service.</returns>
		protected virtual IVisualizationService GetVisualizationService()
		{
			return this.GetWorkspace()?.VisualizationService;
		}

		/// <summary>
		/// Gets the application's preferences service.
		/// </summary>
		/// <remarks>
		/// The service enables setting and storing of preferences into a file and to load preferences from the file.
		/// </remarks>
		/// <returns>The application's preference service.</returns>
		public virtual IPreferencesService GetPreferencesService()
		{
			return this.GetWorkspace()?.PreferencesService;
		}

		/// <summary>
		/// Gets the application's application preferences object.
		/// </summary>
		/// <remarks>
		/// The object is used to obtain unit preferences. Most of the unit types have a default preference
		/// already hard-coded into it. It is used if the unit type does not have an explicit preference set.
		/// </remarks>
		/// <returns>The application's preferences object.</returns>
		protected virtual IApplicationPreferences GetApplicationPreferences()
		{
			return this.GetWorkspace()?.ApplicationPreferences;
		}

		/// <summary>
		/// Gets the application's application constant object.
		/// </summary>
		/// <remarks>
		/// The object is used to get application constants, that cannot be changed. 
		/// </remarks>
		/// <returns>The application's application constant object.</returns>
		public virtual IApplicationConstants GetApplicationConstants()
		{
			return this.GetWorkspace()?.ApplicationConstants;
		}

		/// <summary>
		/// Gets the application's task execution service.
		/// </summary>
		/// <remarks>
		/// The service is used to dispatch a task and to get notified when the task is done.
		/// </remarks>
		/// <returns>The application's task execution service.</returns>
		public virtual ITaskExecutionService GetTaskExecutionService()
		{
			return this.GetWorkspace()?.TaskExecutionService;
		}

		/// <summary>
		/// Gets a workspace service. Use this to attempt to copy, move or rename concepts.
		/// </summary>
		/// <returns>The workspace service.</returns>
		public virtual IWorkspaceService GetWorkspaceService()
		{
			return this.GetWorkspace()?.GetWorkspaceService();
		}

		/// <summary>
		/// Gets the object factory associated with this <see cref="Concept"/>.
		/// </summary>
		/// <returns>The object factory.</returns>
		public virtual IObjectFactory GetObjectFactory()
		{
			return this.GetWorkspace()?.GetObjectFactory();
		}

		/// <summary>
		/// Gets the application's rendering service.
		/// </summary>
		/// <returns>The application's rendering service.</returns>
		protected virtual IRenderingService GetRenderingService()
		{
			return this.GetWorkspace()?.RenderingService;
		}
		#endregion
		#region Private methods

		/// <summary>
		/// Validates that the given <paramref name="newName"/> does not collide with an existing sibling of <paramref name="parent"/>.
		/// </summary>
		/// <param name="parent">The parent container to check sibling nodes.</param>
		/// <param name="newName">The proposed name.</param>
		private void ValidateNameWithUniqueNameRule(CompositeConcept parent, string newName)
		{
			// A concept without a parent, or a null name, has no siblings to collide with.
			if (parent == null || newName == null)
			{
				return;
			}

			// Forbid equal sibling names for composite concept's children.
			if (parent.Children.Any(child => child != this && child.Name == newName))
			{
				throw new ConceptExistsException(parent, newName, parent.GetLocalizedString<Concept>(LocalizationKeys.ConceptNameExists));
			}
		}

		/// <summary>
		/// Detaches all child elements.
		/// </summary>
		private void DetachingChildren()
		{
			foreach (var child in this.GetChildren().OfType<IWorkspaceObject>())
			{
				child.OnDetaching();
			}
		}

		/// <summary>
		/// Renames the folder on disk based on the given name change in the data model.
		/// </summary>
		/// <param name="oldName">The old name.</param>
		/// <param name="newName">The new name.</param>
		private void RenamePhysicalFolder(string oldName, string newName)
		{
			var workspace = this.GetWorkspace();
			var directory = workspace?.GetDirectoryName();
			if (workspace == null || directory == null || oldName == null)
			{
				// We don't have a workspace, so the concept name already denotes the directory of the file system.
				return;
			}

			var parent = this.GetParent();
			// Rebuilds the old folder from the parent path and the old name. Example: parent
			// "/Root/A", old name "B" and workspace "Root" give "A\B". The name field already
			// holds the new name at this point.
			var oldPath = Path.Combine(parent?.GetConceptPath().Replace('/', '\\') ?? workspace.Name, oldName).Substring(1 + workspace.Name.Length).Trim('\\');
			var sourceFolder = Path.Combine(directory, oldPath);
			var destFolder = this.GetPhysicalPath();

			try
			{
				if (Directory.Exists(sourceFolder))
				{
					// Physical folder exists on disk. Rename it possible to reflect the new concept name.
					Directory.Move(sourceFolder, destFolder);

					foreach (var file in Directory.GetFiles(destFolder))
					{
						// File was already moved. Now move it again to reflect possible change in filename of included files.
						var filename = Path.GetFileName(file);
						// Replaces every occurrence of the old name in the file name. Example:
						// "B.csv" with new name "C" becomes "C.csv". Files whose names do not
						// contain it are moved onto their own path.
						var destFileName = Path.Combine(destFolder, filename.Replace(oldName, newName));
						File.Move(file, destFileName);
					}
				}
			}
			catch (Exception exception)
			{
				this.TraceException(exception);
			}
		}

		/// <summary>
		/// Validates the given <paramref name="newName"/> according to the <see cref="ValidNameExpression"/>.
		/// </summary>
		/// <param name="newName">The string to validate.</param>
		private void ValidateNameWithCharacterRule(string newName)
		{
			// Names must start with a letter or underscore. Digits may follow, and no other
			// characters are allowed.
			if (!ValidNameExpression.IsMatch(newName))
			{
				throw new ConceptException(this.GetLocalizedString<Concept>(LocalizationKeys.ConceptNameContainsInvalidCharacters));
			}
		}

		/// <summary>
		/// Validates the given <paramref name="newName"/> to satisfy JavaScript rules for naming variables.
		/// </summary>
		/// <param name="newName">The proposed name.</param>
		private void ValidateNameWithJavaScriptNamingRule(string newName)
		{
			// Forbid JavaScript reserved words.
			if (ReservedWordsExpression.IsMatch(newName))
			{
				throw new ConceptException(this.GetLocalizedString<Concept>(LocalizationKeys.ConceptNameContainsReservedWord));
			}

			// Also forbid .NET type names, as they map to JavaScript variables in the runtime.
			var scriptingService = this.GetScriptingService() as ScriptingService;
			// Type names are compared ordinally. This is skipped when the scripting service is not
			// a ScriptingService.
			if (scriptingService != null && scriptingService.KnownTypes.Any(type => string.Equals(type.Name, newName)))
			{
				throw new ConceptException(this.GetLocalizedString<Concept>(LocalizationKeys.ConceptNameContainsReservedWord));
			}
		}

		/// <summary>
		/// Validates the given <paramref name="newName"/> to not be null or empty.
		/// </summary>
		/// <param name="newName">The proposed name.</param>
		private void ValidateNameWithNotEmptyRule(string newName)
		{
			// Runs first because the regex and reserved-word checks would fail or mislead on null
			// or blank names.
			if (string.IsNullOrWhiteSpace(newName))
			{
				throw new ConceptException(this.GetLocalizedString<Concept>(LocalizationKeys.ConceptNameCannotBeEmpty));
			}
		}

		/// <summary>
		/// Validates that the proposed <paramref name="newName"/> is valid.
		/// </summary>
		/// <param name="newName">The proposed name.</param>
		private void ValidateNewName(string newName)
		{
			this.ValidateNameWithNotEmptyRule(newName);
			this.ValidateNameWithCharacterRule(newName);
			this.ValidateNameWithJavaScriptNamingRule(newName);
		}

		/// <summary>
		/// Tries to rename the <see cref="WorkspaceObject"/> to the given name and checks that the name does not already exists
		/// in the parent container.
		/// </summary>
		/// <param name="newName">The new name.</param>
		/// <returns>
		///   <c>true</c> if the rename operation is allowed; otherwise <c>false</c>.
		/// </returns>
		private bool TryRename(string newName)
		{
			var oldName = this.name;

			// Peform the renaming only when not inside an undo/redo operation
			// and once the journaling service has been resumed.
			var undoRedoService = this.GetUndoRedoService();
			var scriptingService = this.GetScriptingService();
			var builder = this.GetScriptBuilder();
			var journalService = this.GetJournalService();

			// Validation and the undo record happen only outside undo/redo. Undo and redo set the
			// recorded names again without checking them or recording new actions.
			if (undoRedoService != null && !undoRedoService.IsInUndoScope && !undoRedoService.IsInRedoScope)
			{	
				// Validation failures throw out of the Name setter. The method never returns
				// false.
				this.ValidateNewName(newName);
				this.ValidateNameWithUniqueNameRule(this.GetParent(), newName);

				// The new object is a reference to the current.
				var currentContext = ScriptingUtilities.GetReferenceNames(this);

				// Remove the current name and context variables that are actually references to existing objects.
				var actualContext = scriptingService.RemoveReferencesInContext(currentContext);
				// The new name is removed from the context so that no reference statement is built
				// for a variable that the rename is about to introduce.
				actualContext.Remove(newName);
				var statements = builder.BuildReferenceStatements(actualContext);

				// Maps the new variable name to this object, so that bound references resolve
				// after the rename.
				currentContext[newName] = this;

				var statementsWithRename = string.Empty;
				Dictionary<string, object> references = null;

				if (journalService != null && !journalService.IsSuspended)
				{
					statementsWithRename = statements + builder.BuildRenameInstanceStatement(this, newName, currentContext);
						references = scriptingService.BindVariables(currentContext);
				}

				undoRedoService.AddUndoRedoAction(new RenameUndoRedoAction(this, oldName, newName, statementsWithRename, references));
			}

			// Assigned before OnNameChanged, so GetPhysicalPath inside the folder rename already
			// yields the new folder.
			this.name = newName;
			this.OnNameChanged(oldName, newName);
			this.SetRootModified();
			return true;
		}
		#endregion
		public int CompareTo(Concept other)
		{
			// Ordinal comparison, so upper-case names sort before lower-case ones ("Z" before
			// "a").
			return string.CompareOrdinal(this.Name, other.Name);
		}

		/// <summary>
		/// Finds the object at the specified <paramref name="conceptPath"/>.
		/// </summary>
		/// <param name="conceptPath">The path to the concept.</param>
		/// <returns>The concept at the given path. If no concept exists, returns <c>null</c>.</returns>
		/// <exception cref="InvalidOperationException">The concept path consists of multiple forward slashes, indicating invalid syntax.</exception>
		/// <include file="..\Commons.xmldoc" path="/Commons/Concept/Find/*" />
		public override IRelationalObject Find(string conceptPath)
		{
			if (string.IsNullOrWhiteSpace(conceptPath))
			{
				return this;
			}

			// Example: "/Root/A/B" splits into "", "Root", "A", "B". The absolute form checks
			// "Root" against the root name and then walks "A" and "B". A relative path such as
			// "A/../B" starts from this concept.
			var conceptNames = conceptPath.Split('/');
			Concept result = this;
			// A path of only "/" splits into two empty strings, so the root-name check fails
			// unless the root name is empty.
			if (conceptPath[0] == '/')
			{
				result = this.GetRoot() as Concept;
				if (result == null)
				{
					return null;
				}

				// If the concept path has an absolute root path, we need to ensure the name matches the root concept.
				if (conceptNames[1] != result.Name)
				{
					return null;
				}

				// Skip the two occurences of empty _leading_ names (from the leading /, and the 'other-than root' leading /).
				conceptNames = conceptNames.Skip(2).ToArray();
			}

			// The value of result will indicate where we are currently in the directory tree.
			for (int i = 0; i < conceptNames.Count(); i++)
			{
				var conceptName = conceptNames[i];
				if (result == null)
				{
					return null;
				}

				switch (conceptName)
				{
					case ".":
						continue;
					// Any empty segment from a doubled or trailing slash throws instead of
					// returning null.
					case "":
						throw new InvalidOperationException(string.Format("Invalid concept path syntax with empty concept name.", string.Empty));
					case "..":
						// ".." above the root yields null, and the next segment then returns null.
						result = result.GetParent();
						continue;
					default:
						var composite = result as CompositeConcept;
						// Names are compared exactly and case-sensitively. A leaf concept with no
						// children yields null here.
						result = composite?.Children.FirstOrDefault(c => c.Name == conceptName);
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Finds the first <see cref="Concept"/> that satisfy the given <paramref name="predicate"/>. By default all <see cref="CompositeConcept"/> children are traversed; however <paramref name="includeChildren"/> can be used in order to exclude (or discriminate) certain <see cref="CompositeConcept"/>s from being traversed.
		/// </summary>
		/// <param name="predicate">The condition that must be satisified for a node to be returned.</param>
		/// <param name="includeChildren">An optional predicate with the condition that must be satisified for a child composite node to be traversed.</param>
		/// <returns>If the predicate is satisfied the object is returned; otherwise <c>null</c>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="predicate"/> is <c>null</c>.</exception>
		/// <include file="..\Commons.xmldoc" path="/Commons/Concept/FindAll/*" />
		public Concept Find(Predicate<Concept> predicate, Predicate<CompositeConcept> includeChildren = null)
		{
			if (predicate == null)
			{
				throw new ArgumentNullException(nameof(predicate));
			}

			// Breadth-first, so the match nearest this concept is returned. This concept itself is
			// tested first.
			var queue = new Queue<Concept>();
			queue.Enqueue(this);
			while (queue.Count > 0)
			{
				var node = queue.Dequeue();
				if (node != null)
				{
					if (predicate(node))
					{
						return node;
					}

					var composite = node as CompositeConcept;
					if (composite != null)
					{
						if (includeChildren == null || includeChildren(composite))
						{
							foreach (var child in composite.Children)
							{
								queue.Enqueue(child);
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Finds all <see cref="Concept"/>s in the tree starting at this <see cref="Concept"/>.
		/// </summary>
		/// <returns>An enumeration of all concepts.</returns>
		public IEnumerable<Concept> FindAll()
		{
			return this.FindAll(node => true, null);
		}

		/// <summary>
		/// Finds all <see cref="Concept"/> that satisfy the given <paramref name="predicate"/>. By default all <see cref="CompositeConcept"/> children are traversed; however <paramref name="includeChildren"/> can be used in order to exclude (or discriminate) certain <see cref="CompositeConcept"/>s from being traversed.
		/// </summary>
		/// <param name="predicate">The condition that must be satisified for a node to be returned.</param>
		/// <param name="includeChildren">An optional predicate with the condition that must be satisified for a child composite node to be traversed.</param>
		/// <returns>An enumeration of concepts that match the given <paramref name="predicate"/>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="predicate"/> is <c>null</c>.</exception>
		/// <include file="..\Commons.xmldoc" path="/Commons/Concept/FindAll/*" />
		public IEnumerable<Concept> FindAll(Predicate<Concept> predicate, Predicate<CompositeConcept> includeChildren = null)
		{
			if (predicate == null)
			{
				throw new ArgumentNullException(nameof(predicate));
			}

			return this.FindAllInternalPreorderDepthFirst(predicate, includeChildren);
		}

		public IEnumerable<TConcept> FindAll<TConcept>(Predicate<CompositeConcept> includeChildren = null)
			where TConcept : class
		{
			return this.FindAll(typeof(TConcept), includeChildren).Cast<TConcept>();
		}

		/// <summary>
		/// Finds all elements of the given <paramref name="conceptType"/>. By default all <see cref="CompositeConcept"/> children are traversed; however <paramref name="includeChildren"/> can be used in order to exclude (or discriminate) certain <see cref="CompositeConcept"/>s from being traversed.
		/// </summary>
		/// <param name="conceptType">The type of concept to find.</param>
		/// <param name="includeChildren">An optional predicate with the condition that must be satisified for a child composite node to be traversed.</param>
		/// <returns>An enumeration of the elements of the given <paramref name="conceptType"/>.</returns>
		/// <include file="..\Commons.xmldoc" path="/Commons/Concept/FindAll/*" />
		public IEnumerable<Concept> FindAll(Type conceptType, Predicate<CompositeConcept> includeChildren = null)
		{
			return this.FindAll(conceptType.IsInstanceOfType, includeChildren);
		}

		public T FindFirst<T>(Predicate<CompositeConcept> includeChildren = null)
			where T : Concept
		{
			return this.Find(c => c is T, includeChildren) as T;
		}

		protected Concept FindParent(Type parentType, bool includeThisConcept)
		{
			for (var parent = includeThisConcept ? this : this.GetParent(); parent != null; parent = parent.GetParent())
			{
				if (parentType.IsInstanceOfType(parent))
				{
					return parent;
				}
			}

			return null;
		}

		public TParent FindParent<TParent>()
			where TParent : Concept
		{
			return this.FindParent(typeof(TParent), false) as TParent;
		}

		/// <summary>
		/// Returns an enumeration of all parent concepts, optionally including this concept itself if the concept is a composite concept.
		/// </summary>
		/// <param name="includeThisConcept">Whether or not to include this concept in the enumeration, in the case that it is a composite concept. If the concept is not a composite concept, nothing is included.</param>
		/// <returns>An enumeration of all parent <see cref="CompositeConcept"/> objects, optionally including this concept.</returns>
		public IEnumerable<CompositeConcept> FindParents(bool includeThisConcept)
		{
			if (includeThisConcept && this is CompositeConcept)
			{
				yield return this as CompositeConcept;
			}

			var parent = this.GetParent();
			while (parent != null)
			{
				yield return parent;
				parent = parent.GetParent();
			}
		}

		public void ForAll<T>(Action<T> action)
			where T : class
		{
			if (action == null)
			{
				throw new ArgumentNullException(nameof(action));
			}

			var concreteConceptType = typeof(T);

			// Breadth-first, unlike FindAll, so actions run level by level. Children added by the
			// action to a node already visited are not reached.
			var queue = new Queue<Concept>();
			queue.Enqueue(this);
			while (queue.Count > 0)
			{
				var node = queue.Dequeue();
				if (node != null)
				{
					if (concreteConceptType.IsInstanceOfType(node))
					{
						action(node as T);
					}

					var composite = node as CompositeConcept;
					if (composite != null)
					{
						for (int i = 0; i < composite.Children.Count; i++)
						{
							queue.Enqueue(composite.Children[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Enumerates, in depth-first pre-order, all <see cref="Concept"/>s that satisfy the given <paramref name="predicate"/>.
		/// </summary>
		/// <param name="predicate">The condition that must be satisified for a node to be returned.</param>
		/// <param name="includeChildren">An optional predicate with the condition that must be satisified for a child composite node to be traversed.</param>
		/// <returns>An enumeration of matching concepts.</returns>
		private IEnumerable<Concept> FindAllInternalPreorderDepthFirst(Predicate<Concept> predicate, Predicate<CompositeConcept> includeChildren = null)
		{
			// Walks the tree lazily in depth-first pre-order with a stack of child enumerators, so
			// deep trees cause no recursion. Each loop reads Current before MoveNext. The first
			// read of a fresh enumerator gives null, which is skipped, and later reads give the
			// element the previous MoveNext moved to. An enumerator is popped once exhausted, but
			// its last element is still handled in that same pass.
			var stack = new Stack<IEnumerator<Concept>>();
			var singleEnumerator = this.GetSingleEnumerator();
			stack.Push(singleEnumerator);
			while (stack.Count > 0)
			{
				var current = stack.Peek();
				var node = current.Current;

				// Advance the current enumerator; if no more objects are enumerable... pop it off.
				if (!current.MoveNext())
				{
					stack.Pop();
				}

				// While there are objects left to enumerate.
				if (node != null)
				{
					if (predicate(node))
					{
						yield return node;
					}

					var composite = node as CompositeConcept;
					if (composite != null && composite.Children.Count > 0)
					{
						if (includeChildren == null || includeChildren(composite))
						{
							// Pushed after any pop above, so this node's children are visited
							// before its remaining siblings.
							stack.Push(composite.Children.GetEnumerator());
						}
					}
				}
			}
		}

		/// <summary>
		/// Wraps this concept as a one-item enumerator so the root can enter the same stack as the
		/// child enumerators.
		/// </summary>
		private IEnumerator<Concept> GetSingleEnumerator()
		{
			yield return this;
		}

		public ModelTransaction BeginTransaction(string scriptCommand = null)
		{
			return new ModelTransaction(this.GetUndoRedoService(), this.GetChangeNotificationService() as IChangeNotificationServiceControl, this.GetRenderingService(), scriptCommand);
		}
	}
}
