/*
 * Drives the employee manager applet through the host's text commands to check that job
 * classification, qualification, availability and default attachment changes reach both the shown
 * grids and the data file. Each test first picks a tree node through Click, which opens a fresh
 * applet, selects the node and fires its click rule, so later grid and rule commands act on that
 * node's pane. A grid command only stages a row edit and the named rule applies it. Stored and
 * StoredCount then read the file back, so a change that is only shown fails.
 */
using Xunit;

namespace Welririx.Resources.Tests
{
	public class EmployeeRecordTests : HostFixture
	{
		/// <summary>
		/// Shared by the three job classification tests, whose add, update and delete commands
		/// stage rows here for FromGridRule.
		/// </summary>
		private const string cs_JobGrid = "EmployeeJobClassifications_Grid1";

		/// <summary>
		/// Returns only the click rule's output; node ids pair a pane prefix with an employee id,
		/// as in EmpJobClasses.E100.
		/// </summary>
		private string Click(string sNodeId) => Run("open Welririx.Resources.EmployeeManagerApplet", "node Tree1 " + sNodeId, "rule OnClickNodeRule");

		[Fact]
		public void AddingAJobClassificationStoresTheLinkAndRefreshesTheGrid()
		{
			Click("EmpJobClasses.E100");
			// The "ok" prefix is checked on the rule's output, since the grid command alone writes
			// nothing.
			Assert.StartsWith("ok", Run("grid " + cs_JobGrid + " add gc_b_Code=LAB gc_b_Comments=Seasonal", "rule FromGridRule"));
			// Grid rows print as key: code | description | comments, with the description empty in
			// this row.
			Assert.Contains("LAB: LAB |  | Seasonal", Run("show"));
			Assert.Equal("Seasonal", Stored("EmployeeJobClassification", "[Employee.EmployeeID] = 'E100' AND [JobClassification.Code] = 'LAB'", "Comments"));
		}

		[Fact]
		public void UpdatingAJobClassificationChangesTheRowFoundByItsCode()
		{
			Click("EmpJobClasses.E100");
			// The row is addressed by its code OPR rather than a numeric key; the assertion
			// expects only the text before the space to be stored.
			Run("grid " + cs_JobGrid + " update OPR gc_b_Comments=Night shift", "rule FromGridRule");
			Assert.Equal("Night", Stored("EmployeeJobClassification", "[Employee.EmployeeID] = 'E100' AND [JobClassification.Code] = 'OPR'", "Comments"));
		}

		[Fact]
		public void DeletingAJobClassificationRemovesIt()
		{
			Click("EmpJobClasses.E100");
			Run("grid " + cs_JobGrid + " delete OPR", "rule FromGridRule");
			Assert.DoesNotContain("OPR: OPR", Run("show"));
			Assert.Equal(0, StoredCount("EmployeeJobClassification", "[Employee.EmployeeID] = 'E100'"));
			// E102 keeps its one link, so deleting by code removes the clicked employee's link
			// only.
			Assert.Equal(1, StoredCount("EmployeeJobClassification", "[Employee.EmployeeID] = 'E102'"));
		}

		[Fact]
		public void AddingAJobClassificationTheEmployeeHasGivesRecordAlreadyExists()
		{
			Click("EmpJobClasses.E100");
			string sAdd = Run("grid " + cs_JobGrid + " add gc_b_Code=OPR", "rule FromGridRule");
			// The duplicate add must fail with error 6011, keep the single stored link and leave
			// one OPR row in the grid.
			Assert.Contains("error 6011: Record already exists and a constraint would be violated.", sAdd);
			Assert.Equal(1, StoredCount("EmployeeJobClassification", "[Employee.EmployeeID] = 'E100'"));
			// Splitting the shown text on the row text and subtracting one counts how often the
			// row appears.
			Assert.Equal(1, Run("show").Split(new[] { "OPR: OPR" }, System.StringSplitOptions.None).Length - 1);
		}

		[Fact]
		public void QualificationsAreAddedAndDeletedTheSameWay()
		{
			Click("EmpQuals.E100");
			Run("grid EmployeeQualification_Grid1 add gc_b_Code=FA", "rule FromGridRule");
			Assert.Equal(1, StoredCount("EmployeeQualification", "[Employee.EmployeeID] = 'E100' AND [QualificationType.Code] = 'FA'"));
			// A second add of the same code hits the same constraint error as job classifications
			// do.
			Assert.Contains("error 6011", Run("grid EmployeeQualification_Grid1 add gc_b_Code=FA", "rule FromGridRule"));
			Run("grid EmployeeQualification_Grid1 delete CDL", "rule FromGridRule");
			// Counted over all employees, so after the delete no employee keeps CDL.
			Assert.Equal(0, StoredCount("EmployeeQualification", "[QualificationType.Code] = 'CDL'"));
		}

