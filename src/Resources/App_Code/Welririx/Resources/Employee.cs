/*
 * Defines the employee record and its collection on top of the Component framework. Employee gives
 * the base class its table, key and column paths, and holds the contact, department, section and
 * emergency data that those paths reach. It also exposes per-employee sub-records through Child,
 * each linked on Employee.EmployeeID. Add refuses a new record whose trimmed SSN already belongs
 * to another employee before deferring to the base add, and OnLoaded drops the cached child
 * collections after each load. EmployeeCollection loads employees by department or section, sorted
 * by the composed Name, and derives the distinct sections of the employees it holds.
 */
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;

namespace Welririx.Resources
{
	#region Interfaces

	/// <summary>
	/// An employee.
	/// </summary>
	public interface IEmployee : IComponent
	{
		string EmployeeID { get; set; }
		string Name { get; }
		Contact Contact { get; }
		IDepartment Department { get; }
		ISection Section { get; }
		IEmployee Supervisor { get; }
		DateTime HireDate { get; set; }
		DateTime ExpireDate { get; set; }
		decimal HourlyRate { get; set; }
		decimal BenefitRate { get; set; }
		string IsInspector { get; set; }
		string IsSupervisor { get; set; }
		string IsCrewLeader { get; set; }
		IComponentCollection<IAvailability> Availabilities { get; }
		IComponentCollection<IEmployeeRateHistory> EmployeeRateHistories { get; }
		IComponentCollection<IEmployeeAttachment> Attachments { get; }
		IJobClassificationCollection JobClassifications { get; }
	}

	/// <summary>
	/// Employees, loaded by department or section.
	/// </summary>
	public interface IEmployeeCollection : IComponentCollection<IEmployee>
	{
		string EmployeeID { get; set; }
		ISectionCollection Sections { get; }
		Result LoadByDepartment(string sDeptCode);
		Result LoadBySection(string sDeptCode, string sSectCode);
	}

	#endregion

	#region Contact

	/// <summary>
	/// An employee's name.
	/// </summary>
	public class ContactIdentity
	{
		public int IdentityKey { get; set; }
		public string FirstName { get; set; } = "";
		public string LastName { get; set; } = "";
		public string MiddleName { get; set; } = "";
	}

	/// <summary>
	/// How an employee is reached.
	/// </summary>
	public class Contact
	{
		public ContactIdentity Identity { get; } = new ContactIdentity();
		public Address Address { get; } = new Address();
		public string EMailAddress { get; set; } = "";
		public string DayPhone { get; set; } = "";
		public string EveningPhone { get; set; } = "";
		public string MobileNumber { get; set; } = "";
		public string PagerNumber { get; set; } = "";
		public string PagerPIN { get; set; } = "";
		public string FaxNumber { get; set; } = "";
	}

	/// <summary>
	/// Whom to call in an emergency.
	/// </summary>
	public class EmergencyContact
	{
		public string Name { get; set; } = "";
		public string Phone { get; set; } = "";
		public string Relation { get; set; } = "";
	}

	#endregion

	/// <summary>
	/// An employee, with the sub-records that load by its id.
	/// </summary>
	public class Employee : Component, IEmployee
	{
		#region Members

		/// <summary>
		/// Created on the first read of Supervisor, so Supervisor never returns null; an unset
		/// supervisor is an empty Employee.
		/// </summary>
		private IEmployee m_oSupervisor;
		/// <summary>
		/// Cached child collections, handed to Child by reference and reset to null by OnLoaded.
		/// </summary>
		private AvailabilityCollection m_oAvailabilities;
		private EmployeeRateHistoryCollection m_oRateHistories;
		private EmployeeAttachmentCollection m_oAttachments;
		private JobClassificationCollection m_oJobClassifications;
		private QualificationCollection m_oQualifications;

		#endregion

		#region Table

		protected override string Table => "Employee";
		protected override string[] Keys => new[] { "EmployeeID" };
		/// <summary>
		/// Each entry is a dotted path along this class's properties, such as Contact.Address.City
		/// reaching through Contact to Address; SocialSecurityNumber and the three emergency
		/// contacts are persisted here although IEmployee does not expose them.
		/// </summary>
		protected override string[] Columns => new[]
		{
			"Contact.Identity.FirstName", "Contact.Identity.LastName", "Contact.Identity.MiddleName", "Department.Code", "Section.Code",
			"Supervisor.EmployeeID", "HireDate", "ExpireDate", "HourlyRate", "BenefitRate", "SocialSecurityNumber", "IsInspector",
			"IsSupervisor", "IsCrewLeader", "Contact.EMailAddress", "Contact.DayPhone", "Contact.EveningPhone", "Contact.MobileNumber",
			"Contact.PagerNumber", "Contact.PagerPIN", "Contact.FaxNumber", "Contact.Address.Street", "Contact.Address.City",
			"Contact.Address.State", "Contact.Address.PostalCode", "EmergencyContact1.Name", "EmergencyContact1.Phone",
			"EmergencyContact1.Relation", "EmergencyContact2.Name", "EmergencyContact2.Phone", "EmergencyContact2.Relation",
			"EmergencyContact3.Name", "EmergencyContact3.Phone", "EmergencyContact3.Relation", "EmergencyInformation", "Comments"
		};

