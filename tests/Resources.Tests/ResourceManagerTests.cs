/*
 * Checks the employee manager applet's resource nodes, which list a manager's employees, vehicles,
 * plant and fleet equipment and add new ones through search popups. Click opens the applet,
 * selects a node whose id pairs the resource kind with the manager's employee id and returns the
 * shown page. Adding follows one order: the add rule opens a popup, PerformSearch fills its grid,
 * a grid select and SelectRecord pick a row, and the link is stored under the clicked manager. An
 * asset or employee already managed is refused with a message box instead.
 */
using Xunit;

namespace Welririx.Resources.Tests
{
	public class ResourceManagerTests : HostFixture
	{
		/// <summary>
		/// Unlike the record tests' Click, this one also returns the shown page.
		/// </summary>
		private string Click(string sNodeId) => Run("open Welririx.Resources.EmployeeManagerApplet", "node Tree1 " + sNodeId, "rule OnClickNodeRule", "show");

		[Fact]
		public void TheEmployeesNodeListsTheManagedEmployeesAddsAnAvailableOneAndRefusesAManagedOne()
		{
			Assert.Contains("UserControlContainer1_gResourceEmployees (gcEmployeeID | gcName)" + System.Environment.NewLine + "    E101: E101 | Jones, Mary", Click("ResEmp.E100"));
			Assert.EndsWith("window: EmployeePopup.ascx", Run("rule AddEmployee"));
			// Searches on last name text b, then selects E102 from the popup grid.
			Run("set ebLastName b", "rule PerformSearch", "grid gResourceEmployees select E102", "rule SelectRecord");
			Assert.Contains("E102: E102 | Brown, Alan", Run("show"));
			Assert.Equal("E100", Stored("EmployeeManager", "[Employee.EmployeeID] = 'E102'", "Manager.EmployeeID"));
			string sAgain = Run("rule AddEmployee", "rule PerformSearch", "grid gResourceEmployees select E101", "rule SelectRecord");
			// A refused add still prints ok; the refusal arrives as a message box command and the
			// stored link count stays one.
			Assert.StartsWith("ok", sAgain);
			Assert.Contains("command MessageBox: This employee is already managed.", sAgain);
			Assert.Equal(1, StoredCount("EmployeeManager", "[Employee.EmployeeID] = 'E101'"));
		}

		[Fact]
		public void VehiclesAreAddedFromTheVehiclePopupAndAManagedOneIsRefused()
		{
			Assert.Contains("    1: 1 | TRK-01 | Dump truck", Click("ResVeh.E100"));
			// Clicking E102's vehicle node and picking asset 1, which E100's node lists, is
			// refused.
			Assert.Contains("command MessageBox: This vehicle is already managed.", Run("node Tree1 ResVeh.E102", "rule OnClickNodeRule", "rule AddVehicle", "rule PerformSearch", "grid gAssetPopup select 1", "rule SelectRecord"));
			string sAssets = Run("rule AddVehicle", "rule PerformSearch", "show");
			Assert.Contains("2: 2 | VAN-02 | Service van | 37", sAssets);
			// The vehicle search leaves out the generator, so it lists vehicle assets only.
			Assert.DoesNotContain("GEN-01", sAssets);
			Run("grid gAssetPopup select 2", "rule SelectRecord");
			Assert.Contains("    2: 2 | VAN-02 | Service van", Run("show"));
			// The link records E102, the manager whose node was clicked last.
			Assert.Equal("E102", Stored("VehicleManager", "[Asset.AssetKey] = '2'", "Manager.EmployeeID"));
		}

		[Fact]
		public void PlantEquipmentIsAddedOnceOnly()
		{
			Click("ResPlant.E100");
			string sAssets = Run("rule AddEquipment", "rule PerformSearch", "show");
			Assert.Contains("3: 3 | GEN-01 | Generator | 3", sAssets);
			Assert.DoesNotContain("TRK-01", sAssets);
			Run("grid gAssetPopup select 3", "rule SelectRecord");
			Assert.Contains("    3: 3 | GEN-01 | Generator", Run("show"));
			// A second add of the same asset is refused.
			Assert.Contains("command MessageBox: This plant equipment is already managed.", Run("rule AddEquipment", "rule PerformSearch", "grid gAssetPopup select 3", "rule SelectRecord"));
		}

		[Fact]
		public void FleetEquipmentIsAddedOnceOnly()
		{
			Click("ResFleet.E101");
			string sAssets = Run("rule AddEquipment", "rule PerformSearch", "show");
			Assert.Contains("5: 5 | LDR-01 | Wheel loader | 110", sAssets);
			Assert.DoesNotContain("GEN-01", sAssets);
			Run("grid gAssetPopup select 5", "rule SelectRecord");
			Assert.Equal("E101", Stored("FleetEquipmentManager", "[Asset.AssetKey] = '5'", "Manager.EmployeeID"));
			// Asset 5, now managed by E101, is also refused under E100's node.
			Assert.Contains("command MessageBox: This fleet equipment is already managed.", Run("node Tree1 ResFleet.E100", "rule OnClickNodeRule", "rule AddEquipment", "rule PerformSearch", "grid gAssetPopup select 5", "rule SelectRecord"));
		}
	}
}
