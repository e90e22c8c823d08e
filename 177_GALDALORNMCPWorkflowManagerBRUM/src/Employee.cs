/*
 * Wraps stored workflow records as bindable objects. Employee wraps a Person party and keeps
 * department membership and admin rights as accountabilities: a right or membership counts while
 * its end time is ahead of now, so setting it pushes the end time 500 years ahead and removing it
 * moves the end time to now or into the past. IconLibrary and IconLibraryItem keep each icon file
 * as the single attachment of an "IconInLibrary n" protocol that refers to the shared
 * "IconLibrary" protocol, whose Code holds the last number given out. MachineryFunction wraps a
 * task as a tree node and falls back to its template protocol's names and icon when the task's own
 * fields are empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.ComponentModel;

using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.BRUM;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.BRIX.FileHandler;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
  public class Employee : BiznissObject
  {
    private Person _person;

    #region Constructors and methods

    public Employee(string signature)
    {
      // Short names are looked up in upper case, so "abc" and "ABC" find the same person; when
      // none is found a new Person is made with an empty name, this signature as its short name
      // and the "Employee" party type.
      signature = signature.ToUpper();
      IPartyFinder partyFinder = (IPartyFinder)_bt.Finder("IPartyFinder");
      _person = (partyFinder.FindByShortName(signature) as Person) ?? new Person(String.Empty, signature, PartyType.GetPartyType("Employee", _bt.UnitOfWork), _bt.UnitOfWork);

      // The first employee in the employee database is both organization and tool administrator:

      if (Employee.CountEmployees() == 1)
      {
        IsOrgAdmin = true;
        IsToolAdmin = true;
      }

    }

    public override string ToString()
    {
      // A person with neither first nor last name shows its upper-case signature instead.
      if (FullName != "")
        return FullName;
      else
        return Signature;
    }

    #endregion

    #region Static finder

    public static Employee Find(string signature)
    {
      // Unlike the constructor, this never creates a person: it returns null when the finder is
      // missing or no Person has that short name.
      signature = signature.ToUpper();
      BiznissTransaction bt = new BiznissTransaction();
      IPartyFinder partyFinder = (IPartyFinder)bt.Finder("IPartyFinder");
      Person person = null;
      if (partyFinder != null)
        person = (partyFinder.FindByShortName(signature) as Person);
      if (person != null)
        return new Employee(person);
      return null;
    }

    /// <summary>
    /// Wraps an already loaded person without a lookup or the first-employee admin rule; Find and
    /// Employees build their results this way.
    /// </summary>
    internal Employee(Person person)
    {
      _person = person;
    }

    #endregion

    #region Public properties

    public string GUID
    {
      get
      {
        return _person.Oid.ToString();
      }
      set
      {
        IPartyFinder partyFinder = (IPartyFinder)_bt.Finder("IPartyFinder");
        // Swaps the wrapped person for the one with this id; the Guid constructor throws on text
        // that is not a GUID, and a party that is not a Person leaves _person null.
        _person = partyFinder.Find(new Guid(value)) as Person;
      }
    }

    public Person Person
    {
      get
      {
        return this._person;
      }
    }

    /// <summary>
    /// Only used as the name of the accountability that AssignToDepartment creates.
    /// </summary>
    private string Name
    {
      get
      {
        return _person.Name;
      }
      set
      {
        _person.Name = value;
      }
    }

    public string LastName
    {
      get
      {
        return this._person.Name2;
      }
      set
      {
        _person.Name2 = value;
      }
    }
    public string FirstName
    {
      get
      {
        return this._person.Name1;
      }
      set
      {
        _person.Name1 = value;
      }
    }
    public string FullName
    {
      get
      {
        // Trimming drops the joining space when either part is empty, so "Ann" with no last name
        // gives "Ann" and two empty parts give "".
        return (FirstName + " " + LastName).Trim();
      }
    }

    public string Signature
    {
      get
      {
        // With no wrapped person the signature is empty rather than an exception, which ToString
        // relies on.
        if (_person == null)
        {
          return "";
        }

        return _person.ShortName.ToUpper();
      }
      set
      {
        // Stored as given, while the getter always returns upper case.
        _person.ShortName = value;
      }
    }
    #endregion

    #region Department related methods

    /// <summary>
    /// The flag picks one of two disjoint sets: true gives only historical persons, false only the
    /// others, never both.
    /// </summary>
    public static BindingList<Employee> Employees(bool showHistoricalOnly)
    {
      DateTime start = DateTime.Now;

      List<Employee> listEmployee = new List<Employee>();
      BiznissTransaction bo = new BiznissTransaction();

      IPartyFinder partyFinder = (IPartyFinder)bo.Finder("IPartyFinder");
      var collPersons = partyFinder.Find();

      // Every Person party counts here, whatever its party type; parties that are not persons are
      // skipped.
      foreach (Party p in collPersons)
      {
        if (p is Person)
        {
          Person person = p as Person;
          if (!showHistoricalOnly && !person.IsHistorical)
            listEmployee.Add(new Employee(p as Person));
          else if (showHistoricalOnly && person.IsHistorical)
            listEmployee.Add(new Employee(p as Person));
        }
      }

      // Sort the persons by last name:

      listEmployee.Sort((e1, e2) => e1.LastName.CompareTo(e2.LastName));

      // Build the binding list:

      BindingList<Employee> returnValues = new BindingList<Employee>();
      foreach (Employee employee in listEmployee)
      {
        returnValues.Add(employee);
      }

      DateTime stop = DateTime.Now;

      // Logs the time the lookup and sort took under the name "Employees".
      Utilities.DebugLog("Employees", start, stop);

      return returnValues;
    }

    /// <summary>
    /// Finds all the non-historical employees, sorted by signature.
    /// </summary>
    /// <returns></returns>
    public static List<Employee> Employees()
    {
      List<Employee> deps = new List<Employee>();

      // The list comes back sorted by last name, and the sort below reorders it by signature.
      foreach (Employee d in Employee.Employees(false))
      {
        deps.Add(d);
      }

      // Sort the employees on signature:
      deps.Sort((e1, e2) => e1.Signature.CompareTo(e2.Signature));

      return deps;
    }

    public static int CountEmployees()
    {
      // Builds the whole sorted list of non-historical persons just to count it.
      return Employee.Employees(false).Count;
    }

    public Department Department
    {
      get
      {
        AccountabilityType accType = AccountabilityType.GetAccountabilityType("Employee", _bt.UnitOfWork);
        try
        {

          // The first "Employee" accountability that has not ended gives the department; any
          // exception while reading them is swallowed and gives null.
          foreach (Accountability a in _person.ResponsibleFor.Data.Values)
          {
            if (a.Type == accType && (!a.Ended))
            {
              return new Department(a.Commisioner as OrganisationUnit);
            }
          }
        }
        catch { }
        return null;
      }
    }

    public bool AssignToDepartment(Department department)
    {
      // A null department is a no-op that reports success.
      if (department == null) return true;

      // If we can assign then clear thr user department in the tool

      Utilities.UserDepartmentName = null;

      bool found = false;
      bool endtimeok = true;
      AccountabilityType accType1 = AccountabilityType.GetAccountabilityType("Employee", _bt.UnitOfWork);

      // Every existing "Employee" accountability is reused, either extended when it already points
      // at this unit or moved to this unit, so no second membership is added.
      foreach (Accountability old_acc in _person.ResponsibleFor.Data.Values)
      {
        if (old_acc.Type == accType1)
        {
          // An existing membership still running makes the result false even though it is extended
          // or moved below; for a membership to unit A ending in 500 years, assigning unit B moves
          // it to B and returns false.
          if (old_acc.EndTime > DateTime.Now)
            endtimeok = false;  // Employee already assigned to organization, we shouldn't add more accountability 
          if (old_acc.Commisioner == department.OrganisationUnit)
          {
            old_acc.EndTime = DateTime.Now.AddYears(500); ;
            found = true;
          }
          else
          {
            // We don't want to have more than one accountability for the same employee, so we change organization
            old_acc.Commisioner = department.OrganisationUnit;
            found = true;
          }
      }
      }
      // Only reached with no "Employee" accountability at all, since each one found sets found; a
      // new one then links this person to the unit.
      if (found == false && endtimeok)
      {

        Accountability a = new Accountability(
          this.Name,
          accType1,
          _person,
          department.OrganisationUnit,
          UnitOfWork);
        }
      return endtimeok;
    }

    public void RemoveFromDepartment(Department department)
    {
      Utilities.UserDepartmentName = null;

      AccountabilityType accType1 = AccountabilityType.GetAccountabilityType("Employee", _bt.UnitOfWork);

      foreach (Accountability old_acc in _person.ResponsibleFor.Data.Values)
      {

        // Ends by setting the end time to now, so Department and the admin-style checks stop
        // counting it; memberships of other units stay as they are.
        if (old_acc.Type == accType1)
          if (old_acc.Commisioner == department.OrganisationUnit)
            old_acc.EndTime = DateTime.Now;
      }

    }

    public bool IsHistorical
    {
      get
      {
        return _person.IsHistorical;
      }
      set
      {
        _person.IsHistorical = value;
      }
    }

    public bool IsOrgAdmin
    {
      get
      {
        return GetAdminProperty("OrganisationAdministrator");
      }
      set
      {
        SetAdminProperty("OrganisationAdministrator", value);
      }
    }

    public bool IsToolAdmin
    {
      get
      {
        return GetAdminProperty("ToolAdministrator");
      }
      set
      {
        SetAdminProperty("ToolAdministrator", value);
      }
    }

    /// <summary>
    /// Matches accountabilities by type name and by the responsible party being this person; only
    /// the first match decides, true while its end time lies ahead of now.
    /// </summary>
    private bool GetAdminProperty(string adminType)
    {
      AccountabilityType accType =
        AccountabilityType.GetAccountabilityType(adminType, _bt.UnitOfWork);

      foreach (Accountability acc in _person.ResponsibleFor.Data.Values)
      {
        if (acc.Type.Name == adminType)
          if (acc.Responsible.Oid == _person.Oid)
          {
            if (acc.EndTime > DateTime.Now)
              return true;
            else
              return false;
          }
      }

      return false;

    }

    private void SetAdminProperty(string adminType, bool value)
    {
      bool found = false;
      AccountabilityType accType =
        AccountabilityType.GetAccountabilityType(adminType, _bt.UnitOfWork);

      foreach (Accountability acc in _person.ResponsibleFor.Data.Values)
      {
        if (acc.Type.Name == adminType)
          if (acc.Responsible.Oid == _person.Oid)
          {
            found = true;
            // False sets the end time a year back, so the right reads as ended at once.
            if (value)
              acc.EndTime = DateTime.Now.AddYears(500);
            else
              acc.EndTime = DateTime.Now.AddYears(-1);
            break;
          }
      }

      // With no match a new accountability without a commissioner is made, running 500 years for
      // true and ending now for false, so a right given by mistake can still be taken away and
      // reads false afterwards.
      if (!found)
      {
        Accountability a = new Accountability(
          adminType,
          accType,
          _person,
          null,
          UnitOfWork);

        // When adding an employee they may at once be set to organization and/or tool administrator.

        // If they have been added 'accidently' they must be able to be removed.

        a.EndTime = value ? DateTime.Now.AddYears(500) : DateTime.Now;
      }
    }

    #endregion

  }

  /// <summary>
  /// A wrapper class in order to be able to create a BindingList of employees
  /// </summary>
  public class Employees : BindingList<Employee>
  {
    public Employees() : base() { }
  }

  public class IconLibrary : BiznissObject
  {
    private readonly Protocol _protocol;
    /// <summary>
    /// Each library loads the shared "IconLibrary" protocol in its own unit of work and blanks its
    /// short names.
    /// </summary>
    public IconLibrary() : base()
    {
      _protocol = Protocol.GetProtocol("IconLibrary", new UnitOfWork());
      _protocol.ShortName = "";
      _protocol.EvenShorterName = "";
    }

    /// <summary>
    /// Adds an icon to the library. The return value is null if the Icon couldn't be added
    /// </summary>
    public IconLibraryItem AddIcon(string file)
    {
      try
      {
        // A duplicate file, or one IconIsInLibrary cannot read, gives null before a number is
        // taken.
        if (IconIsInLibrary(file))
          return null;
        string s = _protocol.Code;
        // Code is the counter of numbers handed out: "" counts as 0, so an empty library gives the
        // first icon number 1, and Code "4" gives 5.
        if (s == "") s = "0";
        int i = Convert.ToInt32(s) + 1;
        IconLibraryItem ifile = new IconLibraryItem(file, i);
        // A null Icon means the item's constructor failed to load the file; the counter then stays
        // unchanged.
        if (ifile.Icon != null)
        {
          _protocol.Code = i.ToString();
          return ifile;
        }
      }
      catch { }
      return null;
    }
    public void RemoveIcon(IconLibraryItem item)
    {
      item.Delete();
    }

    public List<IconLibraryItem> Icons
    {
      get
      {

        DateTime start = DateTime.Now;

        var folders = new List<IconLibraryItem>();
        // Each step of the library protocol is one icon.
        foreach (Protocol p in _protocol.Steps.Items)
          folders.Add(new IconLibraryItem(p));

        DateTime stop = DateTime.Now;

        Utilities.DebugLog("Icons", start, stop);

        return folders;
      }
    }

    public bool IconIsInLibrary(string fileName)
    {
      // Loads the library protocol afresh, so steps added in another unit of work are seen.
      Protocol p = Protocol.GetProtocol("IconLibrary", new UnitOfWork());
      bool inlibrary = false;
      foreach (Protocol p2 in p.Steps.Items)
      {
        Exception e;
        // The file is read once per step; an empty library never reads it and answers false.
        byte[] b = Utilities.FileToByteArray(fileName, out e);
        // An unreadable file counts as already in the library, which makes AddIcon refuse it.
        if(e != null)
          return true;
        // Compares file contents byte for byte with each step's first attachment, so a renamed
        // copy is still found.
        if (p2.Attachments.Data.Items.Count > 0 && Utilities.CompareByteArrays(b, p2.Attachments.Data.Items[0].BLOB))
        {
          inlibrary = true;
          break;
        }
      }
      return inlibrary;
    }
  }

  public class IconLibraryItem : BiznissObject
  {
    private Protocol _protocol;
    private Icon _icon;
    public IconLibraryItem(Protocol p) : base()
    {
      _protocol = p;
      // The icon is only loaded when the protocol has exactly one attachment; otherwise Icon stays
      // null.
      GALDALOR.BRIX.BRUM.Attachment att = Attachment;
      if(att != null)
        _icon = new Icon(new MemoryStream(att.BLOB));
    }

    public IconLibraryItem(string file, int index) : base()
    {
      try
      {
        // Loaded first so that a file that is not an icon throws here, leaving _icon null, which
        // AddIcon reads as failure.
        _icon = new Icon(file);
        FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read);
        Byte[] fileBytes = new Byte[fs.Length];
        fs.Read(fileBytes, 0, (int)fs.Length);
        GALDALOR.BRIX.BRUM.Attachment a = new GALDALOR.BRIX.BRUM.Attachment(_bt.UnitOfWork)
        {
          BLOB = fileBytes,
          Path = Path.GetDirectoryName(file),
          FileName = Path.GetFileName(file),
          FileExtension = Path.GetExtension(file)
        };
        Protocol p = Protocol.GetProtocol("IconLibrary", _bt.UnitOfWork);
        // Starts at the number AddIcon handed out and skips names already holding an icon.
        FindFreeProtocol(index); //We must make sure the protocol used exists and is free.
        _protocol.ShortName = "";
        _protocol.EvenShorterName = "";
        // The reference to "IconLibrary" makes the new protocol part of the library; any exception
        // in this block is swallowed.
        _protocol.AddReferredProtocol(p);
        _protocol.AddAttachment(a);
      }
      catch
      { }
    }
    private void FindFreeProtocol(int index)
    {
      // Tries "IconInLibrary 5", then 6 and so on, keeping the first protocol that has no
      // attachment; index is only a starting point.
      do
      {
        string name = "IconInLibrary " + Convert.ToString(index);
        _protocol = Protocol.GetProtocol(name, _bt.UnitOfWork);
        index++;
      }
      while (_protocol.HasAttachment);
    }
    public Protocol Protocol { get { return _protocol; } }
    public void Delete()
    {
      // Does nothing unless an attachment exists; otherwise the attachment, the library step and
      // the protocol itself are removed in that order.
      if(_protocol.Attachments.Data.Items.Count > 0)
      {
        _protocol.Attachments.Data.Items[0].Delete();
        Protocol.GetProtocol("IconLibrary", _bt.UnitOfWork).RemoveStep(_protocol);
        _protocol.Delete();
      }
    }

    public string FileName
    {
      get
      {
        GALDALOR.BRIX.BRUM.Attachment att = Attachment;
        if(att == null)
          return "";
        return att.FileName;
      }
      set
      {
        GALDALOR.BRIX.BRUM.Attachment att = Attachment;
        if(att != null)
        att.FileName = value;
      }
    }
    public System.Drawing.Icon Icon
    {
      get
      {
        if(_icon == null)
          return null;
        // Each read returns a new 16×16 copy of the loaded icon.
        return new System.Drawing.Icon(_icon, 16, 16);
      }
    }

    public string ImageKey
    {
      get
      {
        // The protocol's id is the key under which the icon is known, and
        // MachineryFunction.IconKey hands this key out.
        return _protocol.Oid.ToString();
      }
    }

    private GALDALOR.BRIX.BRUM.Attachment Attachment
    {
      get
      {
        // Anything but exactly one attachment counts as no attachment, so FileName, ReplaceIcon
        // and the loading constructor ignore such protocols.
        if(_protocol == null || _protocol.Attachments == null || _protocol.Attachments.Data == null || _protocol.Attachments.Data.Items == null || _protocol.Attachments.Data.Items.Count != 1)
          return null;
        return _protocol.Attachments.Data.Items[0];
      }
    }
    public void SetIconLibraryRef()
    {
      Protocol l = Protocol.GetProtocol("IconLibrary", _bt.UnitOfWork);
      _protocol.AddReferredProtocol(l);
    }

    /// <summary>
    /// Replaces the icon on the protocol, but keeps the reference to the library
    /// </summary>
    public void ReplaceIcon(string file)
    {
      GALDALOR.BRIX.BRUM.Attachment att = Attachment;
      if(att != null)
      {
        try
        {

        byte[] b = System.IO.File.ReadAllBytes(file);
        att.BLOB = b;
        att.Path = Path.GetDirectoryName(file);
        att.FileName = Path.GetFileName(file);
        att.FileExtension = Path.GetExtension(file);
        _icon = new Icon(new MemoryStream(b));

        Protocol protocol = Protocol.GetProtocol("IconLibrary", _bt.UnitOfWork);
        // The same protocol can be loaded again as a library step in this unit of work, so the
        // matching step's attachment gets the same bytes and names.
        if (protocol != null && protocol.Steps.Count > 0 && protocol.Steps.Items.Count > 0)
        {
          foreach (Protocol p2 in protocol.Steps.Items)
          {
            if(p2.Oid == _protocol.Oid && p2.Attachments != null && p2.Attachments.Data != null && p2.Attachments.Data.Items != null && p2.Attachments.Data.Items.Count == 1)
            {
              p2.Attachments.Data.Items[0].BLOB = b;
              p2.Attachments.Data.Items[0].Path = Path.GetDirectoryName(file);
              p2.Attachments.Data.Items[0].FileName = Path.GetFileName(file);
              p2.Attachments.Data.Items[0].FileExtension = Path.GetExtension(file);
              break;
            }
          }
        }
        }
        catch
        { }
      }
    }
  }

  public class MachineryFunction : TreeObject, IComparer<MachineryFunction>
  {
    #region Constructors and methods

    public MachineryFunction(ITask func)
    {
      // All properties read and write through the wrapped task; no state is copied.
      _task = func;
    }

    public MachineryFunctionInTemplate FunctionInTemplate
    {
      get
      {
        // Wraps the task's own protocol, not the referred one, and only when it refers to a
        // protocol named "FunctionInTemplate"; otherwise null.
        if (_task.Protocol != null)
          foreach (Protocol p in _task.Protocol.ReferredProtocols.Items)
          {
            if (p.Name == "FunctionInTemplate")
              return new MachineryFunctionInTemplate(_task.Protocol);
          }
        return null;
      }
    }

    /// <summary>
    /// Gets the display name for the nodes function of the tree node.
    /// </summary>
    public string DisplayName
    {
      get
      {
        // "Function" is the default name AddSubFunctions gives new tasks, so such a task shows its
        // template protocol's short name; a function without a template then shows "".
        if ((_task.Name != "") && (_task.Name != "Function"))
        {
          return _task.Name;
        }
        else
        {
          if (_task.Protocol == null || !_task.Protocol.HasReferredProtocol(Protocol.GetProtocol("FunctionInTemplate", _task.UnitOfWork)))
          {
            return "";
          }
          return _task.Protocol.ShortName;
        }
      }
      set
      {
        _task.Name = value;
      }
    }

    public string ShortName
    {
      get
      {
        // An empty number falls back to the template protocol's EvenShorterName in the same way.
        if (_task.Number != "")
          return _task.Number;
        else
        {
          if (_task.Protocol == null || !(_task.Protocol.HasReferredProtocol(Protocol.GetProtocol("FunctionInTemplate", _task.UnitOfWork))))
          {
            return "";
          }

          return _task.Protocol.EvenShorterName;
        }

      }
      set
      {
        _task.Number = value;
      }
    }

    public string IconKey
    {
      get
      {

        // The icon key is stored in the task description; without one the template's icon key is
        // used, and "DefaultFunction" when there is no template or no icon.
        if (_task.Description != "")
          return _task.Description;
        else
        {
          if (_task.Protocol != null && _task.Protocol.HasReferredProtocol(Protocol.GetProtocol("FunctionInTemplate", _task.UnitOfWork)))
            foreach (Protocol p in _task.Protocol.ReferredProtocols.Items)
            {
              if (p.Name == "FunctionInTemplate")
              {
                MachineryFunctionInTemplate FuncDef = new MachineryFunctionInTemplate(_task.Protocol);
                return FuncDef.Icon != null ? FuncDef.Icon.ImageKey : "DefaultFunction";
              }
            }
        } return "DefaultFunction";
      }
      set
      {
        _task.Description = value;
      }
    }
    public List<Component> Components
    {
      get
      {
        List<Component> deps = new List<Component>();
        // Only tasks that Utilities.TaskIsComponent accepts become components.
        foreach (ITask component in _task.Components.DeepData.Values)
        {
          if (Utilities.TaskIsComponent(component)) deps.Add(new Component(component));
        }
        return deps;
      }
    }

    /// <summary>
    /// Mirrors a template tree below this function; repeated calls reuse an existing function of a
    /// template that disallows multiples but add one more instance of each template that allows
    /// them.
    /// </summary>
    public void AddSubFunctions(List<MachineryFunctionInTemplate> fits)
    {
      foreach (MachineryFunctionInTemplate componentInTemplate in fits)
      {
        // Create the subfunction:
        bool new_instance = true;
        MachineryFunction func = null;
        foreach (MachineryFunction x in Functions)
        {
          // Templates are matched by OID; the first existing function of the same template is
          // found.
          if (x.FunctionInTemplate.OID == componentInTemplate.OID)
          {
            func = x;
            if (componentInTemplate.AllowMultiple)
              //continually adding new instances of the component
              break;
            //don't add, as the component has already been added, and multiples aren't allowed
            new_instance = false;
            break;
          }
        }

        //true if old component doesn't exist, 
        if (new_instance)
        {
          ITask task = TaskFactory.GetInstance().CreateProposedTask(
            "Function",
            "",
            componentInTemplate.Protocol,
            _task.UnitOfWork);
          _task.AddComponent(task);
          func = new MachineryFunction(task); //this line creates a new component
        }
        // Recurses into the template's children, under either the reused or the new function.
        func.AddSubFunctions(componentInTemplate.Children);
      }
    }

    /// <summary>
    /// Add a subfuction to this function.
    /// </summary>
    /// <returns>The new sub function</returns>
    public MachineryFunction AddSubFunction(string longname, string shortname, string iconkey)
    {
      ITask task = TaskFactory.GetInstance().CreateProposedTask(
        "Function",
        "",
        Protocol.GetProtocol("FreehandFunction", _task.UnitOfWork),
        _task.UnitOfWork);
      // Uses the "FreehandFunction" protocol rather than a template; the given names and icon key
      // are then stored on the task through the setters.
      MachineryFunction func = new MachineryFunction(task);

      _task.AddComponent(task);
      func.DisplayName = longname;
      func.ShortName = shortname;
      func.IconKey = iconkey;
      return func;
    }
    /// <summary>
    /// Add a component to this function.
    /// </summary>
    /// <returns>The new component</returns>
    public Component AddComponent(string productname, string iconkey)
    {
      ITask task = TaskFactory.GetInstance().CreateProposedTask(
        "Component",
        "",
        Protocol.GetProtocol("Component", _task.UnitOfWork),
        _task.UnitOfWork);
      // The product name and icon key are set through Component, after the task is added to this
      // function.
      Component component = new Component(task);

      _task.AddComponent(task);
      component.ProductName = productname;
      component.IconKey = iconkey;
      return component;
    }

    #endregion
    public Scope ParentScope
    {
      get
      {
        if (_task == null) return null;
        ITask parent = _task.Parent;
        // Climbs past all function and freehand function ancestors; the first ancestor of another
        // kind is the scope, and running out of parents gives null.
        while (Utilities.TaskIsFunction(parent, UnitOfWork) || Utilities.TaskIsFreehandFunction(parent))
        {
          parent = parent.Parent;
        }
        return (parent == null) ? null : new Scope(parent);
      }
    }

    public int Compare(MachineryFunction x, MachineryFunction y)
    {
        throw new Exception("The method or operation is not implemented.");
    }
  }

}
