// Stand-in for the Welririx framework: applets, their state, business-object list, windows and views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Events
{
	/// <summary>A rule that is called back with what another applet returns.</summary>
	public delegate Result EventDelegate(params object[] args);
}

namespace Welririx.UI.Web
{
	/// <summary>A page: its title, and the commands that rules issue to it.</summary>
	public class Page : System.Web.UI.Page
	{
		internal Window Window;

		public string HeaderTitle { get; set; }

		public Result AddCommand(PageCommand oCommand)
		{
			Window?.Issue(oCommand);
			return Result.Success;
		}
	}

	public enum PageValidationMode { Full, None }

	/// <summary>Which page shows which business object of the applet.</summary>
	public class BusObjPageItem
	{
		public BusObjPageItem(string sPage, string sMoniker, string sBind)
		{
			Page = sPage;
			Moniker = sMoniker;
			Bind = sBind;
		}

		public string Page { get; }
		public string Moniker { get; }
		public string Bind { get; }
	}

	public class BusObjPageCollection : List<BusObjPageItem> { }

	/// <summary>The applet's business objects by id.</summary>
	public class ComponentList
	{
		private readonly List<KeyValuePair<string, IComponent>> m_oItems = new List<KeyValuePair<string, IComponent>>();

		internal IComponent First => m_oItems.Select(i => i.Value).FirstOrDefault();

		public void Add(IComponent oComponent, string sId) => m_oItems.Add(new KeyValuePair<string, IComponent>(sId, oComponent));

		/// <summary>Creates the object by moniker and adds it.</summary>
		public void Add(string sMoniker, string sId) => m_oItems.Add(new KeyValuePair<string, IComponent>(sId, (IComponent)Frontend.Create(sMoniker)));

		public IComponent GetByID(string sId) => m_oItems.FirstOrDefault(i => i.Key == sId).Value;

		public Result Remove(IComponent oComponent, string sId) => m_oItems.RemoveAll(i => i.Key == sId && i.Value == oComponent) > 0 ? Result.Success : Result.NoDataFound;
	}

	/// <summary>What a request hands an applet: the posted values, the source control, the page and the session.</summary>
	public class VisualContext
	{
		internal VisualApplet Applet;

		public string InstanceId { get; internal set; }
		public string SourceID => Frontend.SourceID;
		public string Data => Frontend.Data;
		public Hashtable ControlValues => Frontend.ControlValues;
		public Hashtable Session => Frontend.Session;
		public Page Page => Frontend.WindowOf(Applet)?.Page;
	}

	/// <summary>A call back into an applet: a delegate, or a rule named on a class.</summary>
	public class VisualDelegate
	{
		private readonly EventDelegate m_fDelegate;
		private readonly object m_oTarget;
		private readonly string m_sMethod;

		public VisualDelegate(object oTarget, string sClassName, string sMethod)
		{
			m_oTarget = oTarget;
			m_sMethod = sMethod;
		}

		internal VisualDelegate(EventDelegate fDelegate)
		{
			m_fDelegate = fDelegate;
		}

		internal Result Invoke(object[] args) => m_fDelegate != null ? m_fDelegate(args) : m_oTarget != null ? Invoker.Call(m_oTarget, m_sMethod, args) : Result.Success;
	}

	/// <summary>An applet: shows pages, holds business objects and state, and fires rules.</summary>
	public class VisualApplet
	{
		private readonly Hashtable m_oState = new Hashtable();
		internal VisualDelegate CallerDelegate;
		internal string CallerSource;
		internal bool Saved;

		public VisualApplet()
		{
			VContext = new VisualContext { Applet = this };
		}

		public VisualContext VContext { get; }
		public VisualContext Context => VContext;
		public Page Page => VContext.Page;
		public ComponentList CompList { get; } = new ComponentList();
		public User CurrentUser => ServerApplication.CurrentUser;
		public bool IsClean { get; set; }
		public PageValidationMode PageValidationMode { get; set; }

		/// <summary>The folder of the module's views.</summary>
		protected string PagePath => "Resources";
		protected virtual string PageUrl => "";

		#region Lifecycle

