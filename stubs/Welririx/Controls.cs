// Stand-in for the Welririx framework: the web controls, grid and tree states, and the page commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	/// <summary>A text box with a format.</summary>
	public class EditBox : TextBox
	{
		public enum TextFormats { Text, Number, Numbers = Number }

		public string MaskFormat { get; set; } = "";
		public TextFormats FormatType { get; set; }
		public bool DisabledCanEdit { get; set; } = true;
	}

	/// <summary>A comments box.</summary>
	public class HTMLComments : TextBox { }

	/// <summary>A drop-down box; its value is the chosen item's value.</summary>
	public class DropDownBox : DropDownList
	{
		public string Value { get; set; } = "";
	}

	public class CheckBox : System.Web.UI.WebControls.CheckBox { }
	public class Label : System.Web.UI.WebControls.Label { }
	public class Button : System.Web.UI.WebControls.Button { }
	public class GroupBox : Panel { }
	public class Splitter : Panel { }
	public class NavigationBar : Panel { }
	public class SearchGridLayout : Panel { }

	/// <summary>A place that a user control is swapped into.</summary>
	public class UserControlContainer : PlaceHolder { }

	/// <summary>A page with a record navigation bar.</summary>
	public class InfoViewerPage : Page { }

	/// <summary>A column of a grid, bound to a path of the row's object.</summary>
	public class GridColumn : WebControl
	{
		public string Bind { get; set; } = "";
	}

	/// <summary>A grid of a bound collection's rows.</summary>
	public class Grid : WebControl
	{
		public List<GridColumn> Columns { get; } = new List<GridColumn>();
	}

	/// <summary>A grid of attachments.</summary>
	public class AttachmentsCtl : Grid { }

	/// <summary>Tabs, each holding a user control.</summary>
	public class TabPane : WebControl
	{
		public List<TabPage> Pages { get; } = new List<TabPage>();
		public object ReferenceValue { get; set; }
	}

	/// <summary>One tab of a tab pane.</summary>
	public class TabPage : Panel
	{
		internal Window Window;

		public string AppletId { get; set; }
		public string Text { get; set; } = "";

		/// <summary>Loads a user control into the tab, for the applet named by AppletId.</summary>
		public Result LoadContent(string sUrl)
		{
			VisualApplet oApplet = Frontend.Applets.FirstOrDefault(a => a.VContext.InstanceId == AppletId) ?? Window.Applet;
			return oApplet.Show(Window, sUrl, Window.Controls.First(c => c.Control == this).Name, ID);
		}
	}

	/// <summary>A tree; it keeps the nodes that page commands add.</summary>
	public class Tree : WebControl
	{
		public List<TreeNodeWeb> Nodes { get; } = new List<TreeNodeWeb>();

		internal TreeNodeWeb Node(string sNodeId)
		{
			TreeNodeWeb oNode = Nodes.FirstOrDefault(n => n.NodeId == sNodeId);
			if (oNode == null)
				Nodes.Add(oNode = new TreeNodeWeb(sNodeId, sNodeId));
			return oNode;
		}

		internal void Remove(TreeNodeWeb oNode)
		{
			foreach (TreeNodeWeb oChild in Nodes.Where(n => n.Parent == oNode).ToList())
				Remove(oChild);
			Nodes.Remove(oNode);
		}
	}

	/// <summary>A tree node.</summary>
	public class TreeNodeWeb
	{
		public TreeNodeWeb(string sNodeId, string sText)
		{
			NodeId = sNodeId;
			Text = sText;
		}

		public string NodeId { get; }
		public string Text { get; }
		public string IconUrl { get; set; }
		public MenuCommandCollection ContextMenu { get; } = new MenuCommandCollection();
		public TreeNodeWeb Parent { get; internal set; }
		public bool NoMoreNodes { get; internal set; }
	}

	/// <summary>A context menu entry that fires a rule.</summary>
	public class MenuCommand
	{
		public MenuCommand(string sText, string sRule)
		{
			Text = sText;
			Rule = sRule;
		}

		public string Text { get; }
		public string Rule { get; }
	}

	public class MenuCommandCollection : List<MenuCommand> { }

	/// <summary>The posted selection of a tree.</summary>
	public class TreeSelectionState
	{
		public string ActionNodeId { get; set; }
	}

	/// <summary>A cell of a posted grid row.</summary>
	public class Cell
	{
		public GridColumn Column { get; set; }
		public object Value { get; set; }
	}

	/// <summary>A posted grid row: its key and its cells.</summary>
	public class Row
	{
		public object Key { get; set; }
		public CellCollection Cells { get; } = new CellCollection();
	}

	/// <summary>The cells of a row, by index or by column id.</summary>
	public class CellCollection : List<Cell>
	{
		public Cell this[string sColumnId] => this.First(c => c.Column.ID == sColumnId);
	}

	/// <summary>What a grid posts: the selection, the added, updated and deleted rows.</summary>
	public class GridState
	{
		public class GridRow : Row { }
		public class GridCell : Cell { }
		public class GridRowCollection : List<GridRow> { }

		public string Bind { get; set; }
		public object SelectedKey { get; set; }
		public GridRowCollection SelectedRows { get; } = new GridRowCollection();
		public GridRowCollection AddedRows { get; } = new GridRowCollection();
		public GridRowCollection UpdatedRows { get; } = new GridRowCollection();
		public ArrayList DeletedKeys { get; } = new ArrayList();
		/// <summary>The keys deleted in the grid since it was last loaded: their rows stay hidden from one post to the next.</summary>
		internal ArrayList RemovedKeys = new ArrayList();

		/// <summary>Reloads the grid from its source: the posted changes are done with.</summary>
		public Result Refresh(bool bReload)
		{
			AddedRows.Clear();
			UpdatedRows.Clear();
			DeletedKeys.Clear();
			RemovedKeys.Clear();
			return Result.Success;
		}
	}

	/// <summary>A command that a rule issues to the page; it changes what the page shows.</summary>
	public class PageCommand
	{
		private readonly string m_sText;

		protected PageCommand(string sText)
		{
			m_sText = sText;
		}

		internal static PageCommand Of(string sText) => new PageCommand(sText);

		internal virtual void Apply(Window oWindow) { }

		public override string ToString() => m_sText;
	}

	public class CmdAddTreeNode : PageCommand
	{
		private readonly string m_sTree, m_sParent;
		private readonly TreeNodeWeb m_oNode;

		public CmdAddTreeNode(string sTree, string sParentId, TreeNodeWeb oNode) : base("AddTreeNode " + sParentId + " " + oNode.NodeId + " \"" + oNode.Text + "\"")
		{
			m_sTree = sTree;
			m_sParent = sParentId;
			m_oNode = oNode;
		}

		internal override void Apply(Window oWindow)
		{
			Tree oTree = (Tree)oWindow.Find(m_sTree).Control;
			TreeNodeWeb oOld = oTree.Nodes.FirstOrDefault(n => n.NodeId == m_oNode.NodeId);
			if (oOld != null)
				oTree.Remove(oOld);
			m_oNode.Parent = oTree.Node(m_sParent);
			oTree.Nodes.Add(m_oNode);
		}
	}

	public class CmdNoMoreTreeNodes : PageCommand
	{
		private readonly string m_sTree, m_sNode;

		public CmdNoMoreTreeNodes(string sTree, string sNodeId) : base("NoMoreTreeNodes " + sNodeId)
		{
			m_sTree = sTree;
			m_sNode = sNodeId;
		}

		internal override void Apply(Window oWindow) => ((Tree)oWindow.Find(m_sTree).Control).Node(m_sNode).NoMoreNodes = true;
	}

	public class CmdResetNode : PageCommand
	{
		private readonly string m_sTree, m_sNode;

		public CmdResetNode(string sTree, string sNodeId) : base("ResetNode " + sNodeId)
		{
			m_sTree = sTree;
			m_sNode = sNodeId;
		}

		internal override void Apply(Window oWindow)
		{
			Tree oTree = (Tree)oWindow.Find(m_sTree).Control;
			TreeNodeWeb oNode = oTree.Node(m_sNode);
			foreach (TreeNodeWeb oChild in oTree.Nodes.Where(n => n.Parent == oNode).ToList())
				oTree.Remove(oChild);
			oNode.NoMoreNodes = false;
		}
	}

	public class CmdAddTreeContextMenuCommands : PageCommand
	{
		private readonly string m_sTree, m_sNode;
		private readonly bool m_bReplace;
		private readonly MenuCommandCollection m_oMenu;

		public CmdAddTreeContextMenuCommands(string sTree, string sNodeId, bool bReplace, MenuCommandCollection oMenu)
			: base("AddTreeContextMenuCommands " + sNodeId + " " + string.Join(", ", oMenu.Select(m => m.Text)))
		{
			m_sTree = sTree;
			m_sNode = sNodeId;
			m_bReplace = bReplace;
			m_oMenu = oMenu;
		}

		internal override void Apply(Window oWindow)
		{
			TreeNodeWeb oNode = ((Tree)oWindow.Find(m_sTree).Control).Node(m_sNode);
			if (m_bReplace)
				oNode.ContextMenu.Clear();
			oNode.ContextMenu.AddRange(m_oMenu);
		}
	}

	public class CmdSetValidationMsg : PageCommand
	{
		private readonly string m_sControl, m_sMessage;

		public CmdSetValidationMsg(string sControl, string sMessage) : base("ValidationMsg " + sControl + ": " + sMessage)
		{
			m_sControl = sControl;
			m_sMessage = sMessage;
		}

		internal override void Apply(Window oWindow) => oWindow.Messages[oWindow.Find(m_sControl)?.Name ?? m_sControl] = m_sMessage;
	}

	public class CmdSetPageLevelMsg : PageCommand
	{
		public CmdSetPageLevelMsg(string sTitle, string sMessage, bool bInformation) : base("PageLevelMsg " + sTitle + ": " + sMessage) { }

		internal override void Apply(Window oWindow) => oWindow.Messages[""] = ToString().Substring(13);
	}

	public class CmdUpdateRecordSuccess : PageCommand
	{
		public CmdUpdateRecordSuccess() : base("UpdateRecordSuccess") { }

		internal override void Apply(Window oWindow) => oWindow.Messages[""] = "Record updated";
	}
}
