/*
 * Wraps an OrganisationUnit party as a department with a short and a long name. It also lists
 * departments filtered by historical state and collects the current employees of one department.
 * Units are found through an IPartyFinder obtained from a BiznissTransaction, and each wrapper
 * forwards its properties straight to the wrapped unit. The Departments binding list holds the
 * sorted results.
 */
using System;
using System.Collections.Generic;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    // Wrapper class for Biznizz class OrganisationUnit
    public class Department : BiznissObject
    {
        /// <summary>
        /// Every property and method dereferences this unit, so a wrapper needs a non-null unit.
        /// </summary>
        OrganisationUnit _organisationUnit;

        //! Create a new Department, if not already exists
        public Department(String longName, String shortName)
        {
            _bt = new BiznissTransaction();
            IPartyFinder finder = (IPartyFinder)_bt.Finder("IPartyFinder");
            
            // Lookup is by short name only. A party with that name that is not an OrganisationUnit
            // becomes null through the as-cast, so a new unit is then created.
            OrganisationUnit ou = finder.FindByShortName(shortName) as OrganisationUnit;
            if (ou == null)
            {
                // Name and Name2 both receive the long name, but LongName later reads and writes
                // only Name2.
                ou = new OrganisationUnit(longName, shortName, PartyType.GetPartyType("Department", _bt.UnitOfWork),
                    _bt.UnitOfWork);

                ou.Name = longName;
                ou.ShortName = shortName;
                ou.Name2 = longName;
            }
            _organisationUnit = ou;
        }

        //! Constructor, wrap existing OrganisationUnit
        public Department(OrganisationUnit ou)
        {
            _organisationUnit = ou;
        }

        public OrganisationUnit OrganisationUnit
        {
            get { return _organisationUnit; }
        }

        public string ShortName
        {
            get { return _organisationUnit.ShortName; }
            set { _organisationUnit.ShortName = value; }
        }

        public string LongName
        {
            get { return _organisationUnit.Name2; }
            set { _organisationUnit.Name2 = value; }
        }

        //! All employees in this department
        public Employees EmployeesInDepartment()
        {
            Employees el = new Employees();
            BiznissTransaction bt = new BiznissTransaction();
            AccountabilityType type = AccountabilityType.GetAccountabilityType("Employee", bt.UnitOfWork);
            // A person is counted only when the accountability has the Employee type, has not
            // ended, and its responsible party is a Person who is not historical; all other
            // parties are skipped.
            foreach (Accountability acc in _organisationUnit.CommisionerFor.Data.Values)
            {
                if (acc.Type == type && !acc.Ended)
                {
                    Person person = acc.Responsible as Person;
                    if (person != null && !person.IsHistorical)
                        el.Add(new Employee(acc.Responsible as Person));
                }
            }
            return el;
        }

        //! Get a list of all organisation units
        public static Departments Departments(Boolean showHistoricalOnly)
        {
            BiznissTransaction bt = new BiznissTransaction();
            List<Department> l = new List<Department>();
            Departments dl = new Departments();
            IPartyFinder finder = (IPartyFinder)bt.Finder("IPartyFinder");

            foreach (IBusinessObject bo in finder.Find())
            {
                Party party = (Party)bo;
                if (party is OrganisationUnit)
                {
                    // The flag selects one set or the other: false returns only current units,
                    // true only historical ones, never both.
                    if (!showHistoricalOnly & !party.IsHistorical)
                    {
                        l.Add(new Department(party as OrganisationUnit));
                    }
                    else if (showHistoricalOnly & party.IsHistorical)
                    {
                        l.Add(new Department(party as OrganisationUnit));
                    }
                }
            }
            // Sorting by ShortName uses a culture-aware comparison, so for example "ADM" comes
            // before "ENG".
            l.Sort(delegate(Department d1, Department d2)
            {
                return d1.ShortName.CompareTo(d2.ShortName);
            });
            foreach (Department department in l)
            {
                dl.Add(department);
            }
            return dl;
        }

        public Boolean IsHistorical
        {
            get { return _organisationUnit.IsHistorical; }
            set { _organisationUnit.IsHistorical = value; }
        }

        public override string ToString()
        {
            return ShortName;
        }
    }

    public class Departments : System.ComponentModel.BindingList<Department>
    {
        public Departments()
        {
        }
    }
}
