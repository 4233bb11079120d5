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
			Result result = Result.Success;
			if (wheres == null) { wheres = new DBOperativeCollection(); }

			string TypeCode = GetStateValue("PARENTTYPECODE").ToString();
			wheres.Add(new IDOperativeByCommonID("AssetManagement", "Asset.AssetType.AssetType", ComparisonOperator.Equal, int.Parse(TypeCode)));
			
			result += base.PerformSearch(wheres, substitute);
			
			return result;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("PARENTTYPECODE");
		}
	}
}
