// Stand-in for the Welririx framework's web front: reads typed commands, drives the framework stand-in
// and prints what the page would show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Host
{
	/// <summary>The host's typed commands: open, set, node, grid, rule, show, close.</summary>
	public class Shell
	{
		/// <summary>Opens the data file and signs the user in with the given access codes.</summary>
		public Shell(string sDataFile, string sUser, string sAccessCodes)
		{
			Frontend.Reset();
			DataStore.Open(sDataFile);
			ServerApplication.CurrentUser = new User { EmployeeID = sUser ?? "" };
			foreach (string sCode in (sAccessCodes ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				ServerApplication.CurrentUser.AccessCodes.Add(int.Parse(sCode));
		}

		/// <summary>Runs one command line and returns what it prints.</summary>
		public string Execute(string sLine)
		{
			List<string> oWords = Regex.Matches(sLine, "\"([^\"]*)\"|(\\S+)").Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
			string[] asRest = oWords.Skip(2).ToArray();
			switch (oWords.FirstOrDefault())
			{
				case null: return "";
				case "open": return Report(Frontend.Open(oWords[1], asRest));
				case "set": return Report(Frontend.Set(oWords[1], asRest.FirstOrDefault() ?? ""));
				case "node": return Report(Frontend.Set(oWords[1], asRest.FirstOrDefault() ?? ""));
				case "rule": return Report(Frontend.Fire(oWords[1], asRest));
				case "close": return Report(Frontend.Close());
				case "show": return Show();
				case "grid":
					Dictionary<string, string> oCells = asRest.Skip(1).Where(w => w.Contains("=")).ToDictionary(w => w.Substring(0, w.IndexOf('=')), w => w.Substring(w.IndexOf('=') + 1));
					return Report(Frontend.PostGrid(oWords[1], asRest.First(), asRest.Skip(1).FirstOrDefault(w => !w.Contains("=")), oCells));
				default: return "unknown command: " + oWords[0] + " (open, set, node, grid, rule, show, close)";
			}
		}

		/// <summary>The result, the page commands issued and the window now on top.</summary>
		private static string Report(Result oResult)
		{
			StringBuilder oText = new StringBuilder(oResult.IsSuccess ? (oResult.IsNoDataFound ? "no data" : "ok") : "failed").AppendLine();
			foreach (ResultItem oItem in oResult.Items)
				oText.AppendLine((oItem.Failed ? "error " : oItem.Severity.ToString().ToLower() + " ") + oItem.Code + ": " + oItem.Message);
			foreach (PageCommand oCommand in Frontend.Issued)
				oText.AppendLine("  command " + oCommand);
			return oText.Append("window: " + (Frontend.Top?.Caption ?? "none")).ToString();
		}

		/// <summary>The top window: title, page, every control with its value, grids as rows, the tree's nodes.</summary>
		private static string Show()
		{
			Window oWindow = Frontend.Top;
			if (oWindow == null)
				return "no window";
			StringBuilder oText = new StringBuilder("== " + oWindow.Caption + " (" + oWindow.Url + ")" + (oWindow.Modal ? " modal" : "")).AppendLine();
			if (oWindow.PageMessage != null)
				oText.AppendLine("message: " + oWindow.PageMessage);
			foreach (ViewControl oControl in oWindow.Controls)
			{
				string sLine = Line(oControl);
				if (sLine != null)
					oText.AppendLine(sLine + (oWindow.Messages.TryGetValue(oControl.Name, out string sMessage) ? "  ! " + sMessage : ""));
			}
			return oText.ToString().TrimEnd();
		}

		private static string Line(ViewControl oControl)
		{
			WebControl oWeb = oControl.Control as WebControl;
			string sFlags = (oWeb != null && !oWeb.Enabled ? " [disabled]" : "") + (!oControl.Control.Visible || oWeb?.Style["display"] == "none" ? " [hidden]" : "")
				+ (oControl.Required ? " [required]" : "") + (oControl.Control is TextBox oBox && oBox.MaxLength > 0 ? " [max " + oBox.MaxLength + "]" : "");
			switch (oControl.Control)
			{
				case Tree oTree:
					return oControl.Name + ":" + string.Concat(oTree.Nodes.Where(n => n.Parent == null).Select(n => Nodes(oTree, n, 1)));
				case Grid oGrid:
					return oControl.Name + " (" + string.Join(" | ", oGrid.Columns.Select(c => c.ID)) + ")"
						+ string.Concat(oControl.Rows().Select(r => Environment.NewLine + "    " + Converter.Format(r.Key) + ": " + string.Join(" | ", r.Cells.Select(c => Converter.Format(c.Value)))));
				case Image oImage:
					return oControl.Name + " = " + oImage.ImageUrl + sFlags;
				case System.Web.UI.WebControls.Label oLabel:
					return oControl.Name + " = " + oLabel.Text + sFlags;
				case TabPage oTab:
					return oControl.Name + " [tab " + oTab.Text + "]";
				default:
					return oControl.Text == null ? null : oControl.Name + " = " + oControl.Text + sFlags;
			}
		}

		private static string Nodes(Tree oTree, TreeNodeWeb oNode, int iDepth)
		{
			string sMenu = oNode.ContextMenu.Count == 0 ? "" : " {" + string.Join(", ", oNode.ContextMenu.Select(m => m.Text + "=" + m.Rule)) + "}";
			return Environment.NewLine + new string(' ', iDepth * 2) + oNode.NodeId + " \"" + oNode.Text + "\"" + sMenu + (oNode.NoMoreNodes ? " (no more)" : "")
				+ string.Concat(oTree.Nodes.Where(n => n.Parent == oNode).Select(n => Nodes(oTree, n, iDepth + 1)));
		}
	}
}
