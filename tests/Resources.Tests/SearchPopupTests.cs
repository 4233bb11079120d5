/*
 * Opens each employee, inspector, job class and asset lookup applet and checks which rows its grid
 * lists for given search fields and open arguments. AssertRows takes the printed view with two
 * space-separated id lists, so each test states the expected filter as the ids it must list and
 * must not list. Selecting a row and running the select rule closes the popup, which the output
 * reports as window: none.
 */
using Xunit;

namespace Welririx.Resources.Tests
{
	public class SearchPopupTests : HostFixture
	{
		/// <summary>
		/// Either list may be empty; listed ids must print as four spaces, key, colon and key,
		/// while unlisted ids fail on four spaces, key and colon alone.
		/// </summary>
		private static void AssertRows(string sShow, string sListed, string sNotListed)
		{
			foreach (string sId in sListed.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
				Assert.Contains("    " + sId + ": " + sId, sShow);
			foreach (string sId in sNotListed.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
				Assert.DoesNotContain("    " + sId + ": ", sShow);
		}

		[Fact]
		public void EmployeePopupSearchesNotYetExpiredEmployeesByNameAndReturnsTheSelection()
		{
			string sOpen = Run("open Welririx.Resources.EmployeePopupApplet", "show");
			Assert.Contains("modal", sOpen);
			// The grid lists no E100 before any search has run.
			AssertRows(sOpen, "", "E100");
			// E103 stays out even with search text given.
			AssertRows(Run("set ebLastName g", "rule PerformSearch", "show"), "", "E103");
			// Text j lists E101 but neither E100 nor E102.
			AssertRows(Run("set ebLastName j", "rule PerformSearch", "show"), "E101", "E100 E102");
			Assert.EndsWith("window: none", Run("grid gResourceEmployees select E101", "rule SelectRecord"));
		}

		[Fact]
		public void InspectorPopupListsInspectorsOnly()
		{
			AssertRows(Run("open Welririx.Resources.InspectorPopupApplet", "rule PerformSearch", "show"), "E101 E106", "E100 E102 E105");
		}

		[Fact]
		public void NonExpireLookupListsEmployeesWithNoOrALaterExpireDate()
		{
			// Two flags and a popup path follow the applet name as open arguments.
			AssertRows(Run("open Welririx.Resources.EmployeeNonExpireLookupApplet true true Resources/EmployeePopup.ascx", "show"), "E100 E104 E106", "E103");
		}

		[Fact]
		public void PopupIdShowsAllOrHidesTheExpiredAndNotYetHired()
		{
			// With no argument the applet lists every employee, expired or not hired yet.
			AssertRows(Run("open Welririx.Resources.EmployeePopupIDApplet", "show"), "E100 E103 E104 E106", "");
			Run("close");
			Assert.StartsWith("== Employee Popup (", Run("open Welririx.Resources.EmployeePopupIDApplet false", "show"));
			// With false the title changes and the search hides E103 and E104.
			AssertRows(Run("rule PerformSearch", "show"), "E100 E105 E106", "E103 E104");
		}

		[Fact]
		public void LookupListsActiveEmployeesOnlyWhenCheckedAndDeletesFromItsGrid()
		{
			Assert.DoesNotContain("modal", Run("open Welririx.Resources.EmployeeLookupApplet", "show"));
			// Checked and unchecked split the employees into two sets.
			AssertRows(Run("set cbActive Y", "rule PerformSearch", "show"), "E100 E106", "E103 E104");
			AssertRows(Run("set cbActive N", "rule PerformSearch", "show"), "E103 E104", "");
			// Job class text OP keeps E100 and E102 while dropping E101 and E106.
			AssertRows(Run("set cbActive Y", "set ebJobClass OP", "rule PerformSearch", "show"), "E100 E102", "E101 E106");
			// The rule removes the employee staged for delete from the data file.
			Run("grid EmployeeGrid1 delete E106", "rule DeleteEmployeeRule");
			Assert.Equal(0, StoredCount("Employee", "EmployeeID = 'E106'"));
		}

		[Fact]
		public void EmailLookupListsNotYetExpiredEmployeesWithAnAddressAndReturnsTheGrid()
		{
			string sShow = Run("open Welririx.Resources.EmployeeEmailLookupApplet", "show");
			Assert.StartsWith("== Employee Lookup (", sShow);
			AssertRows(sShow, "E100 E101 E104 E106", "E102 E103 E105");
			// The rule for this grid is OnSelect rather than SelectRecord.
			Assert.EndsWith("window: none", Run("grid gdEmailSearch select E104", "rule OnSelect"));
		}

		[Fact]
		public void ByJobClassListsEmployeesWithAClassStartingWithItAlsoLater()
		{
			// The job class prefix is the open argument, shows in the title and still filters the
			// later search.
			string sShow = Run("open Welririx.Resources.EmployeeByJobClassPopupApplet OP", "show");
			Assert.StartsWith("== Employee Popup - OP (", sShow);
			AssertRows(sShow, "E100 E102", "E101 E103");
			AssertRows(Run("rule PerformSearch", "show"), "E100 E102", "E101 E103");
			// Trimming lets the whole output be compared: ok, then the closed window.
			Assert.Equal("ok" + System.Environment.NewLine + "window: none", Run("grid gridEmployeeByJobClass select E102", "rule SelectRecord").Trim());
		}

		[Fact]
		public void JobClassForEmployeeListsThatEmployeesClassifications()
		{
			string sShow = Run("open Welririx.Resources.JobClassForEmployeePopupApplet E103", "show");
			// Only E103's classifications are listed, each with its effective and expire dates.
			Assert.Contains("(gcCode | gcDescription | gcEffective | gcExpire)" + System.Environment.NewLine + "    ENG: ENG | Engineer | 2012-01-01 |", sShow);
			Assert.DoesNotContain("OPR", sShow);
		}

		[Fact]
		public void AssetPopupListsAssetsOfOneTypeAlsoOnALaterSearch()
		{
			// The asset type is the open argument; a description search keeps that filter, and the
			// lowercase text gen still finds the Generator row.
			AssertRows(Run("open Welririx.Resources.AssetPopupApplet 3", "rule PerformSearch", "show"), "3 4", "1 5");
			AssertRows(Run("set ebDescription gen", "rule PerformSearch", "show"), "3", "4");
		}
	}
}
