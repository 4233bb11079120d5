/*
 * Defines the code-behind classes and applets behind an employee viewer: a supervisor search
 * popup, the main employee viewer applet, and the page and user-control classes whose fields bind
 * to the controls in their markup. EmployeeViewerApplet keeps one employee business object in its
 * component list under the "Employee" bind name, and every rule finds it through that name. The
 * static table of page names turns tab IDs and captions into control file paths, so each tab pane
 * page loads its own user control on demand. State values "CurrentGrid" and "DefaultImgID" link
 * separate requests: one names the grid to refresh after the availability child applet returns,
 * the other names the image control that shows the default attachment's thumbnail.
 */
using System;
using System.Web.UI.WebControls;
using System.Collections;
using System.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Data;


namespace Welririx.Resources
{
	// applet pages

    public abstract class EmployeePopup:System.Web.UI.UserControl
    {
	/// <summary>
	/// Field names match control IDs in the popup markup, so ASP.NET assigns these when the control
	/// is parsed.
	/// </summary>
	protected Welririx.UI.Web.Controls.EditBox ebFirstName;
	protected Welririx.UI.Web.Controls.EditBox ebMI;
	protected Welririx.UI.Web.Controls.EditBox ebLastName;
	protected Welririx.UI.Web.Controls.SearchGridLayout sEmployeeSearchgridlayout;
	protected Welririx.UI.Web.Controls.Grid gResourceEmployees;
	protected Welririx.UI.Web.Controls.EditBox ebEmployeeID;

	private void Page_Load(object sender, System.EventArgs e)
	{}

	protected override void OnInit(EventArgs e)
	{
        	// InitializeComponent runs before base.OnInit, so the Load handler is attached before
        	// the base class continues initialization.
        	InitializeComponent();
		base.OnInit(e);
	}

	private void InitializeComponent()
	{
		this.Load += new System.EventHandler(this.Page_Load);
	}
    }

    public abstract class EmployeeQualifications:System.Web.UI.UserControl
    {
	protected Welririx.UI.Web.Controls.Grid EmployeeQualification_Grid1;

	private void Page_Load(object sender, System.EventArgs e)
	{}

	protected override void OnInit(EventArgs e)
	{
        	InitializeComponent();
		base.OnInit(e);
	}

	private void InitializeComponent()
	{
		this.Load += new System.EventHandler(this.Page_Load);
	}
    }

    // Search applet
    public  class SupervisorPopupApplet : Welririx.Search.SearchApplet
        {
		protected override string PageUrl
			{
				// The search popup reuses the employee popup control, found relative to the base
				// page path.
				get {return base.PagePath + "/EmployeePopup.ascx";}
			}

		public SupervisorPopupApplet(): base()
		{}

		public override Welririx.Core.Result InitView()
		{
			// Both flags and this control's URL are handed to the base search applet, which builds
			// the view.
			return base.InitView(true, true, PageUrl);
		}

		protected override Result InitialLoad()
		{
			return base.InitialLoad();
		}

		protected override Welririx.Core.Result PerformSearch(
			Welririx.Core.Data.DBOperativeCollection wheres, bool substitute)
		{
			// Add base where clause
			if (wheres == null)
				wheres = new Welririx.Core.Data.DBOperativeCollection();
			// Whatever filters the caller supplied, only employees flagged as supervisors ("Y")
			// are ever returned; a null collection is replaced first so this filter can still be
			// added.
			wheres.Add(new IDOperativeByCommonID("Resources", "Employee.IsSupervisor", Welririx.Core.Data.ComparisonOperator.Equal, "Y"));

			// The two expire-date tests go into their own collection so they can be grouped rather
			// than simply appended to the outer filters.
			DBOperativeCollection col = new DBOperativeCollection();
			col.Add(new IDOperativeByCommonID("Resources", "Employee.ExpireDate", ComparisonOperator.IsNull, "null"));
			col.Add(new IDOperativeByCommonID("Resources", "Employee.ExpireDate", ComparisonOperator.Greater,
				ServerApplication.GetDateToday()));
			// The nested group is passed with the And and Or concatenators; taken together, an
			// employee passes when the expire date is empty or later than today's server date.
			wheres.Add(new IDOpNestCollection(col, Concatinator.And, Concatinator.Or));

			return base.PerformSearch(wheres, substitute);
		}
        }

