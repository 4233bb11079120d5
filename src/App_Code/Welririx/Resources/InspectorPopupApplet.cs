/*
 * Searches employees for an inspector popup that reuses the EmployeePopup control. Its
 * two-argument PerformSearch adds a test that Employee.IsInspector equals "Y" and the expire-date
 * group to the criteria it receives, then calls the base search.
 */
using System.Security;
using System.Security.Cryptography;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.Resources
{
    public class InspectorPopupApplet : SearchApplet
    {
        protected override string PageUrl
        {
            get
            {
                // Same control as EmployeePopupApplet; only the search criteria differ.
                return this.PagePath + "/EmployeePopup.ascx";
            }
        }

        public InspectorPopupApplet()
        {
        }

        public Result InitView(bool modal, bool initialSearch, string moniker, string bind)
        {
            return base.InitView(modal, initialSearch, PageUrl);
        }


        protected override Result InitialLoad()
        {
            return base.InitialLoad();
        }

        protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
        {
            // A null collection is replaced. Otherwise the caller's own collection receives the
            // extra entries.
            if (wheres == null)
                wheres = new DBOperativeCollection();
            // Matches the literal "Y" with Equal, so any other flag value is left out.
            wheres.Add(new IDOperativeByCommonID("Resources", "Employee.IsInspector", ComparisonOperator.Equal, "Y"));

            DBOperativeCollection _oExpireWhere = new DBOperativeCollection();
            _oExpireWhere.Add(new IDOperativeByCommonID("Resources", "Employee.ExpireDate", ComparisonOperator.IsNull, "null"));
            _oExpireWhere.Add(new IDOperativeByCommonID("Resources", "Employee.ExpireDate", ComparisonOperator.GreaterThanOrEqualTo, ServerApplication.GetDateToday()));
            wheres.Add(new IDOpNestCollection(_oExpireWhere, Concatinator.AND, Concatinator.OR));

            return base.PerformSearch(wheres, substitute);
        }
    }
}
