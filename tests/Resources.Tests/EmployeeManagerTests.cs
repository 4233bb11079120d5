/*
 * Checks how the employee manager builds its tree, fills its grid and detail panel, and applies
 * access rights. Expand and Click open the manager, select one node and run the load-children or
 * click rule. Later Run calls in the same test continue that session, so nodes selected afterwards
 * act on the state those rules left.
 */
using Xunit;

namespace Welririx.Resources.Tests
{
	public class EmployeeManagerTests : HostFixture
	{
		[Fact]
		public void OpenShowsDepartmentsThenEmployeesWithoutDepartmentAndTheGridOfAll()
		{
			string sOpen = Run("open Welririx.Resources.EmployeeManagerApplet");
			// Replacing CRLF with the platform newline keeps the expected block portable; the
			// order it fixes lists departments sorted by name rather than code, then employees
			// with no department, also by name.
			Assert.Contains("AddTreeNode Root Dept.D20 \"Engineering\"\r\n  command AddTreeNode Root Dept.D10 \"Field Operations\"\r\n  command AddTreeNode Root Dept.D30 \"Procurement\"\r\n  command AddTreeNode Root Emp.E106 \"Adams, Fay\"\r\n  command AddTreeNode Root Emp.E105 \"Black, Evan\"".Replace("\r\n", System.Environment.NewLine), sOpen);
			string sShow = Run("show");
			Assert.StartsWith("== Employee Manager", sShow);
			// Each node carries its context-menu entries as title=rule pairs, and the create entry
			// names the employee it copies from.
			Assert.Contains("Emp.E105 \"Black, Evan\" {Open Employee=OpenEmployeeViewerRule, Create Employee Based on Black, Evan=CreateEmployeeRule, Expire Employee=ExpireEmployeeConfirmRule}", sShow);
			// On open the grid lists every employee from E100 to E106, seven rows.
			for (int i = 100; i <= 106; i++)
				Assert.Contains("    E" + i + ": E" + i, sShow);
		}
	}
}

namespace Welririx.Resources.Tests
{
	public class EmployeeTreeTests : HostFixture
	{
		private string Expand(string sNodeId) => Run("open Welririx.Resources.EmployeeManagerApplet", "node Tree1 " + sNodeId, "rule LoadChildrenRule");

		private string Click(string sNodeId) => Run("open Welririx.Resources.EmployeeManagerApplet", "node Tree1 " + sNodeId, "rule OnClickNodeRule", "show");

		[Fact]
		public void ExpandingADepartmentListsItsSectionsAndItsEmployeesWithoutSection()
		{
			Run("open Welririx.Resources.EmployeeManagerApplet", "node Tree1 Dept.D20", "rule LoadChildrenRule");
			string sShow = Run("show");
			Assert.Contains("      Sect.D20.S3 \"Design\"", sShow);
			Assert.Contains("      Emp.E104 \"White, Dana\"", sShow);
			// An employee who sits in a section of D20 is not listed directly under the
			// department.
			Assert.DoesNotContain("Emp.E103 \"Green, Carla\"", sShow);
		}

		[Fact]
		public void AnEmptyDepartmentHasNoMoreNodesAndTheDeleteMenu()
		{
			string sExpand = Expand("Dept.D30");
			// An empty department is marked as having no children and gets the delete command
			// added to its menu.
			Assert.Contains("command NoMoreTreeNodes Dept.D30", sExpand);
			Assert.Contains("command AddTreeContextMenuCommands Dept.D30 Delete Department", sExpand);
		}

		[Fact]
		public void ExpandingASectionListsItsEmployeesOnly()
		{
			string sExpand = Expand("Sect.D10.S1");
			Assert.Contains("AddTreeNode Sect.D10.S1 Emp.E101 \"Jones, Mary\"", sExpand);
			Assert.Contains("AddTreeNode Sect.D10.S1 Emp.E100 \"Smith, John\"", sExpand);
			// E102 belongs to another section of D10, so it is left out.
			Assert.DoesNotContain("E102", sExpand);
		}

		[Fact]
		public void ExpandingAnEmployeeListsItsRecordsAndManageResources()
		{
			string sExpand = Expand("Emp.E100");
			foreach (string sNode in new[] { "EmpQuals.E100 \"Qualifications\"", "EmpJobClasses.E100 \"Job Classifications\"", "EmpAvail.E100 \"Availability\"", "EmpImages.E100 \"Attachments\"", "ResMan.E100 \"Manage Resources\"" })
				Assert.Contains("AddTreeNode Emp.E100 " + sNode, sExpand);
			// The Manage Resources node loads its own four child nodes when expanded.
			string sResources = Run("node Tree1 ResMan.E100", "rule LoadChildrenRule");
			foreach (string sNode in new[] { "ResEmp.E100 \"Employees\"", "ResPlant.E100 \"Plant Equipment\"", "ResFleet.E100 \"Fleet Equipment\"", "ResVeh.E100 \"Vehicle\"" })
				Assert.Contains("AddTreeNode ResMan.E100 " + sNode, sResources);
		}

