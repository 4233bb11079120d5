namespace EmployeeApplet
{
	using System;

	/// <summary>
	///		Summary description for EmployeePopup1.
	/// </summary>
	public abstract class Blank : System.Web.UI.UserControl
	{
		/// <summary>
		/// These grid columns are declared fields only. The Load handler is attached in
		/// InitializeComponent before base.OnInit.
		/// </summary>
		protected Welririx.UI.Web.Controls.GridColumn gcExpirationDate;
		protected Welririx.UI.Web.Controls.GridColumn gcActivityGroup;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
            }
    }
}