    public class EmployeeViewerPage : Welririx.UI.Web.Controls.InfoViewerPage
    {
	protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
	protected Welririx.UI.Web.Controls.EditBox ebEmployeeID;
	protected Welririx.UI.Web.Controls.EditBox ebLastName;
	protected Welririx.UI.Web.Controls.EditBox ebFirstName;
	protected Welririx.UI.Web.Controls.EditBox ebMiddleInitial;
	protected Welririx.UI.Web.Controls.TabPane tpnEmployeeInfo;
	protected Welririx.UI.Web.Controls.GroupBox gbEmployeeInfo;

	private void Page_Load(object sender, System.EventArgs e)
	{}

	protected override void OnInit(EventArgs e)
	{
        	InitializeComponent();
		base.OnInit(e);
	}

	private void InitializeComponent()
	{
		this.Load += new System.EventHandler(this.Page_Load);
	}
    }

    public  class EmployeeViewerApplet:Welririx.UI.Web.InfoViewerApplet
	{
		private const string cs_DefaultPage		="EmployeeManager.aspx";
		private const string cs_ExpireConfirmPage		="ExpireConfirm.aspx";
		
		private const string cs_MainContainer	= "UserControlContainer1";

		private const string cs_EmployeeBind		= "Employee";
		private const string cs_EmployeesBind		= "Employees";

		private const string cs_EmployeeMoniker		= "Welririx.Resources.Employee";
		private const string cs_EmployeeRateHistory	= "Welririx.Resources.EmployeeRateHistory";
		
		/// <summary>
		/// Maps a tab page ID, tab caption or "MainPage" to the file name of the page or user
		/// control it loads; filled once by the static constructor and shared by every instance.
		/// </summary>
		private static System.Collections.Hashtable m_htPages;

		static EmployeeViewerApplet()
		{
			// Keys must match the ClientID of each tab page (or the key passed to
			// SwapTabPaneRule), because InitialLoad and GetPageUrl look files up by those strings.
			m_htPages = new System.Collections.Hashtable();
			m_htPages.Add("MainPage", "EmployeeViewer.aspx");
			m_htPages.Add("tpgInformation", "EmployeeViewerInfo.ascx");
			m_htPages.Add("tpgJobClassifications", "EmployeeViewerAssocInfo.ascx");
			m_htPages.Add("tpgEmergInfo", "EmployeeViewerEmergInfo.ascx");
			m_htPages.Add("tpgAttachments", "EmployeeViewerAttachments.ascx");			
			m_htPages.Add("tpgComments", "EmployeeViewerComments.ascx");
			m_htPages.Add("Work Information", "EmployeeViewerWorkInfo.ascx");
			m_htPages.Add("Job Classifications", "EmployeeViewerJobClassifications.ascx");
			m_htPages.Add("Qualifications", "EmployeeViewerQualifications.ascx");
			m_htPages.Add("Availability", "EmployeeViewerAvailability.ascx");
			m_htPages.Add("tpgRateHistory", "RateHistory.ascx");
		}

		override protected string PageUrl
		{
			get{return GetPageUrl("MainPage");}
		}

		/// <summary>
		/// Holds the source ID of the grid that opened the availability child applet, so the later
		/// callback knows which grid to refresh; reads as an empty string when unset.
		/// </summary>
		protected string CurrentGrid
		{
			get {return this.GetStateValue("CurrentGrid") as string ?? "";}
			set {this.SaveStateValue("CurrentGrid", value);}
		}

		protected override Result SetDefaultValues()
		{
			Result ret = Result.Success;

			ret = base.SetDefaultValues();

			if (ret.IsSuccess)
			{

				// Create business objects
			
				IEmployee objEmployee;
				// The employee component is created by its moniker and registered under
				// "Employee"; every rule below fetches it with CompList.GetByID using that bind
				// name.
				objEmployee = (IEmployee)this.NewComponent(cs_EmployeeMoniker);
  
				CompList.Add(objEmployee, cs_EmployeeBind);


				// Initialize state values
				SaveStateValue("DefaultImgID", "");
			}

			return ret;
		}

