// Stand-in for the Welririx framework: search applets (a search view, its fields and its result grid).
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
	/// <summary>An applet that searches with the fields of its view and shows the results in its grid.</summary>
	public class SearchApplet : VisualApplet
	{
		public const string SystemSearchGridName = "SystemSearchGrid";
		public const string EditBoxGridName = "ebGridName";
		public const string ClassName = "Welririx.Search.SearchApplet";
		private const string cs_Container = "Search";

		protected string SessionModal => VContext.InstanceId + ".Modal";
		protected VisualDelegate ParentDelegate { get => CallerDelegate; set => CallerDelegate = value; }
		protected virtual string DefaultTitle { get; set; }

		private ViewControl SearchGrid => Frontend.WindowOf(this)?.Controls.FirstOrDefault(c => c.Control is Grid);

		public override Result InitView() => InitView(true, false, PageUrl);

		public Result InitView(bool bModal, string sUrl) => InitView(bModal, false, sUrl);

		/// <summary>Opens a window with the search view; searches at once when asked.</summary>
		public Result InitView(bool bModal, bool bInitialSearch, string sUrl)
		{
			VContext.Session[SessionModal] = bModal;
			Result oResult = OpenPage(sUrl, DefaultTitle, bModal, cs_Container);
			return oResult.IsSuccess && bInitialSearch ? oResult + PerformSearch() : oResult;
		}

		/// <summary>Opens a window with the search view showing the table instead of search results.</summary>
		public Result InitView(bool bModal, bool bInitialSearch, string sUrl, DataTable oTable)
		{
			Result oResult = InitView(bModal, false, sUrl);
			if (SearchGrid != null)
				SearchGrid.Results = oTable;
			return oResult;
		}

		public virtual Result PerformSearch() => PerformSearch(null, false);

		protected Result PerformSearchAddingWhereOps(DBOperativeCollection oWheres) => PerformSearch(oWheres, false);

		/// <summary>
		/// Adds the view's filled, bound fields to the where clauses (starts-with for text; not when
		/// substituting), loads the collection of the object the grid names, and shows it in the grid.
		/// </summary>
		protected virtual Result PerformSearch(DBOperativeCollection oWheres, bool bSubstitute)
		{
			oWheres = oWheres ?? new DBOperativeCollection();
			ViewControl oGrid = SearchGrid;
			if (!bSubstitute)
				foreach (ViewControl oField in Frontend.WindowOf(this).Controls.Where(c => c.IsInput && !string.IsNullOrEmpty(c.Bind)))
					if (oField.Control is System.Web.UI.WebControls.CheckBox ? (bool)oField.Value : oField.Text.Trim().Length > 0)
						oWheres.Add(new IDOperativeByCommonID(null, oField.Bind, oField.Control is System.Web.UI.WebControls.TextBox ? ComparisonOperator.StartsWith : ComparisonOperator.Equal, oField.Text.Trim()));
			IStoredCollection oItems = (IStoredCollection)Frontend.Create(Frontend.FindType(oGrid.Bind.Split('.')[0] + "Collection", false).FullName);
			oGrid.Results = oItems;
			oGrid.State.Refresh(true);
			return oItems.Load(oWheres);
		}

		protected string GetGridName() => SearchGrid?.Name;

		/// <summary>Closes the search and returns its grid, with a row selected, to the caller.</summary>
		public virtual Result SelectRecord()
		{
			GridState oGrid = GetControlValue(GetGridName()) as GridState;
			return oGrid != null && oGrid.SelectedRows.Count > 0 ? CloseModalView(true, oGrid) : Result.NoDataFound;
		}
	}
}
