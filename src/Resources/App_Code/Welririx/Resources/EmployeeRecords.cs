/*
 * Defines employee records on the Component base: availability rules, dated rates, attachment
 * links, job classification links and qualification links, each naming its table, key columns and
 * other columns. The link classes hold the linked component and an Employee as get-only nested
 * objects, and once a link row is loaded they load the linked component by its key. Each
 * collection pairs an item type with a concrete class, and two of them also serve key lookups
 * through ILinkComponentCollection.
 */
using System;
using Welririx.Core;
using Welririx.Core.Attachments;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region Interfaces

	/// <summary>
	/// When an employee is available.
	/// </summary>
	public interface IAvailability : IComponent
	{
		int ResourceAvailabilityKey { get; set; }
		IEmployee Employee { get; }
	}

	/// <summary>
	/// A rate an employee earns from a date.
	/// </summary>
	public interface IEmployeeRateHistory : IComponent
	{
		int EmployeeRateHistoryKey { get; set; }
		IEmployee Employee { get; }
		DateTime EffectiveDate { get; set; }
		decimal Rate { get; set; }
		decimal BenefitRate { get; set; }
		string Comments { get; set; }
	}

	/// <summary>
	/// An attachment of an employee; one of them is the default.
	/// </summary>
	public interface IEmployeeAttachment : IComponent
	{
		IAttachment Attachment { get; }
		/// <summary>
		/// Holds a flag string rather than a bool; EmployeeAttachment starts it as "N".
		/// </summary>
		string IsDefault { get; set; }
	}

	/// <summary>
	/// A job classification an employee has.
	/// </summary>
	public interface IJobClassification : IComponent
	{
		/// <summary>
		/// Exposed as the concrete JobClass rather than an interface, so callers reach Code,
		/// Description and the dates directly.
		/// </summary>
		JobClass JobClassification { get; }
	}

	public interface IJobClassificationCollection : IComponentCollection<IJobClassification> { }

	public interface IQualificationCollection : IComponentCollection<EmployeeQualification> { }

	#endregion

	#region Availability

	/// <summary>
	/// A rule of when an employee is available.
	/// </summary>
	public class Availability : Component, IAvailability
	{
		protected override string Table => "Availability";
		protected override string[] Keys => new[] { "ResourceAvailabilityKey" };
		/// <summary>
		/// Dotted entries such as Employee.EmployeeID follow the nested Employee property down to
		/// one of its members, rather than naming a field of this class.
		/// </summary>
		protected override string[] Columns => new[] { "Employee.EmployeeID", "DayOfWeek", "StartingTime", "EndingTime", "AlternateWorkWeek", "EffectiveDate", "ExpireDate" };

		public int ResourceAvailabilityKey { get; set; }
		/// <summary>
		/// Get-only and created eagerly, so Employee is never null and callers set its members
		/// instead of replacing it.
		/// </summary>
		public IEmployee Employee { get; } = new Employee();
		public string DayOfWeek { get; set; } = "";
		public string StartingTime { get; set; } = "";
		public string EndingTime { get; set; } = "";
		public string AlternateWorkWeek { get; set; } = "";
		public DateTime EffectiveDate { get; set; }
		public DateTime ExpireDate { get; set; }
	}

	public class AvailabilityCollection : ComponentCollection<IAvailability, Availability> { }

	#endregion

	#region Rate history

	/// <summary>
	/// A rate an employee earns from a date.
	/// </summary>
	public class EmployeeRateHistory : Component, IEmployeeRateHistory
	{
		protected override string Table => "EmployeeRateHistory";
		protected override string[] Keys => new[] { "EmployeeRateHistoryKey" };
		/// <summary>
		/// Rate and BenefitRate are separate decimal columns, and rows are keyed by
		/// EmployeeRateHistoryKey rather than by employee and date.
		/// </summary>
		protected override string[] Columns => new[] { "Employee.EmployeeID", "EffectiveDate", "Rate", "BenefitRate", "Comments" };

		public int EmployeeRateHistoryKey { get; set; }
		public IEmployee Employee { get; } = new Employee();
		public DateTime EffectiveDate { get; set; }
		public decimal Rate { get; set; }
		public decimal BenefitRate { get; set; }
		public string Comments { get; set; } = "";

		/// <summary>
		/// 1 while the effective date is still to come, else 0.
		/// </summary>
		public int IsUpdateable => EffectiveDate >= ServerApplication.GetDateToday() ? 1 : 0;
	}

	public class EmployeeRateHistoryCollection : ComponentCollection<IEmployeeRateHistory, EmployeeRateHistory> { }

	#endregion

	#region Attachments

	/// <summary>
	/// Links an attachment to an employee.
	/// </summary>
	public class EmployeeAttachment : Component, IEmployeeAttachment
	{
		protected override string Table => "EmployeeAttachment";
		/// <summary>
		/// The key is composite, one attachment with one employee, so an attachment can link to
		/// several employees and an employee to several attachments.
		/// </summary>
		protected override string[] Keys => new[] { "Attachment.AttachmentKey", "Employee.EmployeeID" };
		protected override string[] Columns => new[] { "IsDefault" };

		public IAttachment Attachment { get; } = new Attachment();
		public IEmployee Employee { get; } = new Employee();
		/// <summary>
		/// New links start as "N", not the default.
		/// </summary>
		public string IsDefault { get; set; } = "N";

		/// <summary>
		/// Loading a link row also loads the linked attachment through its key, so Attachment
		/// carries its own fields and not only the key.
		/// </summary>
		protected override void OnLoaded() => Attachment.LoadByKey();
	}

	public class EmployeeAttachmentCollection : ComponentCollection<IEmployeeAttachment, EmployeeAttachment> { }

	#endregion

	#region Job classifications and qualifications

	/// <summary>
	/// A job classification.
	/// </summary>
	public class JobClass : Component
	{
		protected override string Table => "JobClass";
		protected override string[] Keys => new[] { "Code" };
		protected override string[] Columns => new[] { "Description", "EffectiveDate", "ExpireDate" };

		public string Code { get; set; } = "";
		public string Description { get; set; } = "";
		public DateTime EffectiveDate { get; set; }
		public DateTime ExpireDate { get; set; }
	}

	/// <summary>
	/// Links a job classification to an employee.
	/// </summary>
	public class EmployeeJobClassification : Component, IJobClassification
	{
		protected override string Table => "EmployeeJobClassification";
		/// <summary>
		/// Composite key of classification code and employee; Comments is the only non-key column.
		/// </summary>
		protected override string[] Keys => new[] { "JobClassification.Code", "Employee.EmployeeID" };
		protected override string[] Columns => new[] { "Comments" };

		public JobClass JobClassification { get; } = new JobClass();
		public IEmployee Employee { get; } = new Employee();
		public string Comments { get; set; } = "";

		/// <summary>
		/// Fills the nested JobClass from its Code after the link row loads, so its Description and
		/// dates are available through the link.
		/// </summary>
		protected override void OnLoaded() => JobClassification.LoadByKey();
	}

	public class JobClassificationCollection : ComponentCollection<IJobClassification, EmployeeJobClassification>, IJobClassificationCollection, ILinkComponentCollection
	{
		/// <summary>
		/// Meets ILinkComponentCollection by handing the key straight to FindByKey; the Result and
		/// the ref item are whatever FindByKey gives.
		/// </summary>
		public Result FindByLinkKey(object oKey, ref IComponent oItem) => FindByKey(oKey, ref oItem);
	}

	/// <summary>
	/// A qualification type.
	/// </summary>
	public class QualificationType : Component
	{
		protected override string Table => "QualificationType";
		protected override string[] Keys => new[] { "Code" };
		protected override string[] Columns => new[] { "Description" };

		public string Code { get; set; } = "";
		public string Description { get; set; } = "";
	}

	/// <summary>
	/// Links a qualification type to an employee.
	/// </summary>
	public class EmployeeQualification : Component
	{
		protected override string Table => "EmployeeQualification";
		protected override string[] Keys => new[] { "QualificationType.Code", "Employee.EmployeeID" };
		protected override string[] Columns => new[] { "Comments" };

		public QualificationType QualificationType { get; } = new QualificationType();
		public IEmployee Employee { get; } = new Employee();
		public string Comments { get; set; } = "";

		/// <summary>
		/// As with the job classification link, the QualificationType is loaded by its code once
		/// the link row is loaded.
		/// </summary>
		protected override void OnLoaded() => QualificationType.LoadByKey();
	}

	public class QualificationCollection : ComponentCollection<EmployeeQualification, EmployeeQualification>, IQualificationCollection, ILinkComponentCollection
	{
		/// <summary>
		/// Same delegation as JobClassificationCollection, so qualification links can be looked up
		/// through ILinkComponentCollection.
		/// </summary>
		public Result FindByLinkKey(object oKey, ref IComponent oItem) => FindByKey(oKey, ref oItem);
	}

	#endregion
}