		protected override Result InitialLoad(String ID)
		{
			Result ret = Result.Success;

			// Tab setup, default image discovery and SSN masking all run only when no ID is
			// passed; with any ID the method returns Success without touching controls.
			if (ID == null)
			{
				TabPane tp = FindControl("tpnEmployeeInfo") as TabPane;

				if (tp != null)
				{
					tp.ReferenceValue = ID;

					// Each tab page is tied to this applet instance and loads the user control
					// that the page table lists under its ClientID, e.g. "tpgComments" loads
					// "<PagePath>/EmployeeViewerComments.ascx".
					foreach (TabPage page in tp.Pages)
					{
						page.AppletId = this.Context.InstanceId;
						// The result is reassigned on every pass, so the check below sees the last
						// tab's load result.
						ret = page.LoadContent(GetPageUrl(page.ClientID));
					}

					if (ret.IsSuccess)
					{
						// The image and hidden group are searched after the tabs load, because
						// they live inside the loaded user controls.
						System.Web.UI.WebControls.Image im = (System.Web.UI.WebControls.Image) FindControl("DefaultImage2");
						GroupBox grp = (GroupBox) FindControl("gbHidden");
						if (im != null && grp != null)
						{
							// The image's ClientID is stored so later requests (navigation,
							// SetDefaultAttachment) can address the same element without searching
							// again.
							SaveStateValue("DefaultImgID", im.ClientID);
							ret = LoadDefaultAttachment();
						}
					}

					//ADD functionality for Setting SSN.MaskFormat to Last 4
					Welririx.UI.Web.Controls.EditBox EB_SSN = FindControl<Welririx.UI.Web.Controls.EditBox>("ebSocialSecurityNumber");
					if (EB_SSN!= null)
					{
						// The system-wide SSN setting decides how the SSN box behaves; any value
						// other than the two cases leaves its markup settings unchanged.
						switch (ServerApplication.SysConfig.SSNDataType)
						{
							// "Last4" turns the box into a plain numeric field of at most four
							// digits and reveals the label that shows the last-four display.
							case "Last4":
								EB_SSN.MaskFormat		= "";
								EB_SSN.FormatType		= Welririx.UI.Web.Controls.EditBox.TextFormats.Numbers;
								EB_SSN.MaxLength = 4;
								Welririx.UI.Web.Controls.Label EB_LABEL_SSN_View = FindControl<Welririx.UI.Web.Controls.Label>("ebShowLast4");
								if (EB_LABEL_SSN_View != null)
									EB_LABEL_SSN_View.Visible = true;
								break;
							// "None" removes the mask and disables the box, including the
							// disabled-edit option, so the user cannot enter an SSN.
							case "None":
								EB_SSN.MaskFormat = "";
								EB_SSN.FormatType = Welririx.UI.Web.Controls.EditBox.TextFormats.Numbers;
								EB_SSN.Enabled = false;
								EB_SSN.DisabledCanEdit = false;
								break;
						}
				}
			}
		}
    
			return ret;
		}

		public override Result InitView(object key)
		{

			//Init and Inquire
			InitInfoViewer(key, cs_EmployeeBind);

			// The employee found here is the one SetDefaultValues registered; the key is cast to
			// string and used as the employee ID.
			IEmployee emp = (IEmployee) CompList.GetByID(cs_EmployeeBind);
			emp.EmployeeID		= (string)key;
			Welririx.Core.Result res = emp.LoadByKey();
			// The window opens only when the load succeeded and found a record; a no-data result
			// is returned to the caller with no window.
			if(res.IsSuccess && !res.IsNoDataFound)
			{
				// Opens the main viewer page at a fixed 875 by 636 size.
				res = OpenWindow(PageUrl, 875, 636);
			}
			return res;
		}

		public override Result GetMainBusObjPageCollection( out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();
			
			// Passing false drops the page path, so the main page is registered as
			// "/EmployeeViewer.aspx" and bound to the employee moniker and bind name.
			BusObjColl.Add(new BusObjPageItem(GetPageUrl("MainPage", false), cs_EmployeeMoniker, cs_EmployeeBind));
			
			return Result.Success;
		}

		protected override void CleanUpStateSettings()
		{
			// Base cleanup runs first, then the two state keys this class adds are removed so they
			// do not carry into the next use of the applet.
			base.CleanUpStateSettings();
			this.ClearStateValue("CurrentGrid");
			this.ClearStateValue("DefaultImgID");
		}

		#region Info Viewer Rules

		public override Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			Result ret = Result.Success;

			// Do default stuff first
			ret = base.InfoNextButtonClicked(val, windowClosed);
			// The thumbnail is reloaded only after the base class moves successfully to the next
			// record, so it matches the newly shown employee.
			if (ret.IsSuccess)
			{
				// Get thumbnail of default attachment object if applicable
				ret = LoadDefaultAttachment();
			}

			return ret;
		}

		public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			Result ret = Result.Success;

			// Do default stuff first
			ret = base.InfoPreviousButtonClicked(val, windowClosed);
			// Same as next-record navigation: refresh the default-attachment thumbnail once the
			// previous record is loaded.
			if (ret.IsSuccess)
			{
				// Get thumbnail of default attachment object if applicable
				ret = LoadDefaultAttachment();
			}