		[Fact]
		public void AnAvailabilityIsAddedForTheEmployeeAndTheGridShowsIt()
		{
			Click("EmpAvail.E100");
			// The last output line names the current window; the open rule switches it to the add
			// dialog.
			Assert.EndsWith("window: Add Employee Availability", Run("grid EmployeeAvailability_Grid1 select 1", "rule OpenAvailabilityRule"));
			// On success the window returns to the manager and the row gets key 2, the next after
			// the one existing availability.
			string sSave = Run("set ddb_DayOfWeek Tuesday", "set ebStartingTime 08:00", "set ebEndingTime 12:00", "set ddb_ALTWKDT 2", "set ebEffectiveDate 2026-12-01", "rule SaveAvailabilityRule");
			Assert.EndsWith("window: Employee Manager", sSave);
			Assert.Contains("2: 2 | Tuesday | 08:00 | 12:00 | 2 | 2026-12-01", Run("show"));
			Assert.Equal("E100", Stored("Availability", "ResourceAvailabilityKey = '2'", "Employee.EmployeeID"));
		}

		[Fact]
		public void WithoutDayOfWeekOrAlternateWeekNothingIsStoredAndTheDialogStays()
		{
			Click("EmpAvail.E100");
			Run("grid EmployeeAvailability_Grid1 select 1", "rule OpenAvailabilityRule");
			// A missing day of week or a missing alternate week keeps the dialog open; the empty
			// quoted value clears the field.
			Assert.EndsWith("window: Add Employee Availability", Run("set ddb_ALTWKDT 2", "rule SaveAvailabilityRule"));
			Assert.EndsWith("window: Add Employee Availability", Run("set ddb_ALTWKDT \"\"", "set ddb_DayOfWeek Friday", "rule SaveAvailabilityRule"));
			// One row over all of Availability shows that neither failed save stored anything.
			Assert.Equal(1, StoredCount("Availability", ""));
			Assert.EndsWith("window: Employee Manager", Run("rule CancelAvailabilityRule"));
		}

		[Fact]
		public void EditingTheFirstAvailabilityLoadsAndUpdatesIt()
		{
			Click("EmpAvail.E100");
			// The rule's argument is the key of the row to load, whose stored values fill the edit
			// dialog.
			string sEdit = Run("grid EmployeeAvailability_Grid1 select 1", "rule EditAvailabilityRule 1", "show");
			Assert.Contains("== Edit Employee Availability", sEdit);
			Assert.Contains("ddb_DayOfWeek = Monday", sEdit);
			Run("set ebEndingTime 16:00", "rule SaveAvailabilityRule");
			Assert.Equal("16:00", Stored("Availability", "ResourceAvailabilityKey = '1'", "EndingTime"));
			// The count stays at one, so saving from the edit dialog updates the row instead of
			// adding another.
			Assert.Equal(1, StoredCount("Availability", ""));
		}

		[Fact]
		public void DeletingAnAvailabilityRemovesIt()
		{
			Click("EmpAvail.E100");
			Run("grid EmployeeAvailability_Grid1 delete 1", "rule DeleteAvailabilityRule");
			// An empty filter counts every row of the table.
			Assert.Equal(0, StoredCount("Availability", ""));
		}

		[Fact]
		public void SettingTheDefaultAttachmentMakesItTheOnlyDefaultAndShowsItsThumbnail()
		{
			Click("EmpImages.E100");
			// The argument is the attachment key; afterwards it alone is flagged Y and the former
			// default is N.
			Run("rule SetDefaultAttachment 2");
			Assert.Equal("Y", Stored("EmployeeAttachment", "[Attachment.AttachmentKey] = '2'", "IsDefault"));
			Assert.Equal("N", Stored("EmployeeAttachment", "[Attachment.AttachmentKey] = '1'", "IsDefault"));
			// The thumbnail shows only after reopening the employee node, whose click rule reloads
			// it.
			Assert.Contains("/thumbs/cert_th.jpg", Run("node Tree1 Emp.E100", "rule OnClickNodeRule", "show"));
		}
	}
}
