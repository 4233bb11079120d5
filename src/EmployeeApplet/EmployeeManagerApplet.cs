/*
 * Drives a tree-and-panel web screen for browsing and maintaining employees. The tree's node ids
 * carry both the kind of node and its keys: "Root", "Dept.<dept>", "Sect.<dept>.<sect>",
 * "Emp.<id>", the per-employee child nodes and the resource-manager nodes. Tree rules read the
 * acted-on node from the tree's selection state and parse these ids. LoadChildNodes then queues
 * client commands that add, reset or close off nodes, and UpdateInfoPanel swaps the matching user
 * control or child applet into the main container. A session hashtable records which node ids have
 * been sent to the client, so later refreshes know whether a parent node must be rebuilt first.
 * Create and expire dialogs share one employee component bound under "Employee1" and use the
 * "CurrentPage" state value to tell InitialLoad which page it is preparing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Resources
{
	public class EmployeeManagerApplet : VisualApplet
	{
		#region Constants

		
		#region Database Constants
		#endregion


		#region Page Constants
		
		/// <summary>
		/// Page names are also stored in the "CurrentPage" state value, and InitialLoad compares
		/// against them to decide which controls to prepare.
		/// </summary>
		private const string cs_DefaultPage = "EmployeeManager.aspx";
		private const string cs_ExpireConfirmPage = "ExpireConfirm.aspx";

		/// <summary>
		/// Id of the container whose content UpdateInfoPanel, DoExpireEmployee and the resource
		/// nodes replace.
		/// </summary>
		private const string cs_MainContainer = "UserControlContainer1";
		
		/// <summary>
		/// Bind name of the single employee component that the create, expire, info and
		/// availability code all read from and replace in CompList.
		/// </summary>
		private const string cs_EmployeeBind = "Employee1";
		/// <summary>
		/// Bind name of the employee collection behind the grid that UpdateInfoPanel shows for
		/// root, department and section nodes.
		/// </summary>
		private const string cs_EmployeesBind = "Employees";
		
		private const string cs_EmployeeMoniker = "Welririx.Resources.Employee";
		private const string cs_EmployeesMoniker = "Welririx.Resources.EmployeeCollection";

		/// <summary>
		/// Each rule name below is paired with a label read once, when the static fields are first
		/// initialized, and the pair is used to build tree context-menu entries.
		/// </summary>
		private const string CreateEmployeeRuleName = "CreateEmployeeRule";
		private static string CreateEmployeeRuleLabel = LoadCreateEmployeeLabel();
		
		private const string ExpireEmployeeRuleName = "ExpireEmployeeConfirmRule";
		private static string ExpireEmployeeRuleLabel = LoadExpireEmployeeLabel();

		private const string OpenEmployeeRuleName = "OpenEmployeeViewerRule";
		private static string OpenEmployeeRuleLabel = LoadOpenEmployeeLabel();

		private const string CreateDepartmentRuleName = "CreateDepartmentRule";
		private static string CreateDepartmentRuleLabel = LoadCreateDepartmentLabel();

		private const string DeleteDepartmentRuleName = "DeleteDepartmentRule";
		private static string DeleteDepartmentRuleLabel = LoadDeleteDepartmentLabel();

		private const string RefreshNodeRuleName = "RefreshNodeRule";
		private static string RefreshNodeRuleLabel = LoadRefreshNodeLabel();

		/// <summary>
		/// Fills an empty string with the localized text for the key and returns it; the other
		/// Load…Label methods below follow the same pattern with their own keys.
		/// </summary>
		public static String LoadCreateEmployeeLabel()
		{
			String sLocalString = "";
			Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sLocalString, "CreateEmployee");
			return sLocalString;
		}
		
		public static String LoadExpireEmployeeLabel()
		{
			String sLocalString = "";
			Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sLocalString, "ExpireEmployee");
			return sLocalString;
		}

		public static String LoadOpenEmployeeLabel()
		{
			String sLocalString = "";
			Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sLocalString, "OpenEmployee");
			return sLocalString;
		}

		public static String LoadCreateDepartmentLabel()
		{
			String sLocalString = "";
			Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sLocalString, "CreateDepartment");
			return sLocalString;
		}	

		public static String LoadDeleteDepartmentLabel()
		{
			String sLocalString = "";
			Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sLocalString, "DeleteDepartment");
			return sLocalString;
		}	

		public static String LoadRefreshNodeLabel()
		{
			String sLocalString = "";
			Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sLocalString, "RefreshRule");
			return sLocalString;
		}	
		
		/// <summary>
		/// Session keys used by the create dialog: whether Save was pressed at least once, and
		/// which tree node to refresh when the dialog closes.
		/// </summary>
		private const string SaveButtonPressedState = "EmployeeManager.SaveButton";
		private const string LastSelectedNodeState = "EmployeeManager.Tree.NodeId";

		/// <summary>
		/// Permission codes checked with CurrentUser.HasAccess before context-menu entries or tree
		/// nodes are offered.
		/// </summary>
		private const int ViewEmployeeAccessCode = 1499;
		private const int CreateEmployeeAccessCode = 1479;
		private const int DeleteEmployeeAccessCode = 1481;
		private const int UpdateEmployeeAccessCode = 1498;
		private const int ExpireEmployeeAccessCode = 1819;
		private const int LookupEmployeeAccessCode = 1501;
		private const int CreateDepartmentAccessCode = 1523;
		private const int DeleteDepartmentAccessCode = 1525;
		private const int ViewResourceManagerAccessCode = 9563;
		
		#endregion


		#region Tree Constants
		
		/// <summary>
		/// Control id of the tree; every tree command built by the helper methods targets it.
		/// </summary>
		private const string IDC_EMPLOYEE_TREE = "Tree1";

		private const string IDS_NODE_ROOT = "Root";
		private const string IDS_NODE_ROOT_TEXT = "Employees";

		/// <summary>
		/// Node-id prefixes. Each ends in a dot, and parsing code takes the key as the text after
		/// the first dot. Example: "Emp.1042" gives employee id "1042".
		/// </summary>
		private const string IDS_NODE_EMP = "Emp.";
		/// <summary>
		/// The employee child prefixes all begin with "Emp" but not with "Emp.", so
		/// StartsWith(IDS_NODE_EMP) tells the employee node apart from its children.
		/// </summary>
		private const string IDS_NODE_EMPQUAL = "EmpQuals.";
		private const string IDS_NODE_EMPJOBCLASSES = "EmpJobClasses.";
        private const string IDS_NODE_EMPAVAIL = "EmpAvail.";
        private const string IDS_NODE_EMPIMAGES = "EmpImages.";

		private const string IDS_NODE_DEPT = "Dept.";
		private const string IDS_NODE_SECT = "Sect.";

		private const string IDS_NODE_EMPRESMAN = "ResMan.";
		private const string IDS_NODE_RESEMP = "ResEmp.";
		private const string IDS_NODE_RESFEQ = "ResFleet.";
		private const string IDS_NODE_RESPEQ = "ResPlant.";
		private const string IDS_NODE_RESVEH = "ResVeh.";

		#endregion

		#endregion


		#region Properties

		protected override string PageUrl
		{
			get
			{
				return PagePath + "/" + cs_DefaultPage;
			}
		}
		
		/// <summary>
		/// Remembers the id of the grid that opened the availability child applet, so the callback
		/// can refresh that same grid; it reads as an empty string when nothing is stored.
		/// </summary>
		protected String CurrentGrid
		{
			get
			{
				String CurrGrid = (String)GetStateValue("CurrentGrid");

				if(CurrGrid != null)
					return CurrGrid;
				else 
					return "";			
			}
			set
			{
				SaveStateValue("CurrentGrid", value);
			}
		}

		#endregion


		#region Methods

		/// <summary>
		/// Records the default page as current before showing it, so InitialLoad will build the
		/// root of the tree on first load.
		/// </summary>
		public override Result InitView()
		{
			SaveStateValue("CurrentPage", cs_DefaultPage);
			return SetViewPage(PageUrl);
		}


		/// <summary>
		/// After the base defaults succeed, binds a fresh employee with an empty supervisor id, so
		/// the default page has a component to bind to.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result oResult = base.SetDefaultValues();
			
			if(oResult.IsSuccess)
			{
				IEmployee oEmployee = (IEmployee) NewComponent(cs_EmployeeMoniker);
				
				oEmployee.Supervisor.EmployeeID = "";
				
				CompList.Add(oEmployee, cs_EmployeeBind);
			}
			return oResult;
		}		
		

        /// <summary>
        /// Branches on the page recorded in state. The default page loads the root's children and
        /// shows the all-employee grid. The expire page pre-fills the date box with the employee's
        /// existing expire date, or the current time when none is set. The create page adjusts the
        /// SSN box to the configured storage mode. With no page recorded it does nothing and
        /// succeeds.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result oReturn = Result.Success;
            string oCurrentPage = (string)GetStateValue("CurrentPage");
            if (oCurrentPage != null)
            {
                if (oCurrentPage.Equals(cs_DefaultPage))
                {
                    oReturn = LoadChildNodes(IDS_NODE_ROOT);
                    UpdateInfoPanel(IDS_NODE_ROOT);
                }
                else if (oCurrentPage.Equals(cs_ExpireConfirmPage))
                {
                    EditBox oExpiredDateEb = (EditBox)FindControl("ebExpiredDate");
                    if (oExpiredDateEb != null)
                    {
                        IEmployee oEmployee = (IEmployee)CompList.GetByID(cs_EmployeeBind);
                        if (oEmployee != null && oEmployee.ExpireDate > DateTime.MinValue)
                            oExpiredDateEb.Text = oEmployee.ExpireDate.ToString();
                        else
                            oExpiredDateEb.Text = DateTime.Now.ToString();
                    }
                }
                else if (oCurrentPage.Equals("EmployeeCreateInfo.aspx"))
                {
                 
                    //Set up the SSN field
                    EditBox ssnEditBox = base.FindControl<EditBox>("ebSocialSecurityNumber");
                    if (ssnEditBox != null)
                    {
                        // "Last4" restricts the box to four digits and reveals the hint label;
                        // "None" disables it entirely. Any other setting leaves the control as the
                        // page declares it.
                        switch (Welririx.Core.ServerApplication.SysConfig.SSNDataType)
                        {
                            case "Last4":
                                ssnEditBox.MaskFormat = "";
                                ssnEditBox.FormatType = EditBox.TextFormats.Number;
                                ssnEditBox.MaxLength = 4;
                                Welririx.UI.Web.Controls.Label last4Label = base.FindControl<Welririx.UI.Web.Controls.Label>("ebShowLast4");
                                if (last4Label != null)
                                    last4Label.Visible = true;
                                break;
                            case "None":
                                ssnEditBox.MaskFormat = "";
                                ssnEditBox.FormatType = EditBox.TextFormats.Number;
                                ssnEditBox.Enabled = false;
                                ssnEditBox.DisabledCanEdit = false;
                                break;
                            default:
                               
                                break;
                        }
                    }
                   
                }
            }
            return oReturn;
        }

        /// <summary>
        /// Used when the view is loaded with an id. It shows the employee's default thumbnail and
        /// applies the same SSN box setup as the create page.
        /// </summary>
        protected override Result InitialLoad(string id)
        {
            Result oReturn = Result.Success;

            if (id != null)
            {
                //Handle Default Image
                Image oDefaultImage = (Image)FindControl("DefaultImage");
                if (oDefaultImage != null)
                {
                    IEmployee oEmp = (IEmployee)NewComponent(cs_EmployeeMoniker);
                    // The employee id is taken from the context data between the "sel:@Emp."
                    // marker (9 characters long) and the next "@;". Example: "sel:@Emp.77@;" gives
                    // "77".
                    string sContext = VContext.Data;
                    int idx = sContext.IndexOf("sel:@Emp.") + 9;
                    int endIndex = sContext.IndexOf("@;", idx);
                    oEmp.EmployeeID = sContext.Substring(idx, endIndex - idx);
                    oReturn = oEmp.LoadByID();
                    // The thumbnail is shown only when the employee was found.
                    if (oReturn.IsSuccess && !oReturn.IsNoDataFound)
                        oReturn = StaticMethods.ShowDefaultThumbnail(oEmp, oDefaultImage);
                }

                //Set up the SSN field
                EditBox ssnEditBox = base.FindControl<EditBox>("ebSocialSecurityNumber");
                if (ssnEditBox != null)
                {
                    switch (Welririx.Core.ServerApplication.SysConfig.SSNDataType)
                    {
                        case "Last4":
                            ssnEditBox.MaskFormat = "";
                            ssnEditBox.FormatType = EditBox.TextFormats.Number;
                            ssnEditBox.MaxLength = 4;
                            Welririx.UI.Web.Controls.Label last4Label = base.FindControl<Welririx.UI.Web.Controls.Label>("ebShowLast4");
                            if (last4Label != null)
                                last4Label.Visible = true;
                            break;
                        case "None":
                            ssnEditBox.MaskFormat = "";
                            ssnEditBox.FormatType = EditBox.TextFormats.Number;
                            ssnEditBox.Enabled = false;
                            ssnEditBox.DisabledCanEdit = false;
                            break;
                        default:

                            break;
                    }
               }
            }

            return oReturn;
        }


		/// <summary>
		/// Tells the framework that the default page is backed by the employee component under its
		/// bind name.
		/// </summary>
		public override Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();
			BusObjColl.Add(new BusObjPageItem(cs_DefaultPage, cs_EmployeeMoniker, cs_EmployeeBind));
			return Result.Success;
		}
		

		/// <summary>
		/// Drops the tree-node registry from the session along with this applet's page, action and
		/// grid state. The next visit therefore starts from a registry holding only the root.
		/// </summary>
		protected override void CleanUpStateSettings() 
		{
			base.CleanUpStateSettings();

			if(VContext.Session != null)
			{
				if(VContext.Session["htTreeNodeIds"] != null)
					VContext.Session.Remove("htTreeNodeIds");
			}
			
			ClearStateValue("CurrentPage");
			ClearStateValue("CurrentAction");
            ClearStateValue("CurrentGrid");
		}
		
		#region Select
		/// <summary>
		/// Opens the supervisor picker as a child applet; SystemPopupClosed handles its return.
		/// </summary>
		public Result SupervisorPopupSearch()
		{
			return CallChildApplet("Welririx.Resources.SupervisorPopupApplet", 
									new EventDelegate(SystemPopupClosed), new object[]{});
		}

        /// <summary>
        /// The first argument is parsed as an integer attachment key and applied to the bound
        /// employee.
        /// </summary>
        public Result SetDefaultAttachment(params object[] vals)
        {
            int key = int.Parse(vals[0].ToString());
            IEmployee oEmployee = (IEmployee)CompList.GetByID(cs_EmployeeBind);
            return StaticMethods.SetDefaultAttachment(oEmployee, key);
        }
		#endregion

		#region Create, Expire, Delete Employee
		
		#region Expire Employee
		
		/// <summary>
		/// The employee id is the text after the first dot of the acted-on node. The bound employee
		/// is replaced by a fresh component before loading, so no values from a previous selection
		/// remain. The page is recorded as the expire page before the modal opens, so InitialLoad
		/// fills in the date box.
		/// </summary>
		public Result ExpireEmployeeConfirmRule()
		{
			Result oReturn = Result.Success;
			TreeSelectionState stateActiveTreeNode = GetControlValue(IDC_EMPLOYEE_TREE) as TreeSelectionState;
            if (stateActiveTreeNode != null)
            {
                String NodeID = stateActiveTreeNode.ActionNodeId;
                String Emp_Id = NodeID.Substring(NodeID.IndexOf(".")+1);

                IEmployee oEmployee = (IEmployee)CompList.GetByID(cs_EmployeeBind);
                if (oEmployee != null)
                {
                    oReturn = CompList.Remove(oEmployee, cs_EmployeeBind);
                    oEmployee = (IEmployee)NewComponent(cs_EmployeeMoniker);
                    CompList.Add(oEmployee, cs_EmployeeBind);
                }
                else
                {
                    oEmployee = (IEmployee)NewComponent(cs_EmployeeMoniker);
                    CompList.Add(oEmployee, cs_EmployeeBind);
                }
                oEmployee.EmployeeID = Emp_Id;
                oReturn += oEmployee.Load();

                SaveStateValue("CurrentPage", cs_ExpireConfirmPage);
               
                oReturn += OpenModalWindow(PagePath + "/" + cs_ExpireConfirmPage, 350, 286,
                    LocalString("ExpireEmployeeConfirmation"));
            }

			return oReturn;
		}

		public Result ExpireConfirmCancelRule()
		{
			return CloseView(false);
		}
		/// <summary>
		/// Saves the bound employee and, only on success, closes the modal, naming DoExpireEmployee
		/// as the rule to run next. On failure the result is returned and the dialog stays open.
		/// </summary>
		public Result ExpireConfirmOKRule()
		{
			Result oReturn = Result.Success;
			IEmployee oEmp = (IEmployee) CompList.GetByID(cs_EmployeeBind);
			if (oEmp != null)
			{
				oReturn = StaticMethods.UpdateTransaction(oEmp);
			}
			
			return oReturn.IsSuccess ? CloseModalView("DoExpireEmployee") : oReturn;
		}

		/// <summary>
		/// Reloads the saved employee and refreshes the tree node it sits under. That node is the
		/// section node when both codes are set, the department node when only the department is
		/// set, and otherwise the root. A code that is empty or a single space counts as unset. The
		/// panel is blanked because the previously shown employee view no longer reflects the tree.
		/// </summary>
		public Result DoExpireEmployee()
		{
			Result oReturn = Result.Success;
			
			IEmployee oEmp = (IEmployee) CompList.GetByID(cs_EmployeeBind);
			if (oEmp != null)
			{
                oReturn = oEmp.LoadByKey();

                if (oReturn.IsSuccess)
                {
                    String sNodeId = IDS_NODE_ROOT;

                    if (oEmp.Department.Code.Length > 0 && !(oEmp.Department.Code.Equals(" ")))
                    {
                        if (oEmp.Section.Code.Length > 0 && !(oEmp.Section.Code.Equals(" ")))
                            sNodeId = String.Format("{0}{1}.{2}", IDS_NODE_SECT, oEmp.Department.Code, oEmp.Section.Code);
                        else
                            sNodeId = IDS_NODE_DEPT + oEmp.Department.Code;
                    }

                    // The child nodes are reloaded only if the reset succeeded. ResetNode returns
                    // NoDataFound for a node the client was never sent.
                    oReturn += ResetNode(sNodeId);

                    if (oReturn.IsSuccess)
                        LoadChildNodes(sNodeId);

                    oReturn += SwapView(cs_MainContainer, PagePath + "/Blank.ascx");


                }
			}
			
			return oReturn;
		}

		#endregion

		#region Create Employee

		/// <summary>
		/// Starts the create dialog from the acted-on node. It clears the saved flag and remembers
		/// the node, so closing without saving does not refresh the tree.
		/// </summary>
		public Result CreateEmployeeRule()
		{
			Result oReturn = Result.Success;
			
			TreeSelectionState stateActiveTreeNode = GetControlValue(IDC_EMPLOYEE_TREE) as TreeSelectionState;
			if (stateActiveTreeNode != null)
			{
				SaveStateValue(SaveButtonPressedState, false);
				SaveStateValue(LastSelectedNodeState, stateActiveTreeNode.ActionNodeId);
			
				oReturn = CreateEmployeeDialog(stateActiveTreeNode.ActionNodeId);
			}

			return oReturn;
		}
		

		/// <summary>
		/// Prepares the bound employee for the node and opens the create page, recording it as
		/// current so InitialLoad sets up the SSN box.
		/// </summary>
		public Result CreateEmployeeDialog(String sNodeId)
		{
			Result oReturn = Result.Success;
			
			oReturn = CreateAndInitializeEmployeeComponent(sNodeId);
			if (oReturn.IsSuccess)
			{
				SaveStateValue("CurrentPage", "EmployeeCreateInfo.aspx");
					
				oReturn = OpenModalWindow(PagePath + "/EmployeeCreateInfo.aspx", 680, 516, LocalString("CreateEmployee"));
			}
			
			return oReturn;
		}
		
		/// <summary>
		/// Replaces the bound employee with a fresh one and presets fields from the node. A
		/// department node sets the department. A section node sets both codes, using the same
		/// parsing as the panel code. An employee node copies department, section, supervisor,
		/// rates and role flags from that employee, so "Create Employee Based on" starts from a
		/// copy. A root or unknown node leaves the fields empty.
		/// </summary>
		private Result CreateAndInitializeEmployeeComponent(String sNodeId)
		{
			Result oReturn = Result.Success;
	
			IEmployee oEmployee = (IEmployee) CompList.GetByID(cs_EmployeeBind);
			if (oEmployee != null)
			{
				oReturn = CompList.Remove(oEmployee, cs_EmployeeBind);
				oEmployee = (IEmployee) NewComponent(cs_EmployeeMoniker);
				CompList.Add(oEmployee, cs_EmployeeBind);
			}
			else
			{
				oEmployee = (IEmployee) NewComponent(cs_EmployeeMoniker);
				CompList.Add(oEmployee, cs_EmployeeBind);
			}
			oEmployee.Supervisor.EmployeeID = "";
			
			if (sNodeId.StartsWith(IDS_NODE_DEPT))
			{
				oEmployee.Department.Code = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
			}
			else if (sNodeId.StartsWith(IDS_NODE_SECT))
			{
				oEmployee.Section.Code = sNodeId.Substring(sNodeId.LastIndexOf(".") + 1);
				// Department length is the id length minus the section code and the six characters
				// "Sect." plus the separating dot. Example: "Sect.D1.S2" has length 10 and section
				// "S2", so 10 - 2 - 6 = 2 characters from index 5 gives "D1".
				oEmployee.Department.Code = sNodeId.Substring(sNodeId.IndexOf(".") + 1, sNodeId.Length - oEmployee.Section.Code.Length - 6);
			}
			else if (sNodeId.StartsWith(IDS_NODE_EMP))
			{
				IEmployee oInputEmployee = (IEmployee) NewComponent(cs_EmployeeMoniker);
				oInputEmployee.EmployeeID = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
				oReturn = oInputEmployee.LoadByID();
				if (oReturn.IsSuccess)
				{
					oEmployee.Section.Code = oInputEmployee.Section.Code;
					oEmployee.Department.Code = oInputEmployee.Department.Code;
					oEmployee.Supervisor.EmployeeID = oInputEmployee.Supervisor.EmployeeID;
					oEmployee.BenefitRate = oInputEmployee.BenefitRate;
					oEmployee.HourlyRate = oInputEmployee.HourlyRate;
					oEmployee.IsInspector = oInputEmployee.IsInspector;
					oEmployee.IsSupervisor = oInputEmployee.IsSupervisor;
					oEmployee.IsCrewLeader = oInputEmployee.IsCrewLeader;
				}
				else
				{	
					// When the template employee cannot be loaded, a warning with its id is added.
					// The new employee keeps only whatever the node parsing already set.
					String sResult = "";
					Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sResult, this, "LoadEmployeeID", new String[]
						{oInputEmployee.EmployeeID});
                    oReturn.Add(Welririx.Core.ResultCodes.Created, ResultSeverity.Warning, sResult);
				}
			}
			
			return oReturn;
		}
		public Result CreateEmployeeSaveRule()
		{
			return SaveEmployee(false);
		}
		
		public Result CreateEmployeeSaveAndCloseRule()
		{
			return SaveEmployee(true);
		}

		/// <summary>
		/// Department and section codes are copied before Inquire, and these copies choose the tree
		/// node once the add succeeds. Inquire finding a record means the entered id is taken, so
		/// the ID box gets a validation message and nothing is saved. Child applets must validate
		/// at Information severity before the add is attempted.
		/// </summary>
		private Result SaveEmployee(bool closeDialog)
		{
			Result oReturn = Result.Success;

			IEmployee oEmployee = (IEmployee)CompList.GetByID(cs_EmployeeBind);

			//Inquire for existing employee.
			String sDeptCode = oEmployee.Department.Code;
            String sSectCode = oEmployee.Section.Code;
			oReturn = oEmployee.Inquire();


            if (oReturn.IsSuccess && !oReturn.IsNoDataFound)
            {
                oReturn = Page.AddCommand(new CmdSetValidationMsg("ebEmployeeID", LocalString("IDAlreadyTaken", new string[] { oEmployee.EmployeeID })));
                return oReturn;
            }


			if (!ValidatePageControls()) return oReturn;
			
			oReturn = ValidateChildApplets();
			if (!oReturn.IsSuccess || oReturn.Severity != ResultSeverity.Information) return oReturn;

    		//Make sure the contact is to be added.
	        oEmployee.Contact.Identity.IdentityKey = 0;

			// A duplicate federal tax id failure is reported on the SSN box, not as a general
			// error.
			oReturn = oEmployee.AddTransaction();
			if (!oReturn.IsSuccess)
            {
                if (oReturn.Code == ResultCodes.DuplicateFederalTaxID)
                {
                    oReturn = SetValidationMessage("ebSocialSecurityNumber", LoadLocalString("FederalTaxIdAlreadyExists"));
                }
				return oReturn;
            }
		
		
			//insert a new node depending on where in the tree we are
		
			String sNodeId = "";

            // Picks the deepest node the client already has for the new employee: the section node
            // if it is registered, else the department node, else the root. Example: department
            // "D1" with section "S2", where only "Dept.D1" was expanded, refreshes "Dept.D1".
            if (sDeptCode.Length > 0)
            {
                if (sSectCode.Length > 0)
                {
                    sNodeId = String.Format("{0}{1}.{2}", IDS_NODE_SECT, sDeptCode, sSectCode);
                    if (!htHasNodeId(sNodeId))
                    {
                        // Section not in tree, try department node.
                        if (htHasNodeId(IDS_NODE_DEPT + sDeptCode))
                        {
                            sNodeId = IDS_NODE_DEPT + sDeptCode;
                        }
                        else
                        {
                            // Department not in tree, show root.
                            sNodeId = IDS_NODE_ROOT;
                        }
                    }
                }
                else
                {
                    sNodeId = IDS_NODE_DEPT + sDeptCode;
                    if (!htHasNodeId(sNodeId))
                    {
                        // Department not in tree, show root.
                        sNodeId = IDS_NODE_ROOT;
                    }
                }
            }
            else
            {
                // No department, show root.
                sNodeId = IDS_NODE_ROOT;
            }

            if (closeDialog)
            {
                // Closing names RefreshNodeRule with the chosen node, which reloads that node's
                // children and the info panel.
                CloseModalView(RefreshNodeRuleName, sNodeId);						
            }
            else
            {
                // Staying open clears the dirty state and sets the flags that
                // CreateEmployeeCloseRule reads later. It then binds a new blank employee preset
                // for the same node, so the next entry inherits department and section. oEmployee
                // still refers to the saved record, so the message shows its id and name.
                this.IsClean = true;
                this.PageValidationMode = PageValidationMode.None;
                SaveStateValue(SaveButtonPressedState, true);
                SaveStateValue(LastSelectedNodeState, sNodeId);

                CreateAndInitializeEmployeeComponent(sNodeId);
                String sEmpInfo = "Employee ID: '" + oEmployee.EmployeeID + "' Name: '" + oEmployee.Name + "'";
                Page.AddCommand(new CmdSetPageLevelMsg(LoadLocalString("EmployeeSaved"), sEmpInfo,true));
            }
    		
			return oReturn;
		}

		/// <summary>
		/// Refreshes the remembered node only if Save was pressed during this dialog; otherwise the
		/// modal closes with no tree refresh. Missing state values fall back to not saved and the
		/// root node.
		/// </summary>
		public Result CreateEmployeeCloseRule()
		{
			Result oReturn = Result.Success;
            bool bHasSaved = (bool)(GetStateValue(SaveButtonPressedState) ?? false);
            String sNodeId = (string)(GetStateValue(LastSelectedNodeState) ?? IDS_NODE_ROOT);
            if (bHasSaved)
                oReturn = CloseModalView(RefreshNodeRuleName, sNodeId);
            else
                oReturn = CloseModalView(false);

			return oReturn;
		}


		#endregion
		
		#region Load Employee Tree
		/// <summary>
		/// Any exception while loading children becomes a localized warning added to the result; it
		/// is not passed on.
		/// </summary>
		public Result LoadChildrenRule()
		{
			Result oReturn = Result.Success;
			try
			{
				TreeSelectionState stateActiveTreeNode = GetControlValue(IDC_EMPLOYEE_TREE) as TreeSelectionState;
				if (stateActiveTreeNode != null)
				{
					oReturn = LoadChildNodes(stateActiveTreeNode.ActionNodeId);
				}
			}
			catch (System.Exception)
			{
				String sResult = "";
				Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sResult, this, "LoadChildNodes");
				oReturn.Add(Welririx.Core.ResultCodes.Created, ResultSeverity.Warning, sResult);
			}
			return oReturn;
		}
		#endregion
		

		#region Delete Department
		/// <summary>
		/// The department code is the text after the first dot. The menu entry for this rule is
		/// only added to department nodes that had no employees (see LoadSectionNodes). After a
		/// successful delete the whole root level is rebuilt.
		/// </summary>
		public Result DeleteDepartmentRule()
		{
			Result oReturn = Result.Success;
			
			//get the current selected node in the treeView
			TreeSelectionState stateActiveTreeNode = GetControlValue(IDC_EMPLOYEE_TREE) as TreeSelectionState;
			if (stateActiveTreeNode != null)
			{
				String sNodeId = stateActiveTreeNode.ActionNodeId;
				
				IDepartment oDepartment = (IDepartment) NewComponent("Welririx.Resources.Department");
				oDepartment.Code = sNodeId.Substring(sNodeId.IndexOf(".") + 1);

				oReturn = oDepartment.Load();

				if (oReturn.IsSuccess && !oReturn.IsNoDataFound)
				{
					oReturn = StaticMethods.DeleteTransaction(oDepartment);

					if (oReturn.IsSuccess)
					{
						//refresh the tree
						oReturn = LoadChildNodes(IDS_NODE_ROOT);
					}
				}
			}
			
			return oReturn;
		}
		#endregion

		#region Refresh Tree
		/// <summary>
		/// With no tree selection state it returns NoDataFound and does nothing.
		/// </summary>
		public Result RefreshNodeRule()
		{
			TreeSelectionState stateActiveTreeNode = GetControlValue(IDC_EMPLOYEE_TREE) as TreeSelectionState;
			if (stateActiveTreeNode != null)
				return LoadChildNodes(stateActiveTreeNode.ActionNodeId);
            return Result.NoDataFound;
		}

        /// <summary>
        /// Called with a node id, typically after a modal closes. It reloads that node's children
        /// and, if that works, refreshes the panel for the tree's current selection.
        /// </summary>
        public Result RefreshNodeRule(String sNodeId)
        {
            Result oReturn = this.LoadChildNodes(sNodeId);
            if (oReturn.IsSuccess)
                oReturn = this.OnClickNodeRule();
            return oReturn;
        }

		#endregion

		#region Update Info Panel
		public Result OnClickNodeRule()
		{
			Result oReturn = Result.Success;
			
			TreeSelectionState stateActiveTreeNode = GetControlValue(IDC_EMPLOYEE_TREE) as TreeSelectionState;
			if (stateActiveTreeNode != null)
				oReturn = UpdateInfoPanel(stateActiveTreeNode.ActionNodeId);
			
			return oReturn;
		}
		#endregion
		
		#region Open Employee Viewer
		
		/// <summary>
		/// Any node id starting with "Emp" opens the viewer for the id after the first dot, so an
		/// employee's child nodes open the same employee. Exceptions are shown in an error box and
		/// the result stays a success.
		/// </summary>
		public Result OpenEmployeeViewerRule()
		{
			Result oReturn = Result.Success;

			try
			{
				TreeSelectionState stateActiveTreeNode = GetControlValue(IDC_EMPLOYEE_TREE) as TreeSelectionState;
				if (stateActiveTreeNode != null)
				{
					String sNodeId = stateActiveTreeNode.ActionNodeId;
					if (sNodeId.IndexOf("Emp") == 0)

					{
						String Emp_Id  = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
					
						oReturn = VisualApplet.CallEventProc( null, "Welririx.Resources.EmployeeViewerApplet", "InitView", null, null,
							Page, new EventDelegate(ReturnFromEmployeeViewer), Emp_Id);
					}
				}
			}
			catch (System.Exception e)
			{
				OpenErrorBox(e);
			}		

			return oReturn;
		}
		
		/// <summary>
		/// After the viewer returns, the root is reloaded, since the employee may have moved or
		/// been renamed.
		/// </summary>
		public Result ReturnFromEmployeeViewer(params object[] args)
		{
			return RefreshNodeRule(IDS_NODE_ROOT);
		}

		#endregion

		#region Grid Events
		/// <summary>
		/// Only the first key in the grid's deleted-key list is deleted, as an employee id.
		/// </summary>
		public Result DeleteEmployeeRule()
		{
			Result oReturn = Result.Success;
			Object oEmpGrid = GetControlValue(VContext.SourceID);
			if(oEmpGrid is GridState)
			{
                GridState gridState = (GridState)oEmpGrid;
                ArrayList alDeletedKeys = gridState.DeletedKeys;
				IEmployee oEmp = (IEmployee)NewComponent(cs_EmployeeMoniker);
				oEmp.EmployeeID = alDeletedKeys[0].ToString();
				oReturn = StaticMethods.DeleteTransaction(oEmp);
			}
			return oReturn;
		}
		
		/// <summary>
		/// Copies the posted grid values from the source grid onto the bound employee.
		/// </summary>
		public Result FromGridRule()
		{
			return StaticMethods.FromGrid(CompList.GetByID(cs_EmployeeBind),
				StaticMethods.GridState(GetControlValue(VContext.SourceID)), VContext, true);
		}
	
		#region Availability
		/// <summary>
		/// Records which grid asked, so UpdateAvailabilityDelegate refreshes the same one. The
		/// child applet receives an attribute-style argument string naming the action and employee
		/// id.
		/// </summary>
		public Result OpenAvailabilityRule()
		{
			Result oReturn = Result.Success;
			CurrentGrid = VContext.SourceID;				

			IEmployee oEmployee = (IEmployee)CompList.GetByID(cs_EmployeeBind);
			
			if(oEmployee != null)
			{
				String sUrl = "action='add' empid='" + oEmployee.EmployeeID + "'";
				oReturn = CallChildApplet("Welririx.Resources.EmployeeAvailabilityApplet", 
					new EventDelegate(UpdateAvailabilityDelegate), sUrl);
			}

			return oReturn;
		}
		/// <summary>
		/// The first argument is the availability key being edited.
		/// </summary>
		public Result EditAvailabilityRule(params object[] args)
		{
			Result oReturn = Result.Success;

			CurrentGrid = VContext.SourceID;				

			String sUrl = "action='edit' key='" + args[0] + "'";
			
			oReturn = CallChildApplet("Welririx.Resources.EmployeeAvailabilityApplet", 
				new EventDelegate(UpdateAvailabilityDelegate), sUrl);
			
			return oReturn;

		}

		/// <summary>
		/// Callback from the availability applet. It acts only when the first returned object is an
		/// availability and an employee is bound. It then reloads the employee's availabilities and
		/// refreshes the grid recorded in CurrentGrid.
		/// </summary>
		public Result UpdateAvailabilityDelegate(params object[] objects)
		{
			Result oResult = Result.Success; 
			
			if (objects != null && objects.Length > 0)
			{
				if (objects[0] is IAvailability)
				{
					IAvailability oTheAvailability = (IAvailability)objects[0];
			
					if(oTheAvailability != null)
					{
						IEmployee oEmployee = (IEmployee)CompList.GetByID(cs_EmployeeBind);
				
						if(oEmployee != null)
						{
							Object oAvailGrid = GetControlValue(GetDecoratedName(CurrentGrid));
							
							if(oAvailGrid is GridState)
							{
								oResult += oEmployee.Availabilities.Load();
								((GridState)oAvailGrid).Refresh(true);
							}	
						}
					}
				}
			}
			return oResult;
		}
		
		
		/// <summary>
		/// Deletes the first deleted key from the grid, cast to int. The employee is re-inquired so
		/// the collection is current; the matching availability is removed from the collection and
		/// deleted. The loop stops at the first match, and nothing happens when no key matches.
		/// </summary>
		public Result DeleteAvailabilityRule()
		{
			Result oReturn = Result.Success;
			Object oAvailGrid = GetControlValue(VContext.SourceID);

			if(oAvailGrid is GridState)
			{
                GridState gridState = (GridState)oAvailGrid;
                ArrayList alDeletedKeys = gridState.DeletedKeys;
				
                if (alDeletedKeys.Count > 0)
				{
					IEmployee oEmployee = (IEmployee)CompList.GetByID(cs_EmployeeBind);
					if(oEmployee != null)
					{
						int iAvailKey = (int)alDeletedKeys[0];

						oReturn = oEmployee.Inquire();
						if (oReturn.IsSuccess && !oReturn.IsNoDataFound)
						{
							for(int i = 0; i < oEmployee.Availabilities.Count; i++)
							{
								IAvailability oAvailability = oEmployee.Availabilities[i];
								if (oAvailability.ResourceAvailabilityKey == iAvailKey)
								{
									oReturn += oEmployee.Availabilities.RemoveAt(i);
									oReturn += oAvailability.DeleteTransaction();
									break;
								}
							}
						}
					}
				}
			}
			
			return oReturn;
		}
		#endregion
		#endregion

		#endregion
		

		#endregion

		#region Helper Methods

		/// <summary>
		/// Shows the panel for a node. Root, department and section nodes reuse the shared employee
		/// collection, cleared first, and show it in the grid. Employee nodes and their children
		/// bind the employee and swap in the matching control. Resource-manager children host a
		/// child applet for the employee. An exception opens an error box and returns the result
		/// reached so far.
		/// </summary>
		private Result UpdateInfoPanel(String sNodeId)
		{
			Result lResult = Result.Success;
			try
			{
				IEmployeeCollection oEmployees = (IEmployeeCollection) CompList.GetByID(cs_EmployeesBind);
				
				if (oEmployees != null)
				{
					oEmployees.Clear();
				}
				else
				{
					oEmployees = (IEmployeeCollection) NewComponent(cs_EmployeesMoniker);
					CompList.Add(oEmployees, cs_EmployeesBind);
				}
				
				
				if (sNodeId.StartsWith(IDS_NODE_ROOT))
				{
					// The root grid loads every employee, with MaxCollectionRecords set to 0
					// before loading.
					oEmployees.MaxCollectionRecords = 0;
					lResult = oEmployees.Load();
					lResult += SwapView(cs_MainContainer, PagePath + "/EmployeeGrid.ascx");
				}
				else if (sNodeId.StartsWith(IDS_NODE_DEPT))
				{
					String sDeptCode = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
					lResult = oEmployees.LoadByDepartment(sDeptCode);
					lResult += SwapView(cs_MainContainer, PagePath + "/EmployeeGrid.ascx");
				}
				else if (sNodeId.StartsWith(IDS_NODE_SECT))
				{
					String sSectCode = sNodeId.Substring(sNodeId.LastIndexOf(".") + 1);
					String sDeptCode = sNodeId.Substring(sNodeId.IndexOf(".") + 1, sNodeId.Length - sSectCode.Length - 6);
					lResult = oEmployees.LoadBySection(sDeptCode, sSectCode);
					lResult += SwapView(cs_MainContainer, PagePath + "/EmployeeGrid.ascx");
				}
				else if (sNodeId.StartsWith("Emp"))
				{
					String sEmployeeNum = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
					IEmployee oEmployee = null;
					IEmployee oInputEmployee = (IEmployee) CompList.GetByID(cs_EmployeeBind);
					if (oInputEmployee != null)
					{
						if (oInputEmployee.EmployeeID != sEmployeeNum)
						{
							lResult = CompList.Remove(oInputEmployee, cs_EmployeeBind);
				
							oInputEmployee = (IEmployee) NewComponent(cs_EmployeeMoniker);
							CompList.Add(oInputEmployee, cs_EmployeeBind);
							oInputEmployee.EmployeeID = sEmployeeNum;
							oInputEmployee.LoadByKey();
						}
						oEmployee = oInputEmployee;
					}
					else
					{
						oEmployee = (IEmployee) NewComponent(cs_EmployeeMoniker);
						oEmployee.EmployeeID = sEmployeeNum;
						oEmployee.LoadByKey();
						CompList.Add(oEmployee, cs_EmployeeBind);
					}

					
					// The inner checks then pick the control. "Emp." matches only the employee
					// node itself, because the child prefixes have no dot after "Emp".
					if (sNodeId.StartsWith(IDS_NODE_EMP))
					{
						lResult = SwapView(cs_MainContainer, PagePath + "/EmployeeInfo.ascx");
					}
					else if(sNodeId.StartsWith(IDS_NODE_EMPQUAL))
					{
						lResult = SwapView(cs_MainContainer, PagePath + "/EmployeeQualifications.ascx");
					}
					else if(sNodeId.StartsWith(IDS_NODE_EMPJOBCLASSES))
					{
						lResult = SwapView(cs_MainContainer, PagePath + "/EmployeeJobClassifications.ascx");
					}
					else if(sNodeId.StartsWith(IDS_NODE_EMPAVAIL))
					{
						lResult = SwapView(cs_MainContainer, PagePath + "/EmployeeAvailability.ascx");
					}
					else if (sNodeId.StartsWith(IDS_NODE_EMPIMAGES))
					{
						lResult = SwapView(cs_MainContainer, PagePath + "/EmployeeAttachments.ascx");
					}
				}

				else if (sNodeId.StartsWith(IDS_NODE_EMPRESMAN))
				{
					lResult = SwapView(cs_MainContainer, PagePath + "/Blank.ascx");
				}
				else if (sNodeId.StartsWith(IDS_NODE_RESEMP))
				{
					String Emp_Id = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
					lResult = AddChildAppletEx( null, "Welririx.Resources.ResourceEmployeesApplet",
						cs_MainContainer, null, Emp_Id);
				}
				else if (sNodeId.StartsWith(IDS_NODE_RESFEQ))
				{
					String Emp_Id = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
					lResult = AddChildAppletEx( null, "Welririx.Resources.ResourceFleetEquipmentApplet",
						cs_MainContainer, null, Emp_Id);
				}
				else if (sNodeId.StartsWith(IDS_NODE_RESPEQ))
				{
					String Emp_Id = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
					lResult = AddChildAppletEx( null, "Welririx.Resources.ResourcePlantEquipmentApplet",
						cs_MainContainer, null, Emp_Id);
				}
				else if (sNodeId.StartsWith(IDS_NODE_RESVEH))
				{
					String Emp_Id = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
					lResult = AddChildAppletEx( null, "Welririx.Resources.ResourceVehiclesApplet",
						cs_MainContainer, null, Emp_Id);
				}

			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return lResult;
		}

		/// <summary>
		/// Returns the localized string for the id, formatted with any arguments. The result is
		/// built through this applet's LoadLocalString.
		/// </summary>
		private String LocalString(String id, params String[] args)
		{
			String sLocalStr = "";
			LoadLocalString(ref sLocalStr, id, args);
			return sLocalStr;
		}
		
		/// <summary>
		/// Builds the children of a node by queuing tree commands. The root gets all departments,
		/// then employees whose department code is a single space, sorted by last, first and middle
		/// name. A department gets its sections and its employees with no section. A section gets
		/// its employees. An employee gets its fixed child nodes, and a resource-manager node gets
		/// its resource children. Other prefixes add nothing.
		/// </summary>
		public Result LoadChildNodes(String sNodeId)
		{
			Result lResult = Result.Success;
			try
			{
				IEmployeeCollection oEmployees = (IEmployeeCollection) NewComponent(cs_EmployeesMoniker);

				if (sNodeId.StartsWith(IDS_NODE_ROOT))
				{
					lResult = LoadDepartmentNodes(sNodeId);

					if (lResult.IsSuccess)
					{
						// A single space, not an empty string, marks an employee with no
						// department here.
						lResult = oEmployees.Load(emp => emp.Department.Code == " ",
							emp => emp.Contact.Identity.LastName,
							emp => emp.Contact.Identity.FirstName,
							emp => emp.Contact.Identity.MiddleName);
						lResult += LoadEmployeeNodes(oEmployees, IDS_NODE_ROOT);
					}
				}
				else if (sNodeId.IndexOf(IDS_NODE_DEPT) == 0)
				{
					String sDeptCode = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
					lResult = LoadSectionNodes(oEmployees, sNodeId, sDeptCode);
				}
				else if (sNodeId.IndexOf(IDS_NODE_SECT) == 0)
				{
					String sSectCode = sNodeId.Substring(sNodeId.LastIndexOf(".") + 1);
					String sDeptCode = sNodeId.Substring(sNodeId.IndexOf(".") + 1, sNodeId.Length - sSectCode.Length - 6);
					lResult = LoadEmployeeNodes(sNodeId, sDeptCode, sSectCode);
				}
				else if (sNodeId.IndexOf(IDS_NODE_EMP) == 0)
				{
					String Emp_Id = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
					lResult = LoadEmployeeNode(sNodeId, Emp_Id);
				}
				else if (sNodeId.IndexOf(IDS_NODE_EMPRESMAN) == 0)
				{
					String Emp_Id = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
					lResult = LoadResourceManagerNode(sNodeId, Emp_Id);
				}
			}
			catch (System.Exception e)
			{
				VisualApplet.OpenErrorBox(e, VContext.Page);
			}
			return lResult;
		}
		
		/// <summary>
		/// Clears the node on the client when it is registered, then adds one node per department,
		/// ordered by description.
		/// </summary>
		private Result LoadDepartmentNodes(String sNodeId)
		{
			Result lResult = ResetNode(sNodeId);

			//Load Department Tree
			IDepartmentCollection oDepartments = (IDepartmentCollection) NewComponent("Welririx.Resources.DepartmentCollection");
			if (oDepartments != null)
			{
				lResult = oDepartments.Load(dep => dep.Description);
				foreach (IDepartment oDepartment in oDepartments)
				{
					AddDepartmentNode(oDepartment, sNodeId);
				}
			}
			
			return lResult;
		}

		/// <summary>
		/// The collection passed in from LoadChildNodes is new, so it is normally empty and gets
		/// loaded by department here. If the reset found no registered node, the department node is
		/// first added under it. An empty department is marked as having no children, and users
		/// with delete rights get a Delete Department entry on it.
		/// </summary>
		private Result LoadSectionNodes(IEmployeeCollection employees, String sNodeId, String sDeptCode)
		{
			Result lResult = ResetNode(sNodeId);
			if (employees.Count == 0)
			{
				employees.EmployeeID = "";
				employees.LoadByDepartment(sDeptCode);
			}
	
			if (employees.Count > 0)
			{
				if (lResult.IsNoDataFound)
				{
					AddDepartmentNode(sDeptCode, sNodeId);
				}

				ISectionCollection oSections = employees.Sections;
				if (oSections.Count > 0)
				{
					foreach (ISection oSection in oSections)
					{
						AddSectionNode(oSection, sNodeId, sDeptCode);
					}
				}

				foreach (IEmployee oEmployee in employees)
				{
					// Employees whose section code is a single space sit directly under the
					// department; the others appear under their section nodes.
					if (oEmployee.Section.Code == " ")
					{
						AddEmployeeNode(oEmployee, sNodeId);
					}
				}
			}
			else
			{
				lResult = NoMoreTreeNodes(sNodeId);
				if(CurrentUser.HasAccess(DeleteDepartmentAccessCode))
				{
					MenuCommandCollection menu = new  MenuCommandCollection();
					menu.Add(new MenuCommand(DeleteDepartmentRuleLabel, DeleteDepartmentRuleName));
					AddTreeContextMenu(sNodeId, false, menu);
				}

			}
			return lResult;
		}
		
		/// <summary>
		/// Loads the section's employees. If the section node was not yet on the client (reset gave
		/// NoDataFound), the missing department node under root and section node under it are added
		/// first, so the employees have a parent. An empty section is reset and, if it was
		/// registered, marked as having no more children.
		/// </summary>
		private Result LoadEmployeeNodes(String sNodeId, String sDeptCode, String sSectCode)
		{
			IEmployeeCollection oEmployees = (IEmployeeCollection) NewComponent(cs_EmployeesMoniker);
			Result lResult = oEmployees.LoadBySection(sDeptCode, sSectCode);
			if (lResult.IsSuccess && !lResult.IsNoDataFound)
			{
				lResult = ResetNode(sNodeId);
				if (lResult.IsNoDataFound)
				{
					if (htHasNodeId(IDS_NODE_DEPT + sDeptCode) == false)
					{
						lResult += AddDepartmentNode(sDeptCode, IDS_NODE_ROOT);
					}
					if (htHasNodeId(IDS_NODE_SECT + sDeptCode + "." + sSectCode) == false)
					{
						lResult += AddSectionNode(sSectCode, IDS_NODE_DEPT + sDeptCode, sDeptCode);
					}
				}
				lResult += LoadEmployeeNodes(oEmployees, sNodeId);
			}
			else
			{
				lResult = ResetNode(sNodeId);
				if (lResult.IsNoDataFound == false)
				{
					lResult = NoMoreTreeNodes(sNodeId);
				}
			}
			return lResult;
		}
		
		/// <summary>
		/// Starts from NoDataFound, so an empty collection yields NoDataFound and not Success.
		/// </summary>
		private Result LoadEmployeeNodes(IEmployeeCollection employees, String sNodeId)
		{
			Result lResult = Result.NoDataFound;
			
			foreach (IEmployee oEmployee in employees)
			{
				lResult += AddEmployeeNode(oEmployee, sNodeId);
			}
		
			return lResult;
		}

		/// <summary>
		/// Adds the department node only when the code loads; otherwise the load result is returned
		/// and no node is added.
		/// </summary>
		private Result AddDepartmentNode(String sDeptCode, String sNodeId)
		{
			Result lResult;
			IDepartment oDepartment = (IDepartment) NewComponent("Welririx.Resources.Department");
			oDepartment.Code = sDeptCode;
			lResult = oDepartment.LoadByKey();
			if (lResult.IsSuccess && !lResult.IsNoDataFound)
			{
				lResult += AddDepartmentNode(oDepartment, sNodeId);
			}
			return lResult;
		}

		/// <summary>
		/// Adds the section node only when the section loads by its code.
		/// </summary>
		private Result AddSectionNode(String sSectCode, String sNodeId, String sDeptCode)
		{
			Result lResult;
			ISection oSection = (ISection) NewComponent("Welririx.Resources.Section");
			oSection.Code = sSectCode;
			lResult = oSection.LoadByKey();
			if (lResult.IsSuccess && !lResult.IsNoDataFound)
			{
				lResult += AddSectionNode(oSection, sNodeId, sDeptCode);
			}
			return lResult;
		}

		/// <summary>
		/// Reloads the employee by id to get the name. With neither first nor last name, it shows
		/// "&lt;id&gt; (No Name)" and the create entry reads "Create Employee Based on this". Open
		/// is always offered; create and expire depend on the user's rights. The result of the
		/// reload is replaced by the add result.
		/// </summary>
		private Result AddEmployeeNode(IEmployee oEmployee, String sNodeId)
		{
			// create the parent node
			String sNodeIdSub = IDS_NODE_EMP + oEmployee.EmployeeID;

			String sDescription, sBasedOnName;
			Result lResult = oEmployee.LoadByID();
			if (oEmployee.Contact.Identity.FirstName.Length > 0 || 
				oEmployee.Contact.Identity.LastName.Length > 0)
			{
				sDescription = oEmployee.Name;
				sBasedOnName = sDescription;
			}
			else
			{
				sDescription = oEmployee.EmployeeID + " (No Name)";
				sBasedOnName = "this";
			}

			TreeNodeWeb TreeNode = new TreeNodeWeb(sNodeIdSub, sDescription);
			TreeNode.IconUrl = "page";

			TreeNode.ContextMenu.Add(new MenuCommand(OpenEmployeeRuleLabel, OpenEmployeeRuleName));
						
			if(CurrentUser.HasAccess(CreateEmployeeAccessCode))
				TreeNode.ContextMenu.Add(new MenuCommand(
					"Create Employee Based on " + sBasedOnName, 
					CreateEmployeeRuleName));

			if(CurrentUser.HasAccess(ExpireEmployeeAccessCode))
				TreeNode.ContextMenu.Add(new MenuCommand(ExpireEmployeeRuleLabel, 
					ExpireEmployeeRuleName));
			lResult = AddTreeNode(sNodeId, TreeNode);
			return lResult;
		}

		/// <summary>
		/// Uses "&lt;code&gt; (&lt;localized NoDescription&gt;)" as the text when the department
		/// has no description. Only the create entry is offered, and only to users with create
		/// rights.
		/// </summary>
		private Result AddDepartmentNode(IDepartment dept, String sNodeId)
		{
			String sNodeIdSub = IDS_NODE_DEPT + dept.Code;
			String sDescription;
			if (dept.Description.Length > 0)
			{
				sDescription = dept.Description;
			}
			else
			{
				sDescription = dept.Code + " (" + LocalString("NoDescription") + ")";
			}

			TreeNodeWeb TreeNode = new TreeNodeWeb(sNodeIdSub, sDescription);
			TreeNode.IconUrl = "folder";

				
			if(CurrentUser.HasAccess(CreateEmployeeAccessCode))
				TreeNode.ContextMenu.Add(new MenuCommand(CreateEmployeeRuleLabel, 
					CreateEmployeeRuleName));

			return AddTreeNode(sNodeId, TreeNode);
		}

		/// <summary>
		/// A section whose code is a single space means "no section"; no node is added and
		/// NoDataFound is returned.
		/// </summary>
		private Result AddSectionNode(ISection section, String sNodeId, String sDeptCode)
		{
			Result oReturn = Result.NoDataFound;
			
			if (section.Code != " ")
			{
				String sDescription;

				String sNodeIdSub = IDS_NODE_SECT + sDeptCode + "." + section.Code;
				if (section.Description.Length > 0)
				{
					sDescription = section.Description;
				}
				else
				{
					sDescription = section.Code + " (" + LocalString("NoDescription") + ")";
				}

				TreeNodeWeb TreeNode = new TreeNodeWeb(sNodeIdSub, sDescription);
				TreeNode.IconUrl = "folder";
					
				if(CurrentUser.HasAccess(CreateEmployeeAccessCode))
					TreeNode.ContextMenu.Add(new MenuCommand(CreateEmployeeRuleLabel, 
						CreateEmployeeRuleName));
			
				oReturn = AddTreeNode(sNodeId, TreeNode);
			}
			
			return oReturn;
		}

		/// <summary>
		/// Resets the employee node and adds four fixed children, each marked as having no further
		/// children so the client does not ask to expand them. The resource-manager child is added
		/// only for users with that right and is left expandable; LoadChildNodes fills it.
		/// </summary>
		private Result LoadEmployeeNode(String sNodeId, String emp_id)
		{
			Result lResult = Result.NoDataFound;

			if(sNodeId.StartsWith(IDS_NODE_EMP))
			{
				lResult = ResetNode(sNodeId);

				//Employee Qualification Node
				lResult += AddTreeNode(sNodeId, IDS_NODE_EMPQUAL + emp_id, 
					LocalString("Qualifications"), "none");
				lResult += NoMoreTreeNodes(IDS_NODE_EMPQUAL + emp_id);

				//Employee JobClassification Node
				lResult += AddTreeNode(sNodeId, IDS_NODE_EMPJOBCLASSES + emp_id, 
					LocalString("JobClassifications"), "none");
				lResult += NoMoreTreeNodes(IDS_NODE_EMPJOBCLASSES + emp_id);
				
				//Employee Availability Node
				lResult += AddTreeNode(sNodeId, IDS_NODE_EMPAVAIL + emp_id, 
					LocalString("Availability"), "none");
                lResult += NoMoreTreeNodes(IDS_NODE_EMPAVAIL + emp_id);

                //Employee Attachments Node
                lResult += AddTreeNode(sNodeId, IDS_NODE_EMPIMAGES + emp_id,
                    LocalString("Attachments"), "none");
                lResult += NoMoreTreeNodes(IDS_NODE_EMPIMAGES + emp_id);
				
				//Employee Resource Manager Node
				if(CurrentUser.HasAccess(ViewResourceManagerAccessCode))
				{
					lResult += AddTreeNode(sNodeId, IDS_NODE_EMPRESMAN + emp_id, 
						LocalString("ManageResources"), "none");
				}
			}
			return lResult;
		}
		#endregion
		
		#region Tree Node Logic
		/// <summary>
		/// The set of node ids sent to the client tree in this session. It is created on first use
		/// with the root already present, because the root exists without being added.
		/// </summary>
		private Hashtable htTreeNodeIds()
		{
			Hashtable h = VContext.Session["htTreeNodeIds"] as Hashtable;
			if (h == null)
			{
				h = new Hashtable();
				h.Add(IDS_NODE_ROOT, true);
				VContext.Session["htTreeNodeIds"] = h;
			}
			return h;
		}
		
		private bool htHasNodeId(String sNodeId)
		{
			// Hashtable returns null for a missing key, so this is false for any id never
			// registered.
			return htTreeNodeIds()[sNodeId] != null;
		}

		private void htAddNodeId(String sNodeId)
		{
			// Hashtable.Add throws on a duplicate key, so callers must check htHasNodeId first, as
			// AddTreeNode does.
			htTreeNodeIds().Add(sNodeId, true);
		}

		private Result AddTreeNode(String sNodeId, String sChildNodeId, String sText, String sIcon)
		{
			Welririx.UI.Web.Controls.TreeNodeWeb oNewNode = new Welririx.UI.Web.Controls.TreeNodeWeb(sChildNodeId, sText);
			oNewNode.IconUrl = sIcon;

			return AddTreeNode(sNodeId, oNewNode);
		}
		
		/// <summary>
		/// Registers the child id before queuing the add command. A later reset or refresh of that
		/// id then finds it registered.
		/// </summary>
		private Result AddTreeNode(String sNodeId, TreeNodeWeb treenode)
		{
			if (htHasNodeId(treenode.NodeId) == false)
			{
				htAddNodeId(treenode.NodeId);
			}
			return VContext.Page.AddCommand(new CmdAddTreeNode(IDC_EMPLOYEE_TREE, sNodeId, treenode));
		}
		
		/// <summary>
		/// Tells the client the node has no children to fetch.
		/// </summary>
		private Result NoMoreTreeNodes(String sNodeId)
		{
			return VContext.Page.AddCommand(new CmdNoMoreTreeNodes(IDC_EMPLOYEE_TREE, sNodeId));
		}
		
		/// <summary>
		/// Queues a reset only for registered nodes. For others it returns NoDataFound, which
		/// several callers use to detect that parent nodes must be added first.
		/// </summary>
		private Result ResetNode(String sNodeId)
		{
			if (htHasNodeId(sNodeId))
			{
				return VContext.Page.AddCommand(new CmdResetNode(IDC_EMPLOYEE_TREE, sNodeId));
			}
			return Result.NoDataFound;
		}
		
		/// <summary>
		/// Queues extra context-menu entries for an existing node; bReplace is passed to the
		/// command unchanged.
		/// </summary>
		private Result AddTreeContextMenu(String sNodeId, bool bReplace, MenuCommandCollection cmdMenu)
		{
			CmdAddTreeContextMenuCommands oCmd = new CmdAddTreeContextMenuCommands(
				IDC_EMPLOYEE_TREE, sNodeId, bReplace, cmdMenu);
			return VContext.Page.AddCommand(oCmd);
		}

		/// <summary>
		/// Resets the resource-manager node and adds its four resource children, each marked as
		/// having no further children. UpdateInfoPanel opens the matching resource applet for the
		/// employee id after the first dot.
		/// </summary>
		private Result LoadResourceManagerNode(String sNodeId, String emp_id)
		{
			Result lResult = Result.Success;

			if(sNodeId.StartsWith(IDS_NODE_EMPRESMAN))
			{
				lResult = ResetNode(sNodeId);

				//Employee Node
				lResult += AddTreeNode(sNodeId, IDS_NODE_RESEMP + emp_id, 
					LocalString("Employees"), "none");
				lResult += NoMoreTreeNodes(IDS_NODE_RESEMP + emp_id);
				
				//Plant Equipment Node
				lResult += AddTreeNode(sNodeId, IDS_NODE_RESPEQ + emp_id, 
					LocalString("PlantEquipment"), "none");
				lResult += NoMoreTreeNodes(IDS_NODE_RESPEQ + emp_id);
				
				//Fleet Equipment Node
				lResult += AddTreeNode(sNodeId, IDS_NODE_RESFEQ + emp_id, 
					LocalString("FleetEquipment"), "none");
				lResult += NoMoreTreeNodes(IDS_NODE_RESFEQ + emp_id);
				
				//Vehicle Node
				lResult += AddTreeNode(sNodeId, IDS_NODE_RESVEH + emp_id, 
					LocalString("Vehicle"), "none");
				lResult += NoMoreTreeNodes(IDS_NODE_RESVEH + emp_id);
			}
			return lResult;
		}
		#endregion
	}
}