			return ret;
		}

		#endregion

		#region Applet rules
		public Result FromGridRule()
		{

			// Hands the employee object and the grid state of the control that raised the rule to
			// the shared FromGrid helper.
			return StaticMethods.FromGrid(CompList.GetByID(cs_EmployeeBind),
				StaticMethods.GridState(this.GetControlValue(this.VContext.SourceID)), this.VContext, true);
			// Based on whether the control is a grid or applet control and context, fill comp list object's properties
		}

		#region Grid, Attachment and Update Rules

			public Result SetDefaultAttachment(params object[] vals)
		{
			// vals[0] carries the attachment key; ToString then int.Parse, so a non-numeric value
			// throws here rather than returning a Result.
			int inKey			= int.Parse(vals[0].ToString());
			
			IEmployee objEmployee; 

			objEmployee = (IEmployee)CompList.GetByID(cs_EmployeeBind);
			
			IEmployeeAttachment objEmpAtt		= null;
			// The helper receives the employee and key and returns, by ref, the employee
			// attachment now marked as default.
			Result ret					= StaticMethods.SetDefaultAttachment(objEmployee, inKey, ref objEmpAtt);

			//No error from Setdefault Function
			if (ret.IsSuccess)
			{
				Welririx.Core.Attachments.IAttachment att = objEmpAtt.Attachment;
				string thumb = att.ThumbFile;
				string thumbpath = att.Catalog.ThumbnailPath;
				string url = "";
				// The image source changes only when both the thumbnail file name and the
				// catalog's thumbnail path are non-empty; otherwise the old image stays.
				if (thumb != null && thumbpath != null && thumb.Length > 0 && thumbpath.Length > 0)
				{
					url = "http://" + System.Net.Dns.GetHostName() + "/" + thumbpath + "/" + thumb;
					ret = SetControlAttribute((string)this.GetStateValue("DefaultImgID"), "ImageUrl", "src", url);
				}
			}

			return ret;
		}

		public Result UpdateableCheckRule()
			{
				GridState gs	= StaticMethods.GridState(GetControlValue(VContext.SourceID));
				if(gs != null)
				{
					foreach (Row row in gs.UpdatedRows)
					{
						// Counting from -1 leaves iCellCount at the index of the last cell: three
						// cells give 2, so the check below reads Cells[2].
						int iCellCount = -1;
						foreach (Cell cell in row.Cells)
							iCellCount++;

						// The last cell of each updated row must hold 1 for the row to be
						// editable.
						int iValidate    = Convert.ToInt32(row.Cells[iCellCount].Value);

						// The first updated row whose last cell is not 1 stops the check and
						// returns an Information-level failure with code 105010.
						if(iValidate != 1)
						{
							return Result.Failure(ResultSeverity.Information,105010, "Record can not be updated. Effective Date has passed!");
						}
					}
				}
				return	Welririx.Core.Result.Success;

	}
		public Result UpdateRule()
		{

			Result ret								= Result.Success;

			IEmployee objEmployee				= (IEmployee)this.CompList.GetByID(cs_EmployeeBind);
			// Nothing is saved unless the page's own controls validate and the employee object
			// exists; otherwise Success is returned unchanged.
			if (ValidatePageControls() && objEmployee != null)
			{
                ret = ValidateChildApplets();
                // The save proceeds only when child applet validation succeeds with Information
                // severity.
                if (ret.IsSuccess && ret.Severity == ResultSeverity.Information)
                {
				ret = objEmployee.UpdateTransaction();

				if (ret.IsSuccess)
				{
					// After a successful transaction, the page is told to show the update-success
					// command and the applet is marked clean.
					Page.AddCommand(new Welririx.UI.Web.Controls.CmdUpdateRecordSuccess());
					this.IsClean		= true;
				}
				}
			}
			return ret;
		}

		public Result SwapTabPaneRule(params object[] keys)
		{
			// keys[0] is used both as the tab to fill and as the page-table key that picks which
			// user control goes into it.
			return FillTab(this.VContext.SourceID, (string)keys[0], GetPageUrl((string)keys[0]));
		}

		#endregion

		#region Availability Rules

		public Result OpenAvailabilityRule()
		{
			Result ret = Result.Success;

			// Records which grid started the add, so UpdateAvailabilityDelegate can refresh it
			// when the child applet reports back.
			this.CurrentGrid = VContext.SourceID;

			IEmployee objEmployee				= (IEmployee)this.CompList.GetByID(cs_EmployeeBind);
			if (objEmployee != null)
			{
				Welririx.UI.Web.Events.EventDelegate cdn = new Welririx.UI.Web.Events.EventDelegate(UpdateAvailabilityDelegate);
				// Opens the availability child applet in add mode with the current employee's ID,
				// e.g. "action='add' empid='E100'", and passes UpdateAvailabilityDelegate as the
				// event delegate.
				ret = CallChildApplet("Welririx.Resources.EmployeeAvailabilityApplet", cdn,
					new object[] {String.Concat("action='add' empid='", objEmployee.EmployeeID, "'")});
			}
			return ret;
		}

		public Result EditAvailabilityRule(params object[] args)
		{
			Result ret = Result.Success;

			// Edit mode passes the grid row key from args[0], e.g. "action='edit' key='42'", and
			// reuses the same delegate.
			this.CurrentGrid = VContext.SourceID;
            
			Welririx.UI.Web.Events.EventDelegate cdn = new Welririx.UI.Web.Events.EventDelegate(UpdateAvailabilityDelegate);
			ret = CallChildApplet("Welririx.Resources.EmployeeAvailabilityApplet", cdn,
				new object[] {String.Concat("action='edit' key='", args[0], "'")});

			return ret;
		}

		public Result UpdateAvailabilityDelegate(params object[] objects)
		{
			Result ret = Result.Success;
	
			// Acts only when the first argument is an IAvailability; any other call returns
			// Success and changes nothing.
			if (objects != null && objects.Length > 0 && (objects[0] is IAvailability))
			{
				IAvailability objAvail				=
					(IAvailability)objects[0];

				if (objAvail != null)
				{
					IEmployee objEmployee				= (IEmployee)this.CompList.GetByID(cs_EmployeeBind);

					if (objEmployee != null)
					{
						// CurrentGrid holds an undecorated source ID, so it is decorated before
						// fetching that grid's state.
						object obj = GetControlValue(GetDecoratedName(CurrentGrid));

						// The employee's availability collection is reloaded before the grid
						// refreshes, so the grid shows the saved change; the load result is added
						// to ret.
						if (obj is GridState)
						{

							// Load collection
							ret += objEmployee.Availabilities.Load();
							((GridState)obj).Refresh(true);
						}
					}
				}
			}
			return ret;
		}

		public Result DeleteAvailabilityRule()
		{
			Result ret = Result.Success;

			object obj = GetControlValue(VContext.SourceID);
			if(obj is GridState)
            {
				// Only the first deleted key is handled; any further keys in the list are ignored
				// by this rule.
				ArrayList alDeletedKeys = ((GridState)obj).DeletedKeys;
				if (alDeletedKeys.Count > 0)
				{

					IEmployee objEmployee			= (IEmployee)this.CompList.GetByID(cs_EmployeeBind);

					if (objEmployee != null)
					{
						// The deleted key is expected to be a boxed int; another type throws on
						// this cast.
						int iKey = (int)alDeletedKeys[0];

						// Re-inquiring the employee reloads its availability collection, so the
						// search below runs on current data.
						ret = objEmployee.Inquire();
				
						if (ret.IsSuccess && !ret.IsNoDataFound)
						{
							int iCount = objEmployee.Availabilities.Count;
							for (int i = 0; i < iCount; i++)
							{
								IAvailability objAvail =
									objEmployee.Availabilities[i];
								// The loop stops at the first availability whose key matches; if
								// none matches, nothing is removed and the grid is not refreshed.
								if ((objAvail.ResourceAvailabilityKey == iKey))
								{
									// The item is taken out of the collection first and deleted
									// only if that removal succeeded.
									ret += objEmployee.Availabilities.RemoveAt(i);
									if (ret.IsSuccess)
										ret += objAvail.DeleteTransaction();
									// On failure the loop ends without refreshing, so the grid
									// keeps showing the row.
									if (!ret.IsSuccess)
									{
										break;
									}
									ret += ((GridState)obj).Refresh(true);
									break;
								}
							}
						}
					}
				}
			}

			return ret;
		}

		#endregion
		#endregion

		#region Rule Utilities
		
		private string GetPageUrl(string sPageName)
			{return GetPageUrl(sPageName, true);}

		/// <summary>
		/// Joins the optional page path and the table entry with a slash, e.g. path
		/// "/app/Resources" and "tpgRateHistory" give "/app/Resources/RateHistory.ascx"; a missing
		/// key gives a null entry and so just "path/".
		/// </summary>
		private string GetPageUrl(string sPageName, bool bPagePath)
			{return string.Format("{0}/{1}", bPagePath ? this.PagePath : "", m_htPages[sPageName]);}

		//used when trying to save an employee rate history
		public Result RuleAddNewEmpRateHist()
		{
			Result ret = Result.Success;
			// The grid's state is fetched by its decorated name; only the first added row is read
			// below.
			GridState	gs		= (GridState)GetControlValue(GetDecoratedName("gridRateHistory"));
			if (gs != null)
			{
				IEmployeeRateHistory objEmpRateHist = (IEmployeeRateHistory) NewComponent(EmployeeViewerApplet.cs_EmployeeRateHistory);
				IEmployee obj		= (IEmployee)CompList.GetByID(cs_EmployeeBind); 
				if (obj != null && objEmpRateHist != null)
				{
					// Cell values are cast straight to DateTime, decimal and string, so an empty
					// or wrongly typed cell throws.
					DateTime effDate = (DateTime)gs.AddedRows[0].Cells["gcEffectiveDate"].Value;
					// An unset date (the business layer's null default) is replaced with 1 January
					// 2000 before saving.
					if (effDate == Welririx.Core.Business.NullDefault.DateTimeDefault)
					{
						effDate = DateTime.Parse("Jan 01, 2000 12:00:00 AM");
					}
					decimal rate = (System.Decimal)gs.AddedRows[0].Cells["gcRate"].Value;
					decimal benRate = (System.Decimal)gs.AddedRows[0].Cells["gcBenefitRate"].Value;
					String comments = (String)gs.AddedRows[0].Cells["gcComments"].Value;
					objEmpRateHist.EffectiveDate = effDate;
					objEmpRateHist.Rate = rate;
					objEmpRateHist.BenefitRate = benRate;
					objEmpRateHist.Comments = comments;

					objEmpRateHist.Employee.EmployeeID = obj.EmployeeID;
					// The add runs in a named transaction that is committed when Add succeeds and
					// rolled back otherwise.
					objEmpRateHist.BeginTransaction("AddEmpRateHist");
					ret = objEmpRateHist.Add();
					if (ret.IsSuccess)
					{
						objEmpRateHist.CommitTransaction("AddEmpRateHist");
					}

                    else
                    {
                        objEmpRateHist.RollBackTransaction("AddEmpRateHist");
                    }
					
					//refresh employees rate history bus object
					obj.EmployeeRateHistories.Load();

					// The employee's rate history collection and the grid are refreshed whether or
					// not the add succeeded.
					gs.Refresh(true);
				}
			}
			return ret;
		}

		public Result RuleUpdateEmpRateHist()
		{
			Result ret = Result.Success;
			IEmployee obj;
			IEmployeeRateHistory objEmpRateHist;
			GridState	gs		= (GridState)GetControlValue(GetDecoratedName("gridRateHistory"));
			if (gs != null)
			{
				obj				= (IEmployee)CompList.GetByID(cs_EmployeeBind); 
				objEmpRateHist	= (IEmployeeRateHistory) NewComponent(EmployeeViewerApplet.cs_EmployeeRateHistory);
				if (obj != null && objEmpRateHist != null)
				{
					// As in the add rule, only the first updated row is used and an unset
					// effective date becomes 1 January 2000.
					DateTime effDate = (DateTime)gs.UpdatedRows[0].Cells["gcEffectiveDate"].Value;
					if (effDate == Welririx.Core.Business.NullDefault.DateTimeDefault)
					{
						effDate = DateTime.Parse("Jan 01, 2000 12:00:00 AM");
					}
					decimal rate = (System.Decimal)gs.UpdatedRows[0].Cells["gcRate"].Value;
					decimal benRate = (System.Decimal)gs.UpdatedRows[0].Cells["gcBenefitRate"].Value;
					String comments = (String)gs.UpdatedRows[0].Cells["gcComments"].Value;

					// The hidden key column identifies which rate history record to edit.
					objEmpRateHist.EmployeeRateHistoryKey = (int)gs.UpdatedRows[0].Cells["gcRateHistKey"].Value;
					// Loading by key first keeps the record's other stored fields, and the four
					// edited values then overwrite theirs.
					objEmpRateHist.LoadByKey();
					objEmpRateHist.EffectiveDate = effDate;
					objEmpRateHist.Rate = rate;
					objEmpRateHist.BenefitRate = benRate;
					objEmpRateHist.Comments = comments;

					objEmpRateHist.BeginTransaction("UpdateEmpRateHist");
					ret = objEmpRateHist.Update();
					if (ret.IsSuccess)
					{
						objEmpRateHist.CommitTransaction("UpdateEmpRateHist");
					}

                    else
                    {
                        objEmpRateHist.RollBackTransaction("UpdateEmpRateHist");
                    }
					
					//refresh employees rate history bus object
					obj.EmployeeRateHistories.Load();

					gs.Refresh(true);
				}
			}
			return ret;
		}

		#region used to load the default attachment

		/// <summary>
		/// Shows the default attachment's thumbnail in the image whose ID is stored in
		/// DefaultImgID, or hides that image when there is nothing to show.
		/// </summary>
		private Result LoadDefaultAttachment()
		{
			// Update the default attachment
			Result ret			= Result.Success;
			IEmployee objEmployee= (IEmployee)this.CompList.GetByID(cs_EmployeeBind);

			// Loads the employee's attachments; a failed load or no data takes the branch that
			// hides the image.
			ret = objEmployee.Attachments.Load();
			if (ret.IsSuccess && !ret.IsNoDataFound)
			{
				// Must have an attachment
				this.SetControlStyle((string)this.GetStateValue("DefaultImgID"), "display", "block");

				// The first attachment with IsDefault "Y" wins; if none is marked, the image stays
				// visible with its previous source.
				foreach (IEmployeeAttachment objEmpAtt in objEmployee.Attachments)
				{
					if (objEmpAtt.IsDefault.Equals("Y"))
					{
						Welririx.Core.Attachments.IAttachment att = objEmpAtt.Attachment;
						string thumb = att.ThumbFile;
						string url = "";
						string thumbpath = att.Catalog.ThumbnailPath;

						if (thumb != null && thumbpath != null && thumb.Length > 0 && thumbpath.Length > 0)
						{
							url = "http://" + System.Net.Dns.GetHostName() + "/" + thumbpath + "/" + thumb;

							ret = SetControlAttribute((string)this.GetStateValue("DefaultImgID"), "ImageUrl", "src", url);
						}

						// Stops after the first default attachment even when its thumbnail data
						// was incomplete.
						break;
					}
				} //end foreach loop
			}
			else
			{
				// No attachments, so hide the default attachment display
				SetControlStyle((string)this.GetStateValue("DefaultImgID"), "display", "none");
			}

			return ret;
		}

		#endregion
		#endregion
    };

    public abstract class EmployeeViewerAssocInfo : System.Web.UI.UserControl
    {
	/// <summary>
	/// These grids bind to the job classification, qualification and availability lists shown on
	/// the associated-information tab.
	/// </summary>
	protected Welririx.UI.Web.Controls.Grid EmployeeJobClassifications_Grid1;
	protected Welririx.UI.Web.Controls.Grid EmployeeQualification_Grid1;
	protected Welririx.UI.Web.Controls.Grid EmployeeAvailability_Grid1;

	private void Page_Load(object sender, System.EventArgs e)
	{}

	protected override void OnInit(EventArgs e)
	{
        	InitializeComponent();
		base.OnInit(e);
	}

	private void InitializeComponent()
	{
		this.Load += new System.EventHandler(this.Page_Load);
	}
    }

    public abstract class EmployeeViewerAttachments : System.Web.UI.UserControl
    {
	/// <summary>
	/// Hosts the attachment list for the employee; its default image is what LoadDefaultAttachment
	/// shows.
	/// </summary>
	protected Welririx.UI.Web.Controls.AttachmentsCtl AttachmentsCtl1;

	private void Page_Load(object sender, System.EventArgs e)
	{}

	protected override void OnInit(EventArgs e)
	{
        	InitializeComponent();
		base.OnInit(e);
	}

	private void InitializeComponent()
	{
		this.Load += new System.EventHandler(this.Page_Load);
	}
    }

    public class EmployeeViewerAvailabilityPopup : Welririx.UI.Web.Controls.InfoViewerPage
    {
	protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
	protected Welririx.UI.Web.Controls.DropDownBox ddb_DayOfWeek;
	protected Welririx.UI.Web.Controls.EditBox ebStartingTime;
	protected Welririx.UI.Web.Controls.EditBox ebEndingTime;
	protected Welririx.UI.Web.Controls.DropDownBox ddb_ALTWKDT;
	protected Welririx.UI.Web.Controls.EditBox ebEffectiveDate;
	protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
	protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

	private void Page_Load(object sender, System.EventArgs e)
	{}

	protected override void OnInit(EventArgs e)
	{
        	InitializeComponent();
		base.OnInit(e);
	}

	/// <summary>
	/// Sets the popup's header text at init, before the Load handler is attached.
	/// </summary>
	private void InitializeComponent()
	{
		this.HeaderTitle = "Employee Availability";
		this.Load += new System.EventHandler(this.Page_Load);
	}
    }

    public abstract class EmployeeViewerComments : System.Web.UI.UserControl
    {
	/// <summary>
	/// Field names must match the control IDs in the comments tab markup for ASP.NET to assign
	/// them.
	/// </summary>
	protected Welririx.UI.Web.Controls.HTMLComments hebComments;
	protected Welririx.UI.Web.Controls.GroupBox gbComments;

	private void Page_Load(object sender, System.EventArgs e)
	{}

	protected override void OnInit(EventArgs e)
	{
        	InitializeComponent();
		base.OnInit(e);
	}

	private void InitializeComponent()
	{
		this.Load += new System.EventHandler(this.Page_Load);
	}
    }

    public abstract class EmployeeViewerEmergInfo : System.Web.UI.UserControl
    {
	protected Welririx.UI.Web.Controls.Label ebLabelContactPhone;
	protected Welririx.UI.Web.Controls.Label ebLabelContactName;
	protected Welririx.UI.Web.Controls.Label ebLabelContactRelation;
	protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactPhone1;
	protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactName1;
	protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactRelation1;
	protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactPhone2;
	protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactName2;
	protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactRelation2;
	protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactPhone3;
	protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactName3;
	protected Welririx.UI.Web.Controls.EditBox ebEmergencyContactRelation3;
	/// <summary>
	/// Holds free-form emergency notes alongside the three numbered contact slots above.
	/// </summary>
	protected Welririx.UI.Web.Controls.EditBox hebEmergencyInformation;
	protected Welririx.UI.Web.Controls.GroupBox gbEmergencyInfo;

	private void Page_Load(object sender, System.EventArgs e)
	{}

	protected override void OnInit(EventArgs e)
	{
        	InitializeComponent();
		base.OnInit(e);
	}

	private void InitializeComponent()
	{
		this.Load += new System.EventHandler(this.Page_Load);
	}
    }

    public abstract class EmployeeViewerInfoControl : System.Web.UI.UserControl
    {
	protected Welririx.UI.Web.Controls.EditBox ebDayPhone;
	protected Welririx.UI.Web.Controls.EditBox ebMobileNumber;
	protected Welririx.UI.Web.Controls.EditBox ebPagerNumber;
	protected Welririx.UI.Web.Controls.EditBox ebPagerPIN;
	protected Welririx.UI.Web.Controls.EditBox ebFaxNumber;
	protected Welririx.UI.Web.Controls.EditBox ebEveningPhone;
	protected Welririx.UI.Web.Controls.EditBox ebEMailAddress;
	protected Welririx.UI.Web.Controls.GroupBox gbContactInfo;
	protected Welririx.UI.Web.Controls.EditBox ebDepartment;
	protected Welririx.UI.Web.Controls.EditBox ebSection;
	protected Welririx.UI.Web.Controls.EditBox ebSupervisor;
	protected Welririx.UI.Web.Controls.CheckBox cbInspector;
	protected Welririx.UI.Web.Controls.CheckBox cbSupervisor;
	protected Welririx.UI.Web.Controls.CheckBox cbCrewLeader;
	protected Welririx.UI.Web.Controls.GroupBox gbDepartmentInfo;
	protected Welririx.UI.Web.Controls.EditBox ebHomeAddress;
	protected Welririx.UI.Web.Controls.EditBox ebCity;
	protected Welririx.UI.Web.Controls.EditBox ebState;
	protected Welririx.UI.Web.Controls.EditBox ebPostalCode;
	protected Welririx.UI.Web.Controls.GroupBox gbHomeAddressInfo;
	protected Welririx.UI.Web.Controls.EditBox ebHireDate;
	protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
	protected Welririx.UI.Web.Controls.EditBox ebRate;
	protected Welririx.UI.Web.Controls.EditBox ebBenefitRate;
	/// <summary>
	/// InitialLoad finds this box by its ID to apply the system SSN display setting.
	/// </summary>
	protected Welririx.UI.Web.Controls.EditBox ebSocialSecurityNumber;
	protected Welririx.UI.Web.Controls.GroupBox gbBudgetInfo;
	/// <summary>
	/// InitialLoad finds this image by the ID "DefaultImage2" and stores its ClientID as
	/// DefaultImgID for the thumbnail logic.
	/// </summary>
	protected System.Web.UI.WebControls.Image DefaultImage2;
	protected Welririx.UI.Web.Controls.GroupBox gbDefaultImage;

	private void Page_Load(object sender, System.EventArgs e)
	{}

	protected override void OnInit(EventArgs e)
	{
        	InitializeComponent();
		base.OnInit(e);
	}

	private void InitializeComponent()
	{
		this.Load += new System.EventHandler(this.Page_Load);
	}
    }

}
