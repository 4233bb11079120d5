/*
 * Exercises the employee manager's create-employee dialog, its expire confirmation and its delete
 * rules through scripted host commands. Each Run call continues the same session, so a test opens
 * the manager, selects tree nodes or grid rows, fires a rule and asserts on the returned text.
 * Stored and StoredCount then read the saved records back to confirm what reached the store.
 */
using Xunit;

namespace Welririx.Resources.Tests
{
	public class CreateEmployeeTests : HostFixture
	{
		/// <summary>
		/// Loads the children of department D10 and then of its section S1 before selecting the
		/// target node, so nodes below them can be selected; returns the show output of the dialog
		/// that CreateEmployeeRule opens.
		/// </summary>
		private string OpenDialog(string sNodeId) => Run("open Welririx.Resources.EmployeeManagerApplet", "node Tree1 Dept.D10", "rule LoadChildrenRule", "node Tree1 Sect.D10.S1", "rule LoadChildrenRule", "node Tree1 " + sNodeId, "rule CreateEmployeeRule", "show");

		[Fact]
		public void TheDialogIsPrefilledByTheKindOfNode()
		{
			string sDepartment = OpenDialog("Dept.D20");
			Assert.Contains("ebDepartment = D20", sDepartment);
			// The trailing newline proves the section field is empty for a department node, not
			// merely that it begins with some value.
			Assert.Contains("ebSection = " + System.Environment.NewLine, sDepartment);
			// The dialog is closed first because the session still holds it; the next node is then
			// picked in the manager.
			string sSection = Run("rule CreateEmployeeCloseRule", "node Tree1 Sect.D10.S1", "rule CreateEmployeeRule", "show");
			Assert.Contains("ebDepartment = D10", sSection);
			Assert.Contains("ebSection = S1", sSection);
			string sEmployee = Run("rule CreateEmployeeCloseRule", "node Tree1 Emp.E101", "rule CreateEmployeeRule", "show");
			// An employee node seeds section, supervisor, inspector flag and both rates from that
			// employee, while the ID stays blank and marked required.
			foreach (string sField in new[] { "ebSection = S1", "ebSupervisor = E100", "cbInspector = Y", "ebRate = 26.50", "ebBenefitRate = 4.00", "ebEmployeeID =  [required]" })
				Assert.Contains(sField, sEmployee);
		}

		[Fact]
		public void SaveStoresTheEmployeeAndKeepsTheDialogOpenForTheNext()
		{
			OpenDialog("Sect.D10.S1");
			string sSave = Run("set ebEmployeeID E300", "set ebLastName Young", "set ebFirstName Yara", "rule CreateEmployeeSaveRule");
			Assert.Contains("command PageLevelMsg Employee saved: Employee ID: 'E300' Name: 'Young, Yara'", sSave);
			Assert.EndsWith("window: Create Employee", sSave);
			Assert.Equal("S1", Stored("Employee", "EmployeeID = 'E300'", "Section.Code"));
			// After a plain save the dialog is cleared for the next entry, shown by the blank
			// required ID.
			Assert.Contains("ebEmployeeID =  [required]", Run("show"));
		}

		[Fact]
		public void SaveAndCloseStoresAndRefreshesTheNodeItBelongsUnder()
		{
			OpenDialog("Sect.D10.S1");
			string sSave = Run("set ebEmployeeID E301", "set ebLastName Zane", "rule CreateEmployeeSaveAndCloseRule");
			// Save and close adds the new node under the section it was created from and returns
			// to the manager window.
			Assert.Contains("command AddTreeNode Sect.D10.S1 Emp.E301 \"Zane\"", sSave);
			Assert.EndsWith("window: Employee Manager", sSave);
			Assert.Equal("D10", Stored("Employee", "EmployeeID = 'E301'", "Department.Code"));
		}

		[Fact]
		public void CloseAfterASaveRefreshesTheNode()
		{
			OpenDialog("Dept.D20");
			// The tree node for the saved employee is expected in the output once the close rule
			// runs after the save.
			Assert.Contains("command AddTreeNode Dept.D20 Emp.E302 \"Quinn\"", Run("set ebEmployeeID E302", "set ebLastName Quinn", "rule CreateEmployeeSaveRule", "rule CreateEmployeeCloseRule"));
		}

		[Fact]
		public void AnIdAlreadyTakenIsRefused()
		{
			OpenDialog("Dept.D20");
			string sSave = Run("set ebEmployeeID E105", "set ebLastName Other", "rule CreateEmployeeSaveRule");
			Assert.Contains("command ValidationMsg ebEmployeeID: The employee ID E105 is already taken.", sSave);
			// The refused save leaves the record already holding that ID unchanged.
			Assert.Equal("Black", Stored("Employee", "EmployeeID = 'E105'", "Contact.Identity.LastName"));
		}