		public virtual Result InitView() => SetViewPage(PageUrl);
		public virtual Result InitView(object oKey) => InitView();
		protected virtual Result SetDefaultValues() => Result.Success;
		protected virtual Result InitialLoad() => Result.Success;
		protected virtual Result InitialLoad(string sId) => Result.Success;
		protected virtual Result RetrieveStateSettings() => Result.Success;
		protected virtual void SaveStateSettings(bool bFinal) { }
		protected virtual void CleanUpStateSettings() => m_oState.Clear();

		public virtual Result GetMainBusObjPageCollection(out BusObjPageCollection oColl)
		{
			oColl = new BusObjPageCollection();
			return Result.Success;
		}

		internal Result Start() => SetDefaultValues();
		internal Result Retrieve() => RetrieveStateSettings();

		internal void Save()
		{
			SaveStateSettings(false);
			Saved = true;
		}

		internal void Close()
		{
			CleanUpStateSettings();
			Frontend.Applets.Remove(this);
		}

		/// <summary>The business object that a view's relative binds start from.</summary>
		internal IComponent MainObject(string sViewFile)
		{
			GetMainBusObjPageCollection(out BusObjPageCollection oColl);
			BusObjPageItem oItem = oColl.FirstOrDefault(i => Path.GetFileName(i.Page) == sViewFile);
			return oItem != null ? CompList.GetByID(oItem.Bind) : CompList.First;
		}

		#endregion

		#region State

		public object GetStateValue(string sKey) => m_oState[sKey];
		public void SaveStateValue(string sKey, object oValue) => m_oState[sKey] = oValue;
		public void ClearStateValue(string sKey) => m_oState.Remove(sKey);

		#endregion

		#region Windows and views

		public object NewComponent(string sMoniker) => Frontend.Create(sMoniker);

		public Result SetViewPage(string sUrl) => OpenPage(sUrl, null, false);
		public Result OpenWindow(string sUrl, int iWidth, int iHeight) => OpenPage(sUrl, null, false);
		public Result OpenModalWindow(string sUrl, int iWidth, int iHeight, string sTitle) => OpenPage(sUrl, sTitle, true);

		/// <summary>Pushes a window that shows the page, then runs InitialLoad() and InitialLoad(null).</summary>
		internal Result OpenPage(string sUrl, string sTitle, bool bModal, string sContainer = null)
		{
			Window oWindow = new Window(this, sUrl, sTitle, bModal);
			Frontend.Windows.Add(oWindow);
			Result oResult = Frontend.LoadView(oWindow, sUrl, sContainer, this);
			return oResult.IsSuccess ? oResult + InitialLoad() + InitialLoad(null) : oResult;
		}

		/// <summary>Loads a user control into a container of the window, then runs InitialLoad(id).</summary>
		internal Result Show(Window oWindow, string sUrl, string sContainer, string sId)
		{
			Result oResult = Frontend.LoadView(oWindow, sUrl, sContainer, this);
			return oResult.IsSuccess ? oResult + InitialLoad(sId) : oResult;
		}

		public Result SwapView(string sContainerId, string sUrl)
		{
			Window oWindow = Frontend.WindowOf(this);
			return Show(oWindow, sUrl, oWindow.Find(sContainerId)?.Name ?? sContainerId, sContainerId);
		}

		/// <summary>Loads the view into the tab of the pane that the key names (a new tab when there is none).</summary>
		public Result FillTab(string sTabPaneId, string sKey, string sUrl)
		{
			Window oWindow = Frontend.WindowOf(this);
			TabPane oPane = oWindow.Find(sTabPaneId)?.Control as TabPane ?? oWindow.Controls.Select(c => c.Control).OfType<TabPane>().First();
			TabPage oPage = oPane.Pages.FirstOrDefault(p => p.ID == sKey || p.Text == sKey);
			if (oPage == null)
			{
				oPane.Pages.Add(oPage = new TabPage { ID = sKey, Text = sKey, Window = oWindow });
				oWindow.Controls.Add(new ViewControl { Name = sKey, Id = sKey, Control = oPage, Owner = this });
			}
			oPage.AppletId = VContext.InstanceId;
			return oPage.LoadContent(sUrl);
		}

