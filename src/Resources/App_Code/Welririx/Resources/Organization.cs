/*
 * Declares departments and sections as code-keyed components with a Description column, each
 * behind an interface of the same shape, plus collections over those interfaces. Only the section
 * collection has a way to add items, and only from within the assembly.
 */
using Welririx.Core.Business;

namespace Welririx.Resources
{
	/// <summary>
	/// A department.
	/// </summary>
	public interface IDepartment : IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
	}

	public interface IDepartmentCollection : IComponentCollection<IDepartment> { }

	/// <summary>
	/// A section of a department.
	/// </summary>
	public interface ISection : IComponent
	{
		string Code { get; set; }
		string Description { get; set; }
	}

	public interface ISectionCollection : IComponentCollection<ISection> { }

	/// <summary>
	/// A department.
	/// </summary>
	public class Department : Component, IDepartment
	{
		protected override string Table => "Department";
		protected override string[] Keys => new[] { "Code" };
		/// <summary>
		/// Code is the only key, so each department code maps to one row; Description is the only
		/// other column.
		/// </summary>
		protected override string[] Columns => new[] { "Description" };

		public string Code { get; set; } = "";
		public string Description { get; set; } = "";
	}

	public class DepartmentCollection : ComponentCollection<IDepartment, Department>, IDepartmentCollection { }

	/// <summary>
	/// A section.
	/// </summary>
	public class Section : Component, ISection
	{
		protected override string Table => "Section";
		protected override string[] Keys => new[] { "Code" };
		protected override string[] Columns => new[] { "Description" };

		public string Code { get; set; } = "";
		public string Description { get; set; } = "";
	}

	public class SectionCollection : ComponentCollection<ISection, Section>, ISectionCollection
	{
		/// <summary>
		/// Internal, so only this assembly can call it; the section is appended to m_oItems as
		/// given, so adding the same code twice leaves two entries.
		/// </summary>
		internal void Add(ISection oSection) => m_oItems.Add(oSection);
	}
}