		[Fact]
		public void AnSsnAnotherEmployeeHasIsRefused()
		{
			OpenDialog("Dept.D20");
			string sSave = Run("set ebEmployeeID E303", "set ebLastName Vance", "set ebSocialSecurityNumber 5678", "rule CreateEmployeeSaveRule");
			Assert.Contains("command ValidationMsg ebSocialSecurityNumber: Another employee already has this social security number.", sSave);
			Assert.Equal(0, StoredCount("Employee", "EmployeeID = 'E303'"));
		}

		[Fact]
		public void AnEmptyRequiredFieldStoresNothing()
		{
			OpenDialog("Dept.D20");
			Assert.Contains("command ValidationMsg ebLastName: A value is required.", Run("set ebEmployeeID E304", "rule CreateEmployeeSaveAndCloseRule"));
			Assert.Equal(0, StoredCount("Employee", "EmployeeID = 'E304'"));
		}

		[Fact]
		public void TheSupervisorLookupListsSupervisorsNotYetExpiredAndFillsTheField()
		{
			OpenDialog("Dept.D20");
			// The supervisor field is cleared before the lookup opens.
			string sPopup = Run("set ebEmployeeID E305", "set ebLastName Ward", "set ebSupervisor \"\"", "rule SupervisorPopupSearch", "show");
			Assert.Contains("E100: E100 | Smith, John", sPopup);
			Assert.DoesNotContain("E103", sPopup);
			Assert.DoesNotContain("E101", sPopup);
			// Selecting a row and running SelectRecord closes the lookup and writes the chosen ID
			// back; with no row selected, SelectRecord returns NoDataFound instead.
			Assert.Contains("ebSupervisor = E100", Run("grid gResourceEmployees select E100", "rule SelectRecord", "show"));
			Run("rule CreateEmployeeSaveAndCloseRule");
			Assert.Equal("E100", Stored("Employee", "EmployeeID = 'E305'", "Supervisor.EmployeeID"));
		}
	}

	/// <summary>
	/// Covers the expire confirmation and the delete rules, each test starting from a freshly
	/// opened manager.
	/// </summary>
	public class ExpireAndDeleteTests : HostFixture
	{
		[Fact]
		public void ExpireStoresTheDateAndRefreshesTheEmployeesNode()
		{
			string sConfirm = Run("open Welririx.Resources.EmployeeManagerApplet", "node Tree1 Emp.E102", "rule ExpireEmployeeConfirmRule", "show");
			Assert.Contains("== Expire Employee (Resources/ExpireConfirm.aspx) modal", sConfirm);
			// Only the first six characters of the current date-time text are compared, enough to
			// show the field defaults to today under the host's culture.
			Assert.Contains("ebExpiredDate = " + System.DateTime.Now.ToString().Substring(0, 6), sConfirm);
			string sOk = Run("set ebExpiredDate 2026-11-30", "rule ExpireConfirmOKRule");
			// Confirming refreshes the section node the expired employee sits under.
			Assert.Contains("command AddTreeNode Dept.D10 Sect.D10.S2 \"Crew B\"", sOk);
			Assert.Contains("2026-11-30", Stored("Employee", "EmployeeID = 'E102'", "ExpireDate"));
			Assert.DoesNotContain("UserControlContainer1_ebDepartment", Run("show"));
		}

		[Fact]
		public void CancelingTheExpireChangesNothing()
		{
			Run("open Welririx.Resources.EmployeeManagerApplet", "node Tree1 Emp.E102", "rule ExpireEmployeeConfirmRule", "set ebExpiredDate 2026-11-30");
			Assert.EndsWith("window: Employee Manager", Run("rule ExpireConfirmCancelRule"));
			Assert.Equal("", Stored("Employee", "EmployeeID = 'E102'", "ExpireDate"));
		}

		[Fact]
		public void DeleteDepartmentDeletesTheEmptyDepartmentAndReloadsTheRoot()
		{
			string sDelete = Run("open Welririx.Resources.EmployeeManagerApplet", "node Tree1 Dept.D30", "rule DeleteDepartmentRule");
			// Deleting a department resets the root instead of removing one node, and the deleted
			// department is not added back.
			Assert.Contains("command ResetNode Root", sDelete);
			Assert.DoesNotContain("Dept.D30", sDelete);
			Assert.Equal(0, StoredCount("Department", "Code = 'D30'"));
		}

		[Fact]
		public void DeletingEmployeesFromTheGridOneAfterTheOtherDeletesEach()
		{
			// Two deletes in one session check that each grid deletion acts on the row marked just
			// before it.
			string sShow = Run("open Welririx.Resources.EmployeeManagerApplet", "grid EmployeeGrid1 delete E105", "rule DeleteEmployeeRule", "grid EmployeeGrid1 delete E106", "rule DeleteEmployeeRule", "show");
			Assert.DoesNotContain("E105: E105", sShow);
			Assert.DoesNotContain("E106: E106", sShow);
			Assert.Equal(0, StoredCount("Employee", "EmployeeID IN ('E105', 'E106')"));
		}
	}
}
