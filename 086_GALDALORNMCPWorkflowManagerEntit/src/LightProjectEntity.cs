/*
 * Presents a project either from the database, through a ProjectEntity and its ScopeEntity, or
 * offline, through a project XML element and its Scope child element. The _offline flag is fixed
 * at construction and picks the source in each property. Offline reads and writes go to attributes
 * such as Folder, ProjectNumber, YardName and YardNumber; online ones go to the matching
 * ProjectEntity properties. Responsible and Description are written to both the scope and the
 * project. Delete removes the project from the database, or removes its element from the offline
 * document and saves that document.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class LightProjectEntity : ILightProject
    {
        private ProjectEntity _proj = null;
        private ScopeEntity _scope = null;
        private readonly bool _offline = false;
        private readonly XmlElement _projelm = null;

        private int _numberofcalculations = -1;
        #region Constructor

        public LightProjectEntity() 
        {
            // The parameterless form creates a new database project through ProjectServices, so
            // the instance is online.
            ProjectServices ps = new ProjectServices(null);
            _proj = ps.CreateProject();
        }

        public LightProjectEntity(ProjectEntity project, IScope scope = null)
        {
            _proj = project;
            // The scope is optional here; when it is omitted, Scope falls back to the project's
            // own scope on first read.
            if (scope != null) { _scope = (ScopeEntity)scope; }
        }

        public LightProjectEntity(XmlElement projectelement)
        {
            _projelm = projectelement;
            // The Scope child supplies the offline job title, job information and scope OID.
            ScopeElm = (XmlElement)projectelement.SelectSingleNode("Scope");
            _offline = true;
        }

        #endregion

        public ProjectEntity Proj {get { return _proj; }}

        public IProject Project { get { return _proj; } }

        public IScope Scope 
        {
            get
            {
                // The project's scope is fetched once and cached. The internal setter replaces
                // both the cache and the project's scope.
                if (_scope == null)
                { _scope = (ScopeEntity)_proj.Scope; }
                return _scope; 
            }
            internal set { _scope = (ScopeEntity)value; _proj.Scope = (ScopeEntity)value; }
        }

        public XmlElement ScopeElm {get; internal set; }
        
        public string ProjectName 
        {
            get { return _offline ? _projelm.GetAttribute("Folder") : _proj.Folder; }
            set { if (_offline)_projelm.SetAttribute("Folder",value); else _proj.Folder = value; }
        }

        public string ProjectReference
        {
            get { return _offline ? _projelm.GetAttribute("ProjectNumber") : _proj.ProjectNumber; }
            set { if (_offline)_projelm.SetAttribute("ProjectNumber", value); else _proj.ProjectNumber = value; }
        }

        public string Manufacturer
        {
            get { return _offline ? _projelm.GetAttribute("YardName") : _proj.YardName; } 
            set { if (_offline)_projelm.SetAttribute("YardName",value); else _proj.YardName = value; }
        }

        public string ProjectCategory
        {
            get { return _offline ? _projelm.GetAttribute("YardNumber") : _proj.YardNumber; }
            set { if (_offline) _projelm.SetAttribute("YardNumber", value); else _proj.YardNumber = value; }
        }

        public string Responsible
        {
            get 
            { 
                if(!_offline)
                { 
                    // A project-level Responsible takes precedence, and the scope's JobTitle is
                    // used when it is null. Offline, only the scope element's JobTitle is
                    // available.
                    if(_proj.Responsible != null){return _proj.Responsible;}
                    return Scope.JobTitle;
                }
                return ScopeElm.GetAttribute("JobTitle");
            }
            set 
            { 
                if(_offline)ScopeElm.SetAttribute("JobTitle",value); else Scope.JobTitle = value;
                // Online, the value goes to both the scope's JobTitle and the project, so either
                // read path returns it.
                if (_proj != null) _proj.Responsible = value;
            }
        }

        public string Department
        {
            get 
            { 
                return Utility.GetDepartmentName(Responsible);
            }
        }

        public string Description
        {
            get { return _offline ?  ScopeElm.GetAttribute("JobInformation") : _proj.Description; } 
            // Offline writes go to JobInformation. Online writes set both the scope's
            // JobInformation and the project Description, while the getter reads the project
            // Description.
            set { if (_offline)ScopeElm.SetAttribute("JobInformation",value); else Scope.JobInformation = value; if (_proj != null) _proj.Description = value;}
        }

        public bool Completed
        {
            get 
            {
                if (_offline)
                {
                    string att = _projelm.GetAttribute("IsHistoric");
                    // A missing IsHistoric attribute means not completed. Any other value must
                    // parse as a boolean, or bool.Parse throws.
                    if (att != "") { return bool.Parse(att); }
                    return false; 
                }
                return _proj.IsHistoric; 
            }
            set 
            { 
                if(_offline) _projelm.SetAttribute("IsHistoric", value.ToString()); 
                else
                {
                    _proj.IsHistoric = value;
                    // Completing stamps the current time, and reopening writes DateTime.MaxValue
                    // as "9999-12-31 23:59:59". Offline, only the flag is written and
                    // CompletedDate is left as it was.
                    _proj.CompletedDate = value ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : DateTime.MaxValue.ToString("yyyy-MM-dd HH:mm:ss");
                }
            }
        }

        public string Status { get { return Completed ? "Completed" : "Ongoing"; } }

        public string CompletedDate { get { return _offline ? _projelm.GetAttribute("CompletedDate") : _proj.CompletedDate; } } 

        public string CreatedDate { get { return _offline ? _projelm.GetAttribute("CreatedDate") : _proj.CreatedDate; } }

        private int _numberOfCalculations { get; set; }
        /// <summary>
        /// The count is only what a caller stored; nothing here computes it from the project.
        /// </summary>
        public int NumberOfCalculations 
        { 
            get 
            { 
                return _numberOfCalculations;
            } 
            set
            {
                _numberOfCalculations = value;
            }
        }

        /// <summary>
        /// Offline OIDs are parsed from the OID attribute, so a missing or malformed attribute
        /// makes Guid.Parse throw.
        /// </summary>
        public Guid OID { get { return _offline? Guid.Parse(_projelm.GetAttribute("OID")) : _proj.OID; } }

        public Guid ScopeOID { get { return _offline ? Guid.Parse(ScopeElm.GetAttribute("OID")) : Scope.OID; } }

        public bool Offline { get { return _offline; } }

        #region Methods

        public void Attach(IDrawing drawing)
        {
            // Drawing operations are delegated to the database project, so they need an online
            // instance.
            _proj.Attach(drawing);
        }

        public void Delete()
        {
            // The name is read first because the project reference is cleared after deletion.
            string name = ProjectName;
            if (_proj != null)
            {
                _proj.Delete();
                _proj = null;
                _scope = null;
            }
            else if (_projelm != null)
            {
                var doc = OfflineService.Offline;
                if (doc != null && doc.DocumentElement != null)
                {
                    // The element is removed from the root of the shared offline document, which
                    // is then saved. If no document is loaded, nothing is removed, but the log
                    // entry is still written.
                    doc.DocumentElement.RemoveChild(_projelm);
                    OfflineService.SaveOffline();
                }
            }
            new Logger().Info("Light Project Entity " + name + " is deleted.");
        }

        public void Detach(IDrawing drawing)
        {
            _proj.Detach(drawing);
        }

        public bool IsOwner(IDrawing drawing)
        {
            return _proj.IsOwner(drawing);
        }

        #endregion
    }
}
