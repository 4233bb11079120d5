/*
 * Asset search popup limited to one asset type. InitView stores the type code in state,
 * PerformSearch adds an equality filter on that code, and CleanUpStateSettings removes it.
 */
namespace Welririx.Resources
{
	using System;
	using Welririx.Core;
	using Welririx.Search;
	using Welririx.Core.Data;
    using System.Web.UI.WebControls;


	/// <summary>
	/// Asset search applet
	/// </summary>
	public class AssetPopupApplet : SearchApplet
	{
		/// <summary>
		/// InitView
		/// </summary>
		/// <returns></returns>
		public override Result InitView(object TypeCode)
		{
			SaveStateValue("PARENTTYPECODE", TypeCode.ToString());
			return InitView(true, false, PagePath + "/AssetPopup.ascx");
		}

		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			if (wheres == null) { wheres = new DBOperativeCollection(); }

			// InitView must have stored a code that parses as an integer first; for example, "3"
			// limits the search to asset type 3.
			string TypeCode = GetStateValue("PARENTTYPECODE").ToString();
			wheres.Add(new IDOperativeByCommonID("AssetManagement", "Asset.AssetType.AssetType", ComparisonOperator.Equal, int.Parse(TypeCode)));
			
			return base.PerformSearch(wheres, substitute);
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("PARENTTYPECODE");
		}
	}
}
