/*
 * Employee search popup that can limit its results to employees currently employed. A caller sets
 * the ShowExpired flag through InitView(bool), and the flag stays in applet state until
 * CleanUpStateSettings clears it. PerformSearch reads the flag on each search; when it is false,
 * date conditions are added to the caller's where collection before the base search runs.
 */
namespace Welririx.Resources
{
	using Welririx.Core;
	using Welririx.Search;
    using Welririx.Core.Data;
    using System.Web.UI.WebControls;
    /// <summary>
    /// Summary description for EmployeePopupIDApplet.
    /// </summary>
    public class EmployeePopupIDApplet : SearchApplet
    {
        public EmployeePopupIDApplet()
            : base()
        {
        }


        protected override string PageUrl
        {
            get { return PagePath + "/EmployeePopup.ascx"; }
        }

        protected override string DefaultTitle
        {
            get { return "Employee Popup"; }
        }

        protected bool ShowExpired
        {
            get
            {
                // With no stored flag, expired employees are shown.
                if (GetStateValue("ShowExpired") == null)
                    return true;

                return (bool)GetStateValue("ShowExpired");
            }
            set { SaveStateValue("ShowExpired", value); }
        }

        public override Result InitView()
        {
            return InitView(true, true, PageUrl);
        }

        public Result InitView(bool bShowExpire)
        {
            ShowExpired = bShowExpire;
            return InitView();
        }


        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue("ShowExpired");
        }

        protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
        {

            DBOperativeCollection empExpireColl = new DBOperativeCollection();
            DBOperativeCollection empHireColl = new DBOperativeCollection();


            if (!ShowExpired)
            {
                // The search may arrive with no conditions, so a collection is created to hold the
                // date filters.
                if (wheres == null) 
                { wheres = new DBOperativeCollection(); }


                // Keeps employees whose expire date is empty or today or later. The second group
                // keeps those whose hire date is empty or today or earlier. Each pair of
                // conditions goes into its own nested collection before being added to the search.
                empExpireColl.Add(new IDOperativeByCommonID("Resources", "Employee.ExpireDate", ComparisonOperator.IsNull, "null"));
                empExpireColl.Add(new IDOperativeByCommonID("Resources", "Employee.ExpireDate", ComparisonOperator.GreaterEqualThan, ServerApplication.GetDateToday()));
                wheres.Add(new IDOpNestCollection(empExpireColl, Concatinator.And, Concatinator.Or));

                empHireColl.Add(new IDOperativeByCommonID("Resources", "Employee.HireDate", ComparisonOperator.IsNull, "null"));
                empHireColl.Add(new IDOperativeByCommonID("Resources", "Employee.HireDate", ComparisonOperator.SmallerEqualThan, ServerApplication.GetDateToday()));
                wheres.Add(new IDOpNestCollection(empHireColl, Concatinator.And, Concatinator.Or));
            }

            // The base search is always called with substitute set to false, whatever the caller
            // passed.
            return base.PerformSearch(wheres, false);
        }
    }
}
