/*
 * Opens the EmployeePopup control as a search view. Each search builds one nested group of
 * Employee.ExpireDate tests, an IsNull test and an on-or-after-today test, and gives it to
 * PerformSearchAddingWhereOps of the base.
 */
using System.Security;
using System.Security.Cryptography;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Data;
namespace Welririx.Resources
{
    public class EmployeePopupApplet:Welririx.Search.SearchApplet
    {
        protected override string PageUrl
        {
            get
            {
                return this.PagePath + "/EmployeePopup.ascx";
            }
        }

        public EmployeePopupApplet()
        {
        }

        public override Result InitView()
        {
            return base.InitView(true,false, PageUrl);
        }

        /// <summary>
        /// Adds nothing to the base load; the override only delegates.
        /// </summary>
        protected override Result InitialLoad()
        {
            return base.InitialLoad();
        }

        public override Result PerformSearch()
        {
            DBOperativeCollection _oWhere = new DBOperativeCollection();
            DBOperativeCollection _oExpireWhere = new DBOperativeCollection();
            _oExpireWhere.Add(new IDOperativeByCommonID("Resources", "Employee.ExpireDate", ComparisonOperator.IsNull, "null"));
            // GetDateToday is read on each search, so the cut-off moves with the server's date.
            _oExpireWhere.Add(new IDOperativeByCommonID("Resources", "Employee.ExpireDate", ComparisonOperator.GreaterThanOrEqualTo, ServerApplication.GetDateToday()));
            _oWhere.Add(new IDOpNestCollection(_oExpireWhere, Concatinator.AND, Concatinator.OR));

            // Unlike the two-argument overrides in the other applets, this goes through
            // PerformSearchAddingWhereOps and passes only the expire group.
            return  base.PerformSearchAddingWhereOps(_oWhere);
        }
    }
}