		[Fact]
		public void ClickingADepartmentOrSectionShowsJustItsEmployees()
		{
			string sDepartment = Click("Dept.D20");
			Assert.Contains("E103: E103 | Green, Carla | D20 | S3", sDepartment);
			Assert.Contains("E104: E104", sDepartment);
			Assert.DoesNotContain("E100: E100", sDepartment);
			string sSection = Run("node Tree1 Sect.D10.S1", "rule OnClickNodeRule", "show");
			Assert.Contains("E100: E100", sSection);
			// Clicking a section narrows the grid to that section's employees only.
			Assert.DoesNotContain("E102: E102", sSection);
		}

		[Fact]
		public void ClickingAnEmployeeShowsItsInfoThumbnailAndLast4Ssn()
		{
			string sShow = Click("Emp.E100");
			Assert.Contains("UserControlContainer1_ebEMailAddress = jsmith@example.com", sShow);
			// The SSN field shows four digits with a maximum length of four, and the last-4 label
			// carries no disabled or hidden marker.
			Assert.Contains("UserControlContainer1_ebSocialSecurityNumber = 1234 [max 4]", sShow);
			Assert.Contains("UserControlContainer1_ebShowLast4 = Last 4 digits of the SSN" + System.Environment.NewLine, sShow);
			// The regular expression accepts any host before the thumbnail path.
			Assert.Matches("UserControlContainer1_DefaultImage = http://[^/]+/thumbs/badge_th.jpg", sShow);
		}

		[Fact]
		public void WithSsnDataTypeNoneTheSsnFieldIsDisabled()
		{
			// Setting the shared application setting before the click makes the SSN field render
			// disabled and the last-4 option hidden.
			Welririx.Core.ServerApplication.SysConfig.AppSettings["SSNDataType"] = "None";
			string sShow = Click("Emp.E101");
			Assert.Contains("UserControlContainer1_ebSocialSecurityNumber = 2345 [disabled]", sShow);
			Assert.Contains("UserControlContainer1_ebShowLast4 = Last 4 digits of the SSN [hidden]", sShow);
		}

		[Fact]
		public void ClickingAnEmployeesRecordNodesShowsThoseRows()
		{
			Assert.Contains("CDL: CDL | Commercial Driver License", Click("EmpQuals.E100"));
			Assert.Contains("OPR: OPR | Equipment Operator", Run("node Tree1 EmpJobClasses.E100", "rule OnClickNodeRule", "show"));
			Assert.Contains("1: 1 | Monday | 07:00 | 15:30 | 1 | 2026-01-01", Run("node Tree1 EmpAvail.E100", "rule OnClickNodeRule", "show"));
			string sAttachments = Run("node Tree1 EmpImages.E100", "rule OnClickNodeRule", "show");
			Assert.Contains("1: 1 | Badge photo | Y", sAttachments);
			Assert.Contains("2: 2 | First aid certificate | N", sAttachments);
			// Splitting the show output at the first root line and trimming the carriage return
			// keeps only the header; ending with the page path and Tree1 shows no grid is rendered
			// above the tree for the Manage Resources node.
			Assert.EndsWith("(Resources/EmployeeManager.aspx)" + System.Environment.NewLine + "Tree1:", Run("node Tree1 ResMan.E100", "rule OnClickNodeRule", "show").Split(new[] { "\n  Root" }, System.StringSplitOptions.None)[0].TrimEnd('\r'));
		}

		[Fact]
		public void TheViewerOpensForTheEmployeeAndClosingRefreshesTheRoot()
		{
			string sOpen = Run("open Welririx.Resources.EmployeeManagerApplet", "node Tree1 Emp.E101", "rule OpenEmployeeViewerRule");
			Assert.EndsWith("window: EmployeeViewer.aspx", sOpen);
			Assert.Contains("ebLastName = Jones", Run("show"));
			string sClose = Run("close");
			// Closing the viewer resets the root node and returns to the manager window.
			Assert.Contains("command ResetNode Root", sClose);
			Assert.EndsWith("window: Employee Manager", sClose);
		}

		[Fact]
		public void RefreshReloadsTheSelectedNodesChildren()
		{
			Expand("Dept.D10");
			// The refresh rule acts on the node last selected, here D10, and re-adds its section
			// nodes.
			Assert.Contains("AddTreeNode Dept.D10 Sect.D10.S1 \"Crew A\"", Run("rule RefreshNodeRule"));
		}
	}

	public class EmployeeTreeAccessTests : HostFixture
	{
		/// <summary>
		/// The fixture is built with a different argument than in the other classes, and under it
		/// the test below expects reduced menus.
		/// </summary>
		public EmployeeTreeAccessTests() : base("1499") { }

		[Fact]
		public void WithoutAccessCodesNodesCarryOnlyTheOpenMenu()
		{
			string sShow = Run("open Welririx.Resources.EmployeeManagerApplet", "node Tree1 Dept.D30", "rule LoadChildrenRule", "node Tree1 Emp.E105", "rule LoadChildrenRule", "show");
			Assert.Contains("Dept.D30 \"Procurement\" (no more)", sShow);
			Assert.Contains("Emp.E105 \"Black, Evan\" {Open Employee=OpenEmployeeViewerRule}", sShow);
			// Expanding the employee adds no Manage Resources node under this fixture.
			Assert.DoesNotContain("ResMan.E105", sShow);
		}
	}
}
