using Xunit;

namespace Welririx.Resources.Tests
{
	public class EmployeeManagerTests : HostFixture
	{
		[Fact]
		public void OpenShowsDepartmentsThenEmployeesWithoutDepartmentAndTheGridOfAll()
		{
			string sOpen = Run("open Welririx.Resources.EmployeeManagerApplet");
			Assert.Contains("AddTreeNode Root Dept.D20 \"Engineering\"\r\n  command AddTreeNode Root Dept.D10 \"Field Operations\"\r\n  command AddTreeNode Root Dept.D30 \"Procurement\"\r\n  command AddTreeNode Root Emp.E106 \"Adams, Fay\"\r\n  command AddTreeNode Root Emp.E105 \"Black, Evan\"".Replace("\r\n", System.Environment.NewLine), sOpen);
			string sShow = Run("show");
			Assert.StartsWith("== Employee Manager", sShow);
			Assert.Contains("Emp.E105 \"Black, Evan\" {Open Employee=OpenEmployeeViewerRule, Create Employee Based on Black, Evan=CreateEmployeeRule, Expire Employee=ExpireEmployeeConfirmRule}", sShow);
			for (int i = 100; i <= 106; i++)
				Assert.Contains("    E" + i + ": E" + i, sShow);
		}
	}
}
