/*
 * Holds the editable list of stiffener profiles behind the grid and persists it. The list is
 * filled either lazily from the default library on the first read of AllProfiles, or by assigning
 * StiffenerProfiles. Assignment also wraps the list in a grouped view and, inside a plugin
 * workspace, marks profiles whose key appears in SelectionProfiles.txt under the workspace
 * Libraries folder. Import replaces the list contents from an XML file, export writes them to a
 * chosen file, and WriteSelectionProfilesFile saves them as StiffenerProfiles.xml in that
 * Libraries folder. Failures are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using ServiceContainer = GALDALOR.Commons.ComponentModel.ServiceContainer;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.ProfileEditor.Plugin.ViewModels
{

    public class ProfileDataViewModel : Observable, IEditSelectedViewModel
    {
        /// <summary>
        /// Static and public, so changing it moves where every instance saves and what
        /// BuildPathForLocalProfileLibDirAndFileName returns.
        /// </summary>
        public static string StiffenerProfilesFile = "StiffenerProfiles.xml";
        private ObservableCollection<StiffenerProfile> _allProfiles;
        private string _pathToLibDir;
        
        /// <summary>
        /// Grouped by ProfileType. It is only built when StiffenerProfiles is assigned, so it stays
        /// null for a view model filled lazily.
        /// </summary>
        public ListCollectionView Collection { get; set; }

        public ObservableCollection<StiffenerProfile> AllProfiles 
        {
            get
            {
                // The first read with nothing assigned loads the whole default library from files.
                if (_allProfiles == null)
                {
                    _allProfiles = CreateStiff(null);
                }
                return _allProfiles;
            }
        }

        public ProfileDataViewModel()
        {
        }
        /// <summary>
        /// Setter only. Assigning replaces both the backing list and the view, and the Collection
        /// change raised at the end tells bindings to pick up the new view.
        /// </summary>
        public StiffenerProfiles StiffenerProfiles
        {
            set
            {
                _allProfiles = CreateStiff(value);
                // Reading AllProfiles here returns the list just created, so the view wraps the
                // same collection that import later clears and refills.
                Collection = new ListCollectionView(AllProfiles);
                Collection.GroupDescriptions?.Add(new PropertyGroupDescription("ProfileType"));

                //Раздел для чтения файла из локалcной директории библиотек
                IWorkspaceService wsService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                // Selection marks are restored only for a non-empty list inside a PluginWorkspace;
                // otherwise the library path is cleared.
                if ((_allProfiles != null) && (_allProfiles.Count > 0) && (wsService.CurrentWorkspace is PluginWorkspace))
                {
                    PluginWorkspace workspase = wsService.CurrentWorkspace as PluginWorkspace;
                    // Builds the same folder as BuildPathLocalLibDir: WorkspaceRoot, RelativePath,
                    // then Libraries, joined by backslashes.
                    _pathToLibDir = workspase.WorkspaceRoot + @"\" + workspase.RelativePath + @"\Libraries";
                    List<string> selectedProfilesHash = ReadSelectionProfilesFile(_pathToLibDir);
                    if ((selectedProfilesHash != null) && (selectedProfilesHash.Count > 0))
                    {
                        foreach (StiffenerProfile stiff in _allProfiles)
                        {
                            string hash = CreateUniqueHash(stiff);
                            // A profile is marked when its key equals any line of the file.
                            // Because Find returns the matched key itself, an empty key never
                            // counts. Profiles with no match keep their current Selection value.
                            if (!string.IsNullOrEmpty(selectedProfilesHash.Find(x => x == hash)))
                            {
                                stiff.Selection = true;
                            }
                        }
                    }
                }
                else
                {
                    _pathToLibDir = string.Empty;
                }
                //Конец раздела

                RaisePropertyChanged("Collection");
            }
        }

        /// <summary>
        /// Copies the given library, or the default one, into a fresh ObservableCollection so the
        /// UI can observe adds and removals. The source library object is not kept.
        /// </summary>
        private ObservableCollection<StiffenerProfile> CreateStiff(StiffenerProfiles xStiffenerProfiles=null)
        {
            StiffenerProfiles loadedLib = null;
            if (xStiffenerProfiles == null)
            {
                loadedLib = Library.CreateLibraryFromFiles(null, true).AllProfiles;
            }
            else
            {
                loadedLib = xStiffenerProfiles;
            }
            ObservableCollection<StiffenerProfile> outStiffAllProfile = new ObservableCollection<StiffenerProfile>();
            foreach (StiffenerProfile stiff in loadedLib)
            {
                outStiffAllProfile.Add(stiff);
            }
            return outStiffAllProfile;
        }

        /// <summary>
        /// Left empty, so selection messages have no effect on this view model.
        /// </summary>
        public void SelectionChanged(SelectionChanged selectionChanged)
        {
        }

        /// <summary>
        /// Считывает из указанной библиотеки выбранные пользователем профили в локальном каталоге библиотек
        /// Файл имеет стандартное имя библиотеки SelectionProfiles.txt
        /// </summary>
        /// <param name="pathToFile">директория библиотеки</param>
        private List<string> ReadSelectionProfilesFile(string pathToFile)
        {
            // Returns an empty list when the file is missing, so callers never receive null. If
            // reading fails partway, the lines already read are kept.
            List<string> listHashCode = new List<string>();
            string filePath = pathToFile + @"\SelectionProfiles.txt";
            StreamReader reader = null;
            try
            {
                if (!File.Exists(filePath))
                {
                    return listHashCode;
                }
                reader = new StreamReader(filePath);
                string strProfile;
                // Each line is taken as one key exactly as it stands, with no trimming, so it must
                // match CreateUniqueHash output character for character.
                while ((strProfile = reader.ReadLine()) != null)
                {
                    listHashCode.Add(strProfile);
                }
            }
            catch (Exception exeption)
            {
                LogService.Error("Unexpected exception on reading selection profile list: " + exeption.Message);
            }
            finally
            {
                // Closing in finally releases the file on both the success path and the exception
                // path.
                reader?.Close();
            }
            return listHashCode;
        }
        /// <summary>
        /// Recomputes the library folder from the current workspace on each call, then writes every
        /// profile in AllProfiles as StiffenerProfiles.xml there. An empty list writes nothing.
        /// </summary>
        public void WriteSelectionProfilesFile()
        {
            _pathToLibDir = BuildPathLocalLibDir();
            if (string.IsNullOrEmpty(_pathToLibDir) || _allProfiles == null)
            {
                return; //Невозможно сохранить хеши профилей и библиотеку
            }            
            try
            {
                if (AllProfiles.Count > 0)
                {
                    StiffenerProfiles outProfiles = new StiffenerProfiles();
                    foreach (StiffenerProfile profile in AllProfiles)
                    {
                        outProfiles.AddProfile(profile);
                    }

                    string xFullnameStiffenerProfilesFile;
                    //Writing stiffener profiles

                    if (!Directory.Exists(_pathToLibDir))
                    {
                        Directory.CreateDirectory(_pathToLibDir);
                    }

                    xFullnameStiffenerProfilesFile = _pathToLibDir + @"\" + StiffenerProfilesFile;
                    // An existing read-only file is left untouched and only a console warning is
                    // written.
                    if (File.Exists(xFullnameStiffenerProfilesFile) && new FileInfo(xFullnameStiffenerProfilesFile).IsReadOnly)
                    {
                        Console.WriteLine("Warning: " + StiffenerProfilesFile + " is ReadOnly. Any modifications cannot be saved.");
                    }
                    else
                    {
                        // SaveProfilesToXml reports problems through its returned message; a
                        // non-blank message is logged as an error.
                        var message = outProfiles.SaveProfilesToXml(xFullnameStiffenerProfilesFile);
                        if (!string.IsNullOrWhiteSpace(message))
                        {
                            LogService.Error("Unexpected error on save profiles data: " + message);
                        }
                    }
                }
            }
            catch (Exception exeption)
            {
                LogService.Error("Unexpected exception on writing selection profile list: " + exeption.Message);
            }            
        }

        /// <summary>
        /// Возвращает путь к каталогу библиотеки
        /// </summary>
        /// <returns></returns>
        private static string BuildPathLocalLibDir()
        {
            // Resolves the workspace service from the global container on every call. It returns
            // null outside a PluginWorkspace, which callers treat as the signal to skip.
            IWorkspaceService _wsService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if ((_wsService != null) && (_wsService.CurrentWorkspace is PluginWorkspace))
            {
                var workspase = _wsService.CurrentWorkspace as PluginWorkspace;
                return workspase.WorkspaceRoot + @"\" + workspase.RelativePath + @"\Libraries";
            }
            return null;
        }

        /// <summary>
        /// Public and static so the library file path can be built without a view model instance;
        /// it is null when no plugin workspace is open.
        /// </summary>
        public static string BuildPathForLocalProfileLibDirAndFileName()
        {
            string xsPathToLibDir = BuildPathLocalLibDir();

            if (!string.IsNullOrEmpty(xsPathToLibDir))
            {
                return xsPathToLibDir + @"\" + StiffenerProfilesFile;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Создается уникальная строка для выбранного профиля
        /// </summary>
        /// <param name="stiff"></param>
        /// <returns></returns>
        private string CreateUniqueHash(StiffenerProfile stiff)
        {
            // For these two profile types the key inserts the dimension's RussianCode between the
            // type name and the dimension text; other types use type name plus dimension text.
            // Changing this format stops existing SelectionProfiles.txt lines from matching.
            if ((stiff.ProfileType == ProfileType.Prolife) || (stiff.ProfileType == ProfileType.Longlife))
            {
                return stiff.ProfileType.ToString() + stiff.Dimension.RussianCode + stiff.Dimension.ToString();
            }
            else
            {
                return stiff.ProfileType.ToString() + stiff.Dimension.ToString();
            }
        }

        public void ImportProfiles(object sender, ExecutedRoutedEventArgs e)
        {
            // A command parameter naming an existing file is imported directly. Otherwise an XML
            // open dialog is shown, and cancelling it leaves no existing file, so nothing is
            // imported.
            string pathToFile = e.Parameter as string;
            if (string.IsNullOrWhiteSpace(pathToFile) || !File.Exists(pathToFile))
            {
                var ofDialogImportProjectToWorkspace = new Microsoft.Win32.OpenFileDialog {Filter = "XML Files (*.xml)|*.xml"};
                bool? output = ofDialogImportProjectToWorkspace.ShowDialog(Application.Current.MainWindow);
                if (output == true)
                {
                    if (File.Exists(ofDialogImportProjectToWorkspace.FileName))
                    {
                        pathToFile = ofDialogImportProjectToWorkspace.FileName;
                    }
                }
            }
            if (File.Exists(pathToFile))
            {
                var stiffPropern = new StiffenerProfiles();
                bool isSetProperty = true;

                try
                {
                    using (var streamReader = new StreamReader(pathToFile))
                    {
                        using (var xmlReader = System.Xml.XmlReader.Create(streamReader))
                        {
                            stiffPropern.ReadXml(xmlReader);
                        }
                    }

                    // A file that parses but holds no profiles replaces the list only after the
                    // user confirms.
                    if (stiffPropern.Count == 0)
                    {
                        isSetProperty = MessageBox.Show("No profiles found in file. Should you be really import ?", "Import profiles", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes;
                    }
                }
                catch (Exception exeption)
                {
                    LogService.Error("Unexpected error on import profiles list: " + exeption.Message);
                    // A parse failure leaves the current profiles untouched.
                    isSetProperty = false;
                }
                if (isSetProperty)
                {
                    try
                    {
                        // The same collection is cleared and refilled rather than replaced, so the
                        // grouped Collection view and any bindings keep tracking it.
                        _allProfiles.Clear();
                        foreach (StiffenerProfile profile in stiffPropern)
                        {
                            _allProfiles.Add(profile);
                        }
                        Console.WriteLine(@"""" + Path.GetFileName(pathToFile) + @""" was imported successfully.");
                    }
                    catch (Exception exeption)
                    {
                        LogService.Error("Unexpected error on import profiles: " + exeption.Message);
                    }
                }
            }
        }

        public void ExportProfiles(object sender, ExecutedRoutedEventArgs e)
        {
            // With no profiles loaded, only an error is logged and no dialog opens.
            if (_allProfiles != null && _allProfiles.Count>0)
            {
                var ofDialog = new Microsoft.Win32.SaveFileDialog { Filter = "XML Files (*.xml)|*.xml" };
                bool? sfdOutput = ofDialog.ShowDialog(Application.Current.MainWindow);
                if (sfdOutput == true)
                {
                    if (ofDialog.CheckPathExists)
                    {
                        var stiffProfiles = new StiffenerProfiles();

                        foreach (StiffenerProfile profile in AllProfiles)
                        {
                            stiffProfiles.AddProfile(profile);
                        }
                        // As with the library save, an error comes back as a returned message;
                        // success is reported on the console.
                        var message = stiffProfiles.SaveProfilesToXml(ofDialog.FileName);
                        if (!string.IsNullOrEmpty(message))
                        {
                            LogService.Error("Unexpected error on export profiles data: " + message);
                        }
                        else
                        {
                            Console.WriteLine(@"Part """ + Path.GetFileName(ofDialog.FileName) + @""" was exported successfully.");
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else
            {
                LogService.Error("No profiles exist to export");
            }
        }
    }
}