		#endregion

		#region Properties

		public string EmployeeID { get; set; } = "";
		public Contact Contact { get; } = new Contact();
		public IDepartment Department { get; } = new Department();
		public ISection Section { get; } = new Section();
		public IEmployee Supervisor => m_oSupervisor ?? (m_oSupervisor = new Employee());
		public DateTime HireDate { get; set; }
		public DateTime ExpireDate { get; set; }
		public decimal HourlyRate { get; set; }
		public decimal BenefitRate { get; set; }
		public string SocialSecurityNumber { get; set; } = "";
		/// <summary>
		/// The flags are strings and start as "N" until set.
		/// </summary>
		public string IsInspector { get; set; } = "N";
		public string IsSupervisor { get; set; } = "N";
		public string IsCrewLeader { get; set; } = "N";
		public EmergencyContact EmergencyContact1 { get; } = new EmergencyContact();
		public EmergencyContact EmergencyContact2 { get; } = new EmergencyContact();
		public EmergencyContact EmergencyContact3 { get; } = new EmergencyContact();
		public string EmergencyInformation { get; set; } = "";
		public string Comments { get; set; } = "";

		/// <summary>
		/// "Last, First Middle".
		/// </summary>
		public string Name => (Contact.Identity.LastName.Trim() + ", " + (Contact.Identity.FirstName.Trim() + " " + Contact.Identity.MiddleName.Trim()).Trim()).Trim(' ', ',');

		/// <summary>
		/// Each child property passes its cached field by reference, together with the column that
		/// ties the child rows to this employee's id.
		/// </summary>
		public IComponentCollection<IAvailability> Availabilities => Child(ref m_oAvailabilities, "Employee.EmployeeID");
		public IComponentCollection<IEmployeeRateHistory> EmployeeRateHistories => Child(ref m_oRateHistories, "Employee.EmployeeID");
		public IComponentCollection<IEmployeeAttachment> Attachments => Child(ref m_oAttachments, "Employee.EmployeeID");
		public IJobClassificationCollection JobClassifications => Child(ref m_oJobClassifications, "Employee.EmployeeID");
		public IQualificationCollection Qualifications => Child(ref m_oQualifications, "Employee.EmployeeID");

		#endregion

		#region Methods

		/// <summary>
		/// Adds the employee; an SSN that another employee has is refused.
		/// </summary>
		public override Result Add()
		{
			// The duplicate check runs only for a nonblank SSN and compares trimmed values
			// exactly, so a stored "123" matches " 123 ". If the load itself fails, the add goes
			// ahead rather than being refused.
			EmployeeCollection oSame = new EmployeeCollection();
			string sSSN = SocialSecurityNumber.Trim();
			if (sSSN.Length > 0 && oSame.Load(emp => ((Employee)emp).SocialSecurityNumber.Trim() == sSSN).IsSuccess && oSame.Count > 0)
				return new Result(ResultCodes.DuplicateFederalTaxID, ResultSeverity.Error, "Another employee has the SSN " + sSSN);
			return base.Add();
		}

		/// <summary>
		/// Nulling the caches after a load means the next read of each child property hands Child a
		/// null field, not the collection built for the previously loaded employee.
		/// </summary>
		protected override void OnLoaded()
		{
			m_oAvailabilities = null;
			m_oRateHistories = null;
			m_oAttachments = null;
			m_oJobClassifications = null;
			m_oQualifications = null;
		}

		#endregion
	}

	/// <summary>
	/// Employees, ordered by name.
	/// </summary>
	public class EmployeeCollection : ComponentCollection<IEmployee, Employee>, IEmployeeCollection
	{
		public string EmployeeID { get; set; } = "";

		/// <summary>
		/// The sections that the loaded employees are in.
		/// </summary>
		public ISectionCollection Sections
		{
			// Builds a new collection on every read and runs one LoadByKey per distinct nonblank
			// section code among the loaded items. Employees in sections A, A and blank give a
			// single load, for A. Codes that differ only by surrounding spaces count as distinct.
			get
			{
				SectionCollection oSections = new SectionCollection();
				foreach (string sCode in m_oItems.Select(e => e.Section.Code).Where(c => c.Trim().Length > 0).Distinct())
				{
					Section oSection = new Section { Code = sCode };
					oSection.LoadByKey();
					oSections.Add(oSection);
				}
				return oSections;
			}
		}

		/// <summary>
		/// Matches the department code exactly and sorts by Name, which puts the last name first,
		/// so "Smith, Ann" comes before "Taylor, Bo". A blank last name leaves only the first and
		/// middle names, for example "Ann".
		/// </summary>
		public Result LoadByDepartment(string sDeptCode) => Load(emp => emp.Department.Code == sDeptCode, emp => emp.Name);

		/// <summary>
		/// Both codes must match, so a section code used in two departments returns only the given
		/// department's employees.
		/// </summary>
		public Result LoadBySection(string sDeptCode, string sSectCode) => Load(emp => emp.Department.Code == sDeptCode && emp.Section.Code == sSectCode, emp => emp.Name);
	}
}