		/// <summary>Starts a contained applet in a container of this applet's window: InitViewEx(key, id, args...).</summary>
		public Result AddChildAppletEx(object oKey, string sMoniker, string sContainerId, object oArgs, params object[] args)
		{
			Window oWindow = Frontend.WindowOf(this);
			string sName = oWindow.Find(sContainerId)?.Name ?? sContainerId;
			VisualApplet oChild = (VisualApplet)Frontend.Create(sMoniker);
			oWindow.Contain(sName, oChild);
			return oChild.Start() + Invoker.Call(oChild, "InitViewEx", new[] { oKey, sContainerId }.Concat(args).ToArray());
		}

		/// <summary>Starts another applet; what it returns when it closes goes to the delegate.</summary>
		public Result CallChildApplet(string sMoniker, EventDelegate fDelegate, params object[] args)
		{
			VisualApplet oChild = (VisualApplet)Frontend.Create(sMoniker);
			oChild.CallerDelegate = new VisualDelegate(fDelegate);
			oChild.CallerSource = VContext.SourceID;
			return oChild.Start() + Invoker.Call(oChild, "InitView", args);
		}

		/// <summary>Starts an applet and calls the named method; what it returns when it closes goes to the delegate.</summary>
		public static Result CallEventProc(object oKey, string sMoniker, string sMethod, object oArg1, object oArg2, Page oPage, EventDelegate fDelegate, params object[] args)
		{
			VisualApplet oChild = (VisualApplet)Frontend.Create(sMoniker);
			oChild.CallerDelegate = new VisualDelegate(fDelegate);
			return oChild.Start() + Invoker.Call(oChild, sMethod, args);
		}

		public Result CloseModalView(params object[] args) => CloseWindow(Frontend.WindowOf(this), args);
		public Result CloseView(params object[] args) => CloseModalView(args);

		/// <summary>
		/// Pops the window. A string first argument names a rule of this applet to fire next; else, when
		/// the applet has no window left, it closes and its caller's delegate gets what it returns
		/// ("true, x" returns x, "false" nothing, anything else all the arguments).
		/// </summary>
		internal Result CloseWindow(Window oWindow, object[] args)
		{
			Frontend.Windows.Remove(oWindow);
			foreach (VisualApplet oContained in oWindow.Contained.Values)
				oContained.Close();
			if (args.Length > 0 && args[0] is string sRule)
				return Invoker.Call(this, sRule, args.Skip(1).ToArray());
			object[] aoReturn = args.Length > 0 && args[0] is bool bReturn ? (bReturn ? args.Skip(1).ToArray() : new object[0]) : args;
			if (Frontend.WindowOf(this) != null)
				return Result.Success;
			Close();
			Frontend.SourceID = CallerSource ?? Frontend.SourceID;
			return CallerDelegate?.Invoke(aoReturn) ?? Result.Success;
		}

		/// <summary>Puts the selected key of a returned grid into the control that called the popup.</summary>
		public Result SystemPopupClosed(params object[] args)
		{
			GridState oGrid = args.OfType<GridState>().FirstOrDefault();
			return oGrid == null ? Result.Success : SetControlValue(VContext.SourceID, Converter.CastToString(oGrid.SelectedKey));
		}

		#endregion

		#region Controls

		public object GetControlValue(string sName) => Frontend.Windows.AsEnumerable().Reverse().Select(w => w.Find(sName)).FirstOrDefault(c => c != null)?.Value;

		/// <summary>Sets a control's value and posts it through its bind; an applet whose window is closed has nothing to set.</summary>
		public Result SetControlValue(string sName, object oValue)
		{
			Window oWindow = Frontend.WindowOf(this);
			ViewControl oControl = oWindow?.Find(sName);
			if (oControl == null)
				return oWindow == null ? Result.Success : Result.NoDataFound;
			oControl.Text = Converter.CastToString(oValue);
			return oControl.Post();
		}

		public System.Web.UI.Control FindControl(string sId) => Frontend.WindowOf(this)?.Find(sId)?.Control;

		public T FindControl<T>(string sId) where T : class => FindControl(sId) as T;

