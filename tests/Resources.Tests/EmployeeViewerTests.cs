/*
 * Opens the employee viewer applet for one employee and checks its tabs, tab swapping, next and
 * previous navigation, and the rules that write updates, rate history, grid links, availability
 * and default attachments to the data file. Open passes the employee id as an argument and returns
 * the printed view, where controls read name = value and grid rows read key: cell | cell. Run
 * calls share the one Host, so each rule acts on whatever earlier commands left open or staged.
 * Values are read back from the data file to confirm each write.
 */
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.Resources.Tests
{
	public class EmployeeViewerTests : HostFixture
	{
		/// <summary>
		/// The employee id follows the applet name as its open argument.
		/// </summary>
		private string Open(string sEmployeeId) => Run("open Welririx.Resources.EmployeeViewerApplet " + sEmployeeId, "show");

		[Fact]
		public void OpeningLoadsEveryTabWithTheEmployeesValuesAndThumbnail()
		{
			string sShow = Open("E100");
			Assert.StartsWith("== EmployeeViewer.aspx (Resources/EmployeeViewer.aspx)", sShow);
			// Tab page controls print with the page name as prefix; the SSN shows four digits with
			// a max length of 4, matching the Last4 setting the fixture applies.
			foreach (string sLine in new[] { "ebLastName = Smith", "tpgInformation_ebEMailAddress = jsmith@example.com", "tpgInformation_ebSocialSecurityNumber = 1234 [max 4]",
				"tpgJobClassifications_EmployeeJobClassifications_Grid1", "OPR: OPR | Equipment Operator", "tpgEmergInfo_ebEmergencyContactName1", "2: 2 | First aid certificate | N",
				"tpgComments_hebComments", "1: 1 | 2025-01-01 | 28.00 | 4.50 | Yearly raise | 0" })
				Assert.Contains(sLine, sShow);
			// The thumbnail's host part varies, so the line is matched by pattern, with either
			// line ending.
			Assert.Matches("tpgInformation_DefaultImage2 = http://[^/]+/thumbs/badge_th.jpg\r?\n", sShow);
		}

		[Fact]
		public void SwappingATabFillsItWithTheViewOfItsKey()
		{
			Open("E101");
			// Captions with spaces are quoted so the rule gets one argument; swapped-in controls
			// then carry the caption as prefix instead of the tpg name.
			string sShow = Run("rule SwapTabPaneRule \"Job Classifications\"", "rule SwapTabPaneRule \"Work Information\"", "rule SwapTabPaneRule Qualifications", "rule SwapTabPaneRule Availability", "show");
			Assert.Contains("Job Classifications_EmployeeJobClassifications_Grid1 (gc_b_Code | gcDescription | gc_b_Comments)" + System.Environment.NewLine + "    LAB: LAB | Laborer", sShow);
			Assert.Contains("Work Information_ebSupervisor = E100", sShow);
			Assert.Contains("Qualifications_EmployeeQualification_Grid1 (gc_b_Code | gcDescription | gc_b_Comments)" + System.Environment.NewLine + "    FA: FA | First Aid", sShow);
			Assert.Contains("Availability_EmployeeAvailability_Grid1", sShow);
		}

		[Fact]
		public void NextAndPreviousMoveBetweenEmployeesWithTheirOwnThumbnail()
		{
			Open("E100");
			string sNext = Run("rule InfoNextButtonClicked");
			// Moving to the next employee hides the thumbnail through a style command; moving back
			// sets its source again, and each move reloads the employee fields.
			Assert.Contains("command SetControlStyle DefaultImage2 display:none", sNext);
			Assert.Contains("ebLastName = Jones", Run("show"));
			Assert.Contains("command SetControlAttribute DefaultImage2 src=http://", Run("rule InfoPreviousButtonClicked"));
			Assert.Contains("ebLastName = Smith", Run("show"));
		}

		[Fact]
		public void UpdateStoresTheEditedEmployee()
		{
			Open("E105");
			// Success comes back as a client command, and both the name and the contact phone are
			// stored.
			Assert.Contains("command UpdateRecordSuccess", Run("set ebFirstName Evander", "set tpgInformation_ebDayPhone 555-0101", "rule UpdateRule"));
			Assert.Equal("Evander", Stored("Employee", "EmployeeID = 'E105'", "Contact.Identity.FirstName"));
			Assert.Equal("555-0101", Stored("Employee", "EmployeeID = 'E105'", "Contact.DayPhone"));
		}

		[Fact]
		public void UpdateWithAnEmptyRequiredFieldStoresNothing()
		{
			Open("E105");
			// A cleared required field yields a validation message and the stored last name stays
			// unchanged.
			Assert.Contains("command ValidationMsg ebLastName: A value is required.", Run("set ebLastName \"\"", "rule UpdateRule"));
			Assert.Equal("Black", Stored("Employee", "EmployeeID = 'E105'", "Contact.Identity.LastName"));
		}

		[Fact]
		public void ANewRateIsFiledUnderTheViewedEmployeeWithABlankDateAs2000()
		{
			Open("E101");
			// No effective date is given, so the rule fills in the default that the test name
			// states; the row gets key 2 and is filed under the open employee.
			Run("grid gridRateHistory add gcRate=27.25 gcBenefitRate=4 gcComments=Promotion", "rule RuleAddNewEmpRateHist");
			Assert.Equal("E101", Stored("EmployeeRateHistory", "EmployeeRateHistoryKey = '2'", "Employee.EmployeeID"));
			Assert.StartsWith("2000-01-01", Stored("EmployeeRateHistory", "EmployeeRateHistoryKey = '2'", "EffectiveDate"));
			Assert.Contains("2: 2 | 2000-01-01 | 27.25 | 4 | Promotion | 0", Run("show"));
		}

		[Fact]
		public void ARateIsUpdatedAndOnlyOneStillToComeIsUpdateable()
		{
			Open("E100");
			Run("grid gridRateHistory add gcEffectiveDate=2099-01-01 gcRate=40", "rule RuleAddNewEmpRateHist");
			// Row 1's date has passed, so its change is refused; row 2, added with a future date,
			// passes the check.
			Assert.Contains("error 105010: Record can not be updated. Effective Date has passed!", Run("grid gridRateHistory update 1 gcRate=29", "rule UpdateableCheckRule"));
			Assert.StartsWith("ok", Run("grid gridRateHistory update 2 gcRate=41", "rule UpdateableCheckRule"));
			// The staged change is written by this separate rule after the check has passed.
			Run("rule RuleUpdateEmpRateHist");
			Assert.Equal("41", Stored("EmployeeRateHistory", "EmployeeRateHistoryKey = '2'", "Rate"));
			Assert.Contains("2: 2 | 2099-01-01 | 41 |", Run("show"));
			// Stages a new edit of row 2 without a rule, then adds row 1 to the grid state's
			// updated rows, so the check sees one future row and one past row.
			Run("grid gridRateHistory update 2 gcRate=42");
			ViewControl oGrid = Frontend.Top.Find("gridRateHistory");
			((GridState)oGrid.Value).UpdatedRows.Add(oGrid.Rows().Find(r => r.Key.Equals(1)));
			// A past row among the updated rows fails the check even when the other is in the
			// future.
			Assert.Contains("error 105010: Record can not be updated. Effective Date has passed!", Run("rule UpdateableCheckRule"));
		}

		[Fact]
		public void TheViewersGridAvailabilityAndDefaultAttachmentRulesWork()
		{
			Open("E100");
			// The viewer's grids carry the tab page prefix in their ids but use the same rules as
			// the manager applet.
			Run("grid tpgJobClassifications_EmployeeJobClassifications_Grid1 add gc_b_Code=ENG", "rule FromGridRule");
			Assert.Equal(1, StoredCount("EmployeeJobClassification", "[Employee.EmployeeID] = 'E100' AND [JobClassification.Code] = 'ENG'"));
			Run("grid tpgJobClassifications_EmployeeAvailability_Grid1 select 1", "rule OpenAvailabilityRule", "set ddb_DayOfWeek Friday", "set ddb_ALTWKDT 1", "rule SaveAvailabilityRule");
			Assert.Contains("2: 2 | Friday", Run("show"));
			Run("rule EditAvailabilityRule 2", "set ebStartingTime 06:00", "rule SaveAvailabilityRule");
			Assert.Equal("06:00", Stored("Availability", "ResourceAvailabilityKey = '2'", "StartingTime"));
			Run("grid tpgJobClassifications_EmployeeAvailability_Grid1 delete 2", "rule DeleteAvailabilityRule");
			Assert.Equal(0, StoredCount("Availability", "ResourceAvailabilityKey = '2'"));
			// Here the new thumbnail source is sent at once, without reopening a node.
			Assert.Contains("command SetControlAttribute DefaultImage2 src=http://", Run("rule SetDefaultAttachment 2"));
			Assert.Contains("/thumbs/cert_th.jpg", Run("show"));
			Assert.Equal("N", Stored("EmployeeAttachment", "[Attachment.AttachmentKey] = '1'", "IsDefault"));
		}
	}
}
