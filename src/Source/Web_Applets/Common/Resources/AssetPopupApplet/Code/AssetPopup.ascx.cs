namespace Welririx.Resources
{
	using System;
	using Welririx.UI.Web.Controls;
    using Welririx.Search;
    public class AssetPopup : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.Grid gAssetPopup;
		protected Welririx.UI.Web.Controls.UserControlContainer AddressUCC1;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.SearchGridLayout sglAssetPopup;
		protected Welririx.UI.Web.Controls.EditBox ebID;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the ID and the Load handler are set
		/// first.
		/// </summary>
		override protected void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ID = "sglAssetPopup";
			this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