		/// <summary>The name of the control that a container or tab decorates: "containerId_id".</summary>
		public string GetDecoratedName(string sName) => Frontend.WindowOf(this)?.Find(sName)?.Name ?? sName;

		/// <summary>Refuses empty controls marked Required="true", with a validation message.</summary>
		public bool ValidatePageControls()
		{
			Window oWindow = Frontend.WindowOf(this);
			List<ViewControl> oEmpty = oWindow.Controls.Where(c => c.Required && (c.Text ?? "").Trim().Length == 0).ToList();
			foreach (ViewControl oControl in oEmpty)
				oWindow.Issue(new CmdSetValidationMsg(oControl.Name, "A value is required."));
			return oEmpty.Count == 0;
		}

		public Result ValidateChildApplets() => Result.Success;

		public Result SetValidationMessage(string sControl, string sMessage) => Page.AddCommand(new CmdSetValidationMsg(sControl, sMessage));

		public Result SetControlAttribute(string sControl, string sProperty, string sAttribute, string sValue)
		{
			System.Web.UI.Control oControl = FindControl(sControl);
			oControl?.GetType().GetProperty(sProperty)?.SetValue(oControl, sValue);
			return Page.AddCommand(PageCommand.Of("SetControlAttribute " + sControl + " " + sAttribute + "=" + sValue));
		}

		public Result SetControlStyle(string sControl, string sStyle, string sValue)
		{
			if (FindControl(sControl) is System.Web.UI.WebControls.WebControl oControl)
				oControl.Style[sStyle] = sValue;
			return Page.AddCommand(PageCommand.Of("SetControlStyle " + sControl + " " + sStyle + ":" + sValue));
		}

		/// <summary>Reloads the grids of this applet's window from their sources.</summary>
		public void UpdateGridStates()
		{
			foreach (ViewControl oControl in Frontend.WindowOf(this).Controls.Where(c => c.Control is Grid))
				oControl.State.Refresh(true);
		}

		#endregion

		#region Messages and strings

		public void OpenMessageBox(string sMessage) => Page.AddCommand(PageCommand.Of("MessageBox: " + sMessage));

		public void OpenErrorBox(Exception oError) => OpenErrorBox(oError, Page);

		public static void OpenErrorBox(Exception oError, Page oPage) => oPage?.AddCommand(PageCommand.Of("ErrorBox: " + oError.Message));

		public void LoadLocalString(ref string sText, string sId, params string[] args) => ServerApplication.Strings.LoadLocalString(ref sText, this, sId, args);

		public string LoadLocalString(string sId)
		{
			string sText = "";
			LoadLocalString(ref sText, sId);
			return sText;
		}

		#endregion
	}

	/// <summary>An applet that another applet calls.</summary>
	public class ChildVisualApplet : VisualApplet { }

	/// <summary>An applet shown in a container of another applet's window.</summary>
	public class ContainedVisualApplet : VisualApplet
	{
		public virtual Result InitViewEx(object oKey, string sId) => SwapView(sId, PageUrl);
	}

	/// <summary>An applet that shows one record and moves to the next or previous one.</summary>
	public class InfoViewerApplet : VisualApplet
	{
		private string m_sBind;

		protected void InitInfoViewer(object oKey, string sBind)
		{
			m_sBind = sBind;
		}

		public virtual Result InfoNextButtonClicked(object oValue, bool bWindowClosed) => Move(1);
		public virtual Result InfoPreviousButtonClicked(object oValue, bool bWindowClosed) => Move(-1);

		/// <summary>Loads the record after (or before) the shown one, in key order.</summary>
		private Result Move(int iStep)
		{
			Component oShown = (Component)CompList.GetByID(m_sBind);
			IComponentCollection oAll = (IComponentCollection)Frontend.Create(oShown.GetType().FullName + "Collection");
			oAll.Load();
			List<Component> oItems = oAll.Cast<Component>().ToList();
			int iIndex = oItems.FindIndex(c => Equals(c.KeyValue, oShown.KeyValue)) + iStep;
			if (iIndex < 0 || iIndex >= oItems.Count)
				return Result.NoDataFound;
			oShown.SetProperty(oShown.Keys[0], oItems[iIndex].KeyValue);
			return oShown.LoadByKey();
		}
	}
}
