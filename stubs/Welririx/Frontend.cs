// Stand-in for the Welririx framework: the web front's windows, views and requests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>A control of a shown view: its decorated name, its bind and the applet that owns it.</summary>
	public class ViewControl
	{
		internal string Shown;

		public string Name { get; internal set; }
		public string Id { get; internal set; }
		public string Bind { get; internal set; }
		public bool Required { get; internal set; }
		public System.Web.UI.Control Control { get; internal set; }
		public VisualApplet Owner { get; internal set; }
		internal string ViewFile;
		internal GridState State;
		internal TreeSelectionState Selection;
		internal object Results;

		internal bool IsInput => Control is TextBox || Control is System.Web.UI.WebControls.CheckBox || Control is DropDownBox;

		/// <summary>What the control posts: text, a check box's bool, a grid's or tree's state.</summary>
		public object Value
		{
			get
			{
				switch (Control)
				{
					case System.Web.UI.WebControls.CheckBox oCheck: return oCheck.Checked;
					case DropDownBox oDrop: return oDrop.Value;
					case TextBox oText: return oText.Text;
					case Grid _: return State;
					default: return Selection;
				}
			}
		}

		public string Text
		{
			get => Value is bool b ? (b ? "Y" : "N") : Value as string;
			set
			{
				switch (Control)
				{
					case System.Web.UI.WebControls.CheckBox oCheck: oCheck.Checked = value == "Y" || value.Equals("true", StringComparison.OrdinalIgnoreCase); break;
					case DropDownBox oDrop: oDrop.Value = value; break;
					case TextBox oText: oText.Text = value; break;
				}
			}
		}

		/// <summary>
		/// The object and path that the bind names: a first segment that is a CompList id is absolute,
		/// else the bind is relative to the page's main object.
		/// </summary>
		private bool Resolve(out object oTarget, out string sPath)
		{
			oTarget = null;
			sPath = Bind;
			if (string.IsNullOrEmpty(Bind))
				return false;
			int iDot = Bind.IndexOf('.');
			oTarget = Owner.CompList.GetByID(iDot < 0 ? Bind : Bind.Substring(0, iDot));
			if (oTarget != null)
				sPath = iDot < 0 ? "" : Bind.Substring(iDot + 1);
			oTarget = oTarget ?? Owner.MainObject(ViewFile);
			return oTarget != null;
		}

		/// <summary>Writes the posted value through the bind, where the bind names a property.</summary>
		internal Result Post()
		{
			Shown = Text;
			if (IsInput && Resolve(out object oTarget, out string sPath) && sPath.Length > 0)
				PropertyPath.Set(oTarget, sPath, Text);
			return Result.Success;
		}

		/// <summary>Shows the bound value, where the bind names one.</summary>
		internal void Read()
		{
			object oValue = IsInput && Resolve(out object oTarget, out string sPath) && sPath.Length > 0 ? PropertyPath.Get(oTarget, sPath) : null;
			if (oValue != null)
				Text = Converter.Format(oValue);
			Shown = Text;
		}

		/// <summary>The rows a grid shows: search results, a table, or the bound collection, less the rows deleted in it.</summary>
		internal object Source => Results ?? (Resolve(out object oTarget, out string sPath) ? PropertyPath.Get(oTarget, sPath) : null);

		public List<GridState.GridRow> Rows()
		{
			List<GridColumn> oColumns = ((Grid)Control).Columns;
			switch (Source)
			{
				case DataTable oTable:
					return oTable.Rows.Cast<DataRow>().Select(r => MakeRow(r[0], oColumns.Select(c => oTable.Columns.Contains(c.ID) ? r[c.ID] : null))).ToList();
				case IComponentCollection oItems:
					return oItems.Cast<Component>().Where(i => !State.RemovedKeys.Contains(i.KeyValue)).Select(i => MakeRow(i.KeyValue, oColumns.Select(c => i.GetProperty(c.Bind)))).ToList();
				default:
					return new List<GridState.GridRow>();
			}
		}

		internal GridState.GridRow MakeRow(object oKey, IEnumerable<object> aoValues)
		{
			GridState.GridRow oRow = new GridState.GridRow { Key = oKey };
			oRow.Cells.AddRange(((Grid)Control).Columns.Zip(aoValues, (c, v) => new GridState.GridCell { Column = c, Value = v }));
			return oRow;
		}

		internal Type ColumnType(GridColumn oColumn)
		{
			object oSource = Source;
			if (oSource is DataTable oTable)
				return oTable.Columns.Contains(oColumn.ID) ? oTable.Columns[oColumn.ID].DataType : typeof(string);
			return (oSource is IStoredCollection oItems ? PropertyPath.TypeOf(oItems.ItemType, oColumn.Bind) : null) ?? typeof(string);
		}

		internal Type KeyType()
		{
			object oSource = Source;
			if (oSource is DataTable oTable)
				return oTable.Columns[0].DataType;
			return oSource is IStoredCollection oItems ? PropertyPath.TypeOf(oItems.ItemType, ((Component)Activator.CreateInstance(oItems.ItemType)).Keys[0]) : typeof(string);
		}
	}

	/// <summary>A window: the page it shows, its controls, contained applets and messages.</summary>
	public class Window
	{
		internal Window(VisualApplet oApplet, string sUrl, string sTitle, bool bModal)
		{
			Applet = oApplet;
			Url = sUrl;
			Title = sTitle;
			Modal = bModal;
			Page = new Page { Window = this };
		}

		public VisualApplet Applet { get; }
		public string Url { get; }
		public string Title { get; }
		public bool Modal { get; }
		public Page Page { get; internal set; }
		public List<ViewControl> Controls { get; } = new List<ViewControl>();
		public Dictionary<string, VisualApplet> Contained { get; } = new Dictionary<string, VisualApplet>();
		public Dictionary<string, string> Messages { get; } = new Dictionary<string, string>();
		public string PageMessage => Messages.TryGetValue("", out string sMessage) ? sMessage : null;
		public string Caption => Title ?? Page.HeaderTitle ?? Path.GetFileName(Url);

		/// <summary>The control of that name, else of that id.</summary>
		public ViewControl Find(string sName) => Controls.FirstOrDefault(c => c.Name == sName) ?? Controls.FirstOrDefault(c => c.Id == sName);

		internal void Issue(PageCommand oCommand)
		{
			oCommand.Apply(this);
			Frontend.Issued.Add(oCommand);
		}

		internal void Contain(string sContainer, VisualApplet oApplet)
		{
			if (Contained.TryGetValue(sContainer, out VisualApplet oOld) && oOld != oApplet)
				oOld.Close();
			Contained[sContainer] = oApplet;
		}
	}

	/// <summary>The web front: it starts applets, posts values, fires rules and keeps the windows.</summary>
	public static class Frontend
	{
		private static int m_iApplets;
		private static bool m_bAssembliesLoaded;

		public static List<Window> Windows { get; } = new List<Window>();
		public static List<VisualApplet> Applets { get; } = new List<VisualApplet>();
		public static List<PageCommand> Issued { get; } = new List<PageCommand>();
		public static Hashtable Session { get; } = new Hashtable();
		public static string SourceID { get; internal set; } = "";

		/// <summary>The values the top window posts, by control name.</summary>
		public static Hashtable ControlValues => new Hashtable(Top?.Controls.Where(c => c.Value != null).ToDictionary(c => c.Name, c => c.Value) ?? new Dictionary<string, object>());

		/// <summary>The client data the top window posts: its trees' selections.</summary>
		public static string Data => string.Concat(Top?.Controls.Where(c => c.Selection != null).Select(c => "sel:@" + c.Selection.ActionNodeId + "@;") ?? new string[0]);
		public static Window Top => Windows.LastOrDefault();

		/// <summary>Closes every window and applet.</summary>
		public static void Reset()
		{
			Windows.Clear();
			Applets.Clear();
			Session.Clear();
			SourceID = "";
		}

		public static Window WindowOf(VisualApplet oApplet) => Windows.LastOrDefault(w => w.Applet == oApplet || w.Contained.ContainsValue(oApplet));

		/// <summary>Creates an object by moniker (its class's full name).</summary>
		public static object Create(string sMoniker)
		{
			object oObject = Activator.CreateInstance(FindType(sMoniker) ?? throw new TypeLoadException("No class " + sMoniker));
			if (oObject is VisualApplet oApplet)
			{
				oApplet.VContext.InstanceId = sMoniker + "#" + ++m_iApplets;
				Applets.Add(oApplet);
			}
			return oObject;
		}

		/// <summary>The class of that full name, or of that name among the module's classes.</summary>
		internal static Type FindType(string sName, bool bFullName = true)
		{
			if (!m_bAssembliesLoaded)
			{
				m_bAssembliesLoaded = true;
				foreach (string sFile in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "Resources.dll"))
					Assembly.LoadFrom(sFile);
			}
			IEnumerable<Assembly> oAssemblies = AppDomain.CurrentDomain.GetAssemblies();
			return bFullName ? oAssemblies.Select(a => a.GetType(sName)).FirstOrDefault(t => t != null)
				: oAssemblies.Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "Welririx")).SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == sName);
		}

		#region Requests

		/// <summary>Starts an applet as the framework does: SetDefaultValues, then the InitView that fits.</summary>
		public static Result Open(string sMoniker, params object[] args) => Request(() =>
		{
			VisualApplet oApplet = (VisualApplet)Create(sMoniker);
			return oApplet.Start() + Invoker.Call(oApplet, "InitView", args);
		});

		/// <summary>Posts a control's value (a tree's: the node id) in the top window.</summary>
		public static Result Set(string sControl, string sValue) => Request(() =>
		{
			ViewControl oControl = Top?.Find(sControl);
			if (oControl == null)
				return new Result(4, ResultSeverity.Error, "No control " + sControl);
			SourceID = oControl.Name;
			if (oControl.Control is Tree)
			{
				oControl.Selection = new TreeSelectionState { ActionNodeId = sValue };
				return Result.Success;
			}
			oControl.Text = sValue;
			return oControl.Post();
		});

		/// <summary>Posts a grid's state: "select", "delete", "add" or "update" a row, with cell values by column id.</summary>
		public static Result PostGrid(string sGrid, string sAction, string sKey, IDictionary<string, string> oCells) => Request(() =>
		{
			ViewControl oControl = Top?.Find(sGrid);
			if (!(oControl?.Control is Grid oGrid))
				return new Result(4, ResultSeverity.Error, "No grid " + sGrid);
			SourceID = oControl.Name;
			GridState oState = new GridState { Bind = oControl.Bind, RemovedKeys = oControl.State.RemovedKeys };
			object oKey = sKey == null ? null : Converter.To(sKey, oControl.KeyType());
			GridState.GridRow oRow = oControl.Rows().FirstOrDefault(r => sKey != null && Converter.Format(r.Key) == sKey);
			if (sAction == "add")
				oState.AddedRows.Add(oRow = oControl.MakeRow(null, oGrid.Columns.Select(c => Converter.To(null, oControl.ColumnType(c)))));
			else if (oRow == null && sAction != "delete" && sKey != null)
				return new Result(4, ResultSeverity.Error, "No row " + sKey);
			else if (sAction == "update")
				oState.UpdatedRows.Add(oRow);
			else if (sAction == "delete")
			{
				oState.DeletedKeys.Add(oKey);
				oState.RemovedKeys.Add(oKey);
			}
			oState.SelectedKey = oKey;
			if (sAction == "select" && oRow != null)
				oState.SelectedRows.Add(oRow);
			foreach (KeyValuePair<string, string> oCell in oCells)
				oRow.Cells[oCell.Key].Value = Converter.To(oCell.Value, oControl.ColumnType(oRow.Cells[oCell.Key].Column));
			oControl.State = oState;
			return Result.Success;
		});

		/// <summary>Fires a rule on the applet of the top window that has it (contained applets first).</summary>
		public static Result Fire(string sRule, params object[] args) => Request(() =>
		{
			Window oTop = Top;
			VisualApplet oApplet = oTop?.Contained.Values.Concat(new[] { oTop.Applet }).FirstOrDefault(a => Invoker.Has(a, sRule));
			return oApplet == null ? new Result(4, ResultSeverity.Error, "No rule " + sRule) : Invoker.Call(oApplet, sRule, args);
		});

		/// <summary>The user closes the top window: it is popped and the caller's delegate gets nothing.</summary>
		public static Result Close() => Request(() => Top == null ? Result.NoDataFound : Top.Applet.CloseWindow(Top, new object[0]));

		private static Result Request(Func<Result> fWork)
		{
			Issued.Clear();
			foreach (VisualApplet oApplet in Applets.Where(a => a.Saved).ToList())
				oApplet.Retrieve();
			Result oResult = Result.Success;
			Top?.Messages.Clear();
			foreach (ViewControl oControl in (Top?.Controls ?? new List<ViewControl>()).Where(c => c.Text != c.Shown))
				oResult += oControl.Post();
			try
			{
				oResult += fWork();
			}
			catch (Exception oError)
			{
				while (oError is TargetInvocationException && oError.InnerException != null)
					oError = oError.InnerException;
				oResult += new Result(5, ResultSeverity.Error, oError.GetType().Name + ": " + oError.Message);
			}
			foreach (ViewControl oControl in Windows.SelectMany(w => w.Controls).Where(c => c.Text == c.Shown))
				oControl.Read();
			foreach (VisualApplet oApplet in Applets.ToList())
				oApplet.Save();
			return oResult;
		}

		#endregion

		#region Views

		/// <summary>
		/// Reads a view's markup: creates its Inherits class and raises its Init, and makes each
		/// runat="server" tag a control, named "container_id" inside a container.
		/// </summary>
		internal static Result LoadView(Window oWindow, string sUrl, string sContainer, VisualApplet oOwner)
		{
			string sFile = Path.Combine(ServerApplication.RootPath, sUrl.TrimStart('/'));
			if (!File.Exists(sFile))
				return new Result(2, ResultSeverity.Error, "No view " + sUrl);
			string sMarkup = File.ReadAllText(sFile);
			string sInherits = Regex.Match(sMarkup, "Inherits=\"([^\"]+)\"").Groups[1].Value;
			Type oType = FindType(sInherits);
			if (oType == null)
				return new Result(2, ResultSeverity.Error, "No class " + sInherits + " for " + sUrl);
			object oView = oType.IsAbstract ? null : Activator.CreateInstance(oType);
			if (oView != null)
				typeof(System.Web.UI.Control).GetMethod("OnInit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oView, new object[] { EventArgs.Empty });
			if (sContainer == null && oView is Page oPage)
				(oWindow.Page = oPage).Window = oWindow;
			string sPrefix = sContainer == null ? "" : sContainer + "_";
			oWindow.Controls.RemoveAll(c => c.Name.StartsWith(sPrefix) && sPrefix.Length > 0);
			if (sContainer != null)
				oWindow.Contain(sContainer, oOwner);
			int iFirst = oWindow.Controls.Count;
			Stack<System.Web.UI.Control> oOpen = new Stack<System.Web.UI.Control>();
			foreach (Match oTag in Regex.Matches(sMarkup, @"<(/?)(\w+):(\w+)([^>]*?)(/?)>"))
			{
				if (oTag.Groups[1].Value == "/")
				{
					oOpen.Pop();
					continue;
				}
				Dictionary<string, string> oAttributes = Regex.Matches(oTag.Groups[4].Value, "([\\w.]+)=\"([^\"]*)\"").Cast<Match>()
					.ToDictionary(a => a.Groups[1].Value, a => a.Groups[2].Value, StringComparer.OrdinalIgnoreCase);
				Type oControlType = oTag.Groups[2].Value == "asp" ? typeof(WebControl).Assembly.GetType("System.Web.UI.WebControls." + oTag.Groups[3].Value)
					: typeof(Grid).Assembly.GetType("Welririx.UI.Web.Controls." + oTag.Groups[3].Value);
				System.Web.UI.Control oControl = (System.Web.UI.Control)Activator.CreateInstance(oControlType);
				foreach (KeyValuePair<string, string> oAttribute in oAttributes)
				{
					PropertyInfo oProperty = oControlType.GetProperty(oAttribute.Key, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
					if (oProperty != null && oProperty.CanWrite && (oProperty.PropertyType == typeof(string) || oProperty.PropertyType == typeof(bool)))
						oProperty.SetValue(oControl, Converter.To(oAttribute.Value, oProperty.PropertyType));
				}
				if (oOpen.Count > 0 && oOpen.Peek() is Grid oGrid && oControl is GridColumn oColumn)
					oGrid.Columns.Add(oColumn);
				else
				{
					if (oControl is TabPage oTab)
					{
						oTab.Window = oWindow;
						((TabPane)oOpen.Peek()).Pages.Add(oTab);
					}
					oAttributes.TryGetValue("Bind", out string sBind);
					oAttributes.TryGetValue("Required", out string sRequired);
					oWindow.Controls.Add(new ViewControl
					{
						Name = sPrefix + oControl.ID, Id = oControl.ID, Bind = sBind, Required = sRequired == "true", Control = oControl,
						Owner = oOwner, ViewFile = Path.GetFileName(sUrl), State = oControl is Grid ? new GridState { Bind = sBind } : null
					});
				}
				if (oTag.Groups[5].Value != "/")
					oOpen.Push(oControl);
			}
			foreach (ViewControl oControl in oWindow.Controls.Skip(iFirst))
				oControl.Read();
			return Result.Success;
		}

		#endregion
	}

	/// <summary>Calls the public method of that name whose parameters fit the arguments best.</summary>
	internal static class Invoker
	{
		public static bool Has(object oTarget, string sMethod) => oTarget.GetType().GetMethods().Any(m => m.Name == sMethod);

		public static Result Call(object oTarget, string sMethod, object[] args)
		{
			MethodInfo oBest = null;
			object[] aoBest = null;
			int iBest = int.MinValue;
			foreach (MethodInfo oMethod in oTarget.GetType().GetMethods().Where(m => m.Name == sMethod))
			{
				object[] aoCall = Fit(oMethod.GetParameters(), args ?? new object[0], out int iScore);
				if (aoCall != null && iScore > iBest)
				{
					oBest = oMethod;
					aoBest = aoCall;
					iBest = iScore;
				}
			}
			if (oBest == null)
				return new Result(3, ResultSeverity.Error, "No " + sMethod + " of " + oTarget.GetType().Name + " fits");
			return oBest.Invoke(oTarget, aoBest) as Result ?? Result.Success;
		}

		/// <summary>The call's arguments, text converted; missing ones get defaults. Exact types score best.</summary>
		private static object[] Fit(ParameterInfo[] aoParameters, object[] args, out int iScore)
		{
			iScore = 0;
			bool bParams = aoParameters.Length > 0 && aoParameters.Last().IsDefined(typeof(ParamArrayAttribute));
			int iFixed = bParams ? aoParameters.Length - 1 : aoParameters.Length;
			if (!bParams && args.Length > iFixed)
				return null;
			object[] aoCall = new object[aoParameters.Length];
			for (int i = 0; i < iFixed; i++)
			{
				Type oType = aoParameters[i].ParameterType;
				if (i >= args.Length)
				{
					aoCall[i] = oType.IsValueType ? Activator.CreateInstance(oType) : null;
					iScore--;
				}
				else if (args[i] == null || oType.IsInstanceOfType(args[i]))
				{
					aoCall[i] = args[i];
					iScore += oType == typeof(object) ? 1 : 3;
				}
				else if (oType == typeof(bool) && !new[] { "Y", "N", "true", "false" }.Contains(Converter.Format(args[i]), StringComparer.OrdinalIgnoreCase))
					return null;
				else
				{
					try
					{
						aoCall[i] = Converter.To(args[i], oType);
						iScore += 2;
					}
					catch (Exception)
					{
						return null;
					}
				}
			}
			if (bParams)
			{
				Array aoRest = Array.CreateInstance(aoParameters.Last().ParameterType.GetElementType(), Math.Max(0, args.Length - iFixed));
				Array.Copy(args, iFixed, aoRest, 0, aoRest.Length);
				aoCall[iFixed] = aoRest;
			}
			return aoCall;
		}
	}
}
