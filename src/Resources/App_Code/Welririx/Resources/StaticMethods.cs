/*
 * Helper routines shared by the resource pages for saving grid changes, choosing default
 * attachments and running transactions around single business components. FromGrid takes a posted
 * GridState, resolves the child collection on the main component from the grid's bind, and handles
 * one kind of change per call: added rows first, else updated rows, else deleted keys. Added and
 * updated rows are copied into a component by BindGridRowsToComponent. Updated rows are matched to
 * existing children through GetCodeDefProperty, GetGridCell and FindByProperty. The Add, Update
 * and Delete helpers wrap one call in BeginTransaction, then commit on success or roll back
 * otherwise.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources
{
	/// <summary>
	/// Summary description for the static methods.
	/// </summary>
	public struct StaticMethods
	{
		//============================================================
		// Called to return a GridState from an object
		//============================================================
		public static GridState GridState(object o)
		{
			// Returns null rather than throwing when o is not a GridState.
			if (o is GridState) return (GridState) o;
				else return null;
		}
		//============================================================
		// Binds an Added or Updated grid row to the Component.  If both rows exist,
		// the Added row takes precedence.
		//============================================================
		public static Result BindGridRowsToComponent(GridState gs, ref IComponent item)
		{
			Result result = Result.Success;
			// AutoLoad is switched off on the item before any property is set and is not restored
			// afterwards.
			item.AutoLoad = false;

			// Added rows take priority over updated rows. The chosen set must hold exactly one
			// row: zero rows, or two or more, return NoDataFound without setting any property.
			GridState.GridRowCollection rowset = null;
			if (gs.AddedRows.Count > 0)
				rowset = gs.AddedRows;
			else if (gs.UpdatedRows.Count > 0)
				rowset = gs.UpdatedRows;

			if (rowset != null && rowset.Count == 1)
			{
				foreach (GridState.GridCell gc in rowset[0].Cells)
				{
					// Only cells whose column ID starts with gc_b_ and whose Bind is not empty are
					// copied, with Bind used as the property path on item. Each SetProperty result
					// is accumulated, so one failure fails the whole bind, but the later cells are
					// still set.
					if (gc.Column.ID != null && gc.Column.ID.StartsWith("gc_b_") && gc.Column.Bind.Length > 0)
						result += item.SetProperty(gc.Column.Bind, gc.Value);
				}
			}
			else
			{
				result = Result.NoDataFound;
			}
			return result;
		}
		//============================================================
		// Called from the page to handle a save operation
		//============================================================
		public static Result FromGrid(IComponent boMain, GridState gs, VisualContext VContext, bool bTransaction)
		{
			Result result = Result.Success;
			// Without a main component or a grid bind, nothing is saved and a
			// FailedLoadingMainObjBind error is returned.
			if (boMain != null && gs.Bind != null && gs.Bind.Length > 0)
			{
				// Drops everything up to the first dot of the grid bind to get the property name
				// on boMain, so Employee.Qualifications becomes Qualifications. With no dot,
				// IndexOf gives -1 and the whole bind is used. If that property is not a component
				// collection, Success is returned with no changes.
				string sBind = gs.Bind.Substring(gs.Bind.IndexOf(".") + 1);
				object obj = boMain.GetProperty(sBind);
				if (obj is IComponentCollection)
				{
					IComponentCollection collection = (IComponentCollection) obj;
					IComponent item = null;

					if (gs.AddedRows.Count > 0)
					{
						// A new child is created in the collection, filled from the single added
						// row, and linked to its owner by copying boMain's EmployeeID into
						// Employee.EmployeeID. It is written to the store only when bTransaction
						// is true.
						item = collection.NewChild();
						result = BindGridRowsToComponent(gs, ref item);

						if (result.IsSuccess)
						{
							item.SetProperty("Employee.EmployeeID", boMain.GetProperty("EmployeeID"));
							if (bTransaction)
								result = AddTransaction(item);
						}
						// On failure the new child is taken back out of the collection and the
						// grid is refreshed. Per the existing comment, code 6011 means a unique
						// constraint was hit, so a readable error is appended.
						if (!result.IsSuccess)
						{
							// Remove the plugin from the collection if things went wrong
							collection.Remove(item);
							result += gs.Refresh(true);
							if (result.Code == 6011)  // DBResult.UniqueConstraintViolated
							{
								// Add error to highlight the issue of environment not being able to
								// determine which field causes the violation.
								result += new Result(6011, ResultSeverity.Error, "Record already exists and a constraint would be violated.  Check unique database constraints");
							}
						}
						else
						{
							result += gs.Refresh(true);
						}
					}
					else if (gs.UpdatedRows.Count > 0)
					{
						GridState.GridRowCollection rowset = gs.UpdatedRows;
						// An updated row is matched to an existing child by the collection's code
						// property. When no match is found, the row is dropped and only the grid
						// is refreshed.
						if (rowset.Count == 1)
						{
							item = FindComponentByCodeInGridRow(rowset[0], collection); 
							if (item != null)
							{
								result = BindGridRowsToComponent(gs, ref item);
								if (bTransaction && result.IsSuccess)
									result += UpdateTransaction(item);
							}
							gs.Refresh(true);
						}
					}
					else if (gs.DeletedKeys.Count > 0)
					{
						// With bTransaction, all deletions share one collection transaction. It is
						// committed after the grid refresh, or rolled back on any failure.
						if (bTransaction)
							result = collection.BeginTransaction();
						if (result.IsSuccess)
						{
							try
							{
								IEnumerator enumerator = gs.DeletedKeys.GetEnumerator();
								// The loop stops once result is no longer a success. Link
								// collections are searched by link key and other collections by
								// key, and an item is removed only when its lookup succeeded with
								// data.
								while (result.IsSuccess && enumerator.MoveNext())
								{
									if ((collection is ILinkComponentCollection))
										result += ((ILinkComponentCollection) collection).FindByLinkKey(enumerator.Current, ref item);
									else
										result += collection.FindByKey(enumerator.Current, ref item);

									if (result.IsSuccess && !result.IsNoDataFound)
									{
										// The item is always removed from the in-memory
										// collection, but Delete is called on it only when
										// bTransaction is true.
										result += collection.Remove(item);
										if (bTransaction)
											item.Delete();
									}
								}
							}
							catch (Exception)
							{
								// Any exception during a lookup or removal becomes a
								// FailedDeletingObjByKey error, which leads to the rollback below.
								result.Add(EmployeeAppletErrors.FailedDeletingObjByKey, ResultSeverity.Error, "Exception deleting grid rows");
							}
						}
						if (result.IsSuccess)
						{
							gs.Refresh(true);
							if (bTransaction)
								result = collection.CommitTransaction();
						}
						else if (bTransaction)
							collection.RollBackTransaction();
					}
				}
			}
			else
				result.Add(EmployeeAppletErrors.FailedLoadingMainObjBind, ResultSeverity.Error, "Failed to load employee information");

			return result;
		}
		//============================================================
		// Finds a Component in a collection based on a key column and value
		// sourced from a grid row
		//============================================================
		public static IComponent FindComponentByCodeInGridRow(GridState.GridRow gridrow, IComponentCollection collection)
		{
			// Returns null when the collection type has no known code property, or when the row
			// holds no string value for it.
			IComponent component = null;
			string property_name = GetCodeDefProperty(collection);
			if (property_name.Length > 0)
			component = FindByProperty(collection, property_name, GetGridCell(gridrow, property_name) as string);		
			return component;
		}
		public static IComponent FindByProperty(IComponentCollection collection, string sProperty, object oValue)
		{
			IComponent component = null;
			// A null value matches nothing. Otherwise the first child whose property Equals oValue
			// is returned, so duplicate codes resolve to the earliest item.
			if (oValue != null)
			{
				foreach (IComponent item in collection)
				{
					object obj = item.GetProperty(sProperty);
					if (obj.Equals(oValue))
					{
						component = item;
						break;
					}
				}
			}
			return component;
		}
		public static string GetCodeDefProperty(IComponentCollection collection)
		{
			string sBind = "";
			// Only qualification and job classification collections have a code property. Any
			// other collection gets an empty string, which makes FindComponentByCodeInGridRow
			// return null.
			if (collection is IQualificationCollection)
				sBind = "QualificationType.Code";
			else if (collection is IJobClassificationCollection)
				sBind = "JobClassification.Code";
			return sBind;
		}

		//============================================================
		// Called by the Resource Attachments page to set default attachment
		//============================================================
		public static Result SetDefaultAttachment(IEmployee employee, int AttachmentKey)
		{
			// Overload for callers that do not need the matching link returned.
			IEmployeeAttachment defattachment = null;
			return SetDefaultAttachment(employee, AttachmentKey, ref defattachment);
		}
		public static Result SetDefaultAttachment(IEmployee employee, int AttachmentKey, ref IEmployeeAttachment attachmentlink)
		{
			Result result = Result.Success;

			// Loads the links, then changes their flags inside one collection transaction. Each
			// link whose attachment key matches is set to Y and returned through attachmentlink,
			// and every other link still marked Y is set to N. If no link matches, attachmentlink
			// keeps its incoming value and all defaults are cleared.
			result = employee.Attachments.LoadByID();
			
			result += employee.Attachments.BeginTransaction();
			if (result.IsSuccess)
			{
				foreach (IEmployeeAttachment link in employee.Attachments)
				{
					if (link.Attachment.AttachmentKey.Equals(AttachmentKey))
					{
						if (! link.IsDefault.Equals("Y"))
						{
							link.IsDefault = "Y";
							result += link.Update();
							attachmentlink = link;
						}
						else
						{
							attachmentlink = link;
						}
					}
					else
					{
						// Make sure we're not one of the other attachments that is still set to default
						if (link.IsDefault.Equals("Y"))
						{
							link.IsDefault = "N";
							result += link.Update();
						}
					}
				}
			}
			// Commits only when the load, BeginTransaction and every link update succeeded;
			// otherwise it rolls back.
			if (result.IsSuccess)
				employee.Attachments.CommitTransaction();
			else
				employee.Attachments.RollBackTransaction();

			return result;
		}
		//============================================================
		// Called by the Resource Attachments page to show default attachment
		//============================================================
		public static Result ShowDefaultThumbnail(IEmployee employee, System.Web.UI.WebControls.Image img)
		{
			// When loading fails or finds nothing, the image is hidden. Otherwise only the first
			// link marked Y is used, and the image URL is set only if both the thumbnail file and
			// the catalog thumbnail path are non-empty.
			Result result = employee.Attachments.Load();

			// Scan attachments looking for default attachment.  Make sure the url is formed to point
			// to the thumbnail image.
			if (result.IsSuccess && !result.IsNoDataFound)
			{
				foreach (IEmployeeAttachment link in employee.Attachments)
				{
					if (link.IsDefault.Equals("Y"))
					{
						Welririx.Core.Attachments.IAttachment attachment = link.Attachment;
						string thumb_file = attachment.ThumbFile;
						string thumb_path = attachment.Catalog.ThumbnailPath;
						if (thumb_file != null && thumb_path != null &&
							thumb_file.Length > 0 && thumb_path.Length > 0)
						{
							// The URL is built from this server's host name, the catalog's
							// thumbnail path and the thumbnail file name, joined by slashes.
							img.ImageUrl = "http://" + System.Net.Dns.GetHostName() + "/" + thumb_path + "/" + thumb_file;
						}
						break;
					}
				}
			}
			else
			{
				img.Visible = false;
			}
			return result;
		}
		//================================================================
		// Generic transaction Add Methods
		//================================================================
		public static Result AddTransaction(IComponent boMain, IComponent boChild)
		{
			// The child is added only when the main component inquires successfully and returns
			// data, and its Employee.EmployeeID is copied from boMain's EmployeeID first.
			// Otherwise the Inquire result is returned as it is.
			Result result = boMain.Inquire();
			if (result.IsSuccess && !result.IsNoDataFound)
			{
                boChild.SetProperty("Employee.EmployeeID", boMain.GetProperty("EmployeeID"));
				result += AddTransaction(boChild);
			}
			return result;
		}
		//================================================================
		// Generic transaction Update Methods
		//================================================================
		public static Result UpdateTransaction(IComponent boMain, IComponent boChild)
		{
			// Same guard as the add form: the child is updated only after boMain inquires
			// successfully with data.
			Result result = boMain.Inquire();
			if (result.IsSuccess && !result.IsNoDataFound)
			{
				result += UpdateTransaction(boChild);
			}
			return result;
		}
		//================================================================
		// Generic transaction Delete Methods
		//================================================================
		public static Result DeleteTransaction(IComponent boMain, IComponent boChild)
		{
			Result result = boMain.Inquire();
			if (result.IsSuccess && !result.IsNoDataFound)
			{
				result += DeleteTransaction(boChild);
			}
			return result;
		}
		//================================================================
		// Generic transaction Add Methods
		//================================================================
		public static Result AddTransaction(IComponent boItem)
		{
			// Runs Add between BeginTransaction and CommitTransaction. Any failure, including a
			// failed begin, triggers RollBackTransaction, and every step's result is accumulated
			// into the one returned.
			Result result = boItem.BeginTransaction();
			if (result.IsSuccess)
			{
				result += boItem.Add();
			}
			if (result.IsSuccess)
			{
				result += boItem.CommitTransaction();
			}
			else
			{
				result += boItem.RollBackTransaction();
			}
			return result;
		}
		//================================================================
		// Generic transaction Update Methods
		//================================================================
		public static Result UpdateTransaction(IComponent boItem)
		{
			Result result = boItem.BeginTransaction();
			if (result.IsSuccess)
			{
				result += boItem.Update();
			}
			if (result.IsSuccess)
			{
				result += boItem.CommitTransaction();
			}
			else
			{
				result += boItem.RollBackTransaction();
			}
			return result;
		}
		//================================================================
		// Generic transaction Update Methods
		//================================================================
		public static Result UpdateTransaction(VisualContext VContext, IComponent boItem)
		{
			// Works like UpdateTransaction(IComponent), except that an exception from Update is
			// shown in an error box on the context page and recorded as an error. The transaction
			// is then rolled back instead of the exception escaping.
			Result result = boItem.BeginTransaction();
			if (result.IsSuccess)
			{
				try
				{
					result += boItem.Update();
				}
				catch (Exception e)
				{
					VisualApplet.OpenErrorBox(e, VContext.Page);
					result.Add(1056496, ResultSeverity.Error, "Exception updating record");
				}
			}
			if (result.IsSuccess)
			{
				result += boItem.CommitTransaction();
			}
			else
			{
				result += boItem.RollBackTransaction();
			}
			return result;
		}
		//================================================================
		// Generic transaction Delete Methods
		//================================================================
		public static Result DeleteTransaction(IComponent boItem)
		{
			Result result = boItem.BeginTransaction();
			if (result.IsSuccess)
			{
				result += boItem.Delete();
			}
			if (result.IsSuccess)
			{
				result += boItem.CommitTransaction();
			}
			else
			{
				result += boItem.RollBackTransaction();
			}
			return result;
		}
		//================================================================
		// Returns a cell from a grid row that matches the search text
		//================================================================
		public static object GetGridCell(GridState.GridRow gridrow, string sBind) 
		{
			// Returns the value of the first cell whose column has an ID and whose Bind compares
			// equal to sBind, or null when none matches.
			object cell = null;
			foreach (GridState.GridCell gc in gridrow.Cells) 
			{
				if (gc.Column.ID != null && gc.Column.Bind.CompareTo(sBind) == 0) 
				{
					cell = gc.Value;
					break;
				}
			}
			return cell;
		}
		public static string GetGridCellString(string sBind, GridState.GridRow theRow)
		{
			// Same lookup as GetGridCell, but the value is returned as text, and an empty string
			// stands for no match.
			string sValue = "";
			foreach (GridState.GridCell gc in theRow.Cells)
			{
				if (gc.Column.ID != null && gc.Column.Bind.CompareTo(sBind) == 0)
				{
					sValue = gc.Value.ToString();
					break;
				}
			}
			return sValue;
		}
		public static object GetGridCellValue(string sBind, GridState.GridRow theRow)
		{
			// Same result as GetGridCell, with the arguments taken in the other order.
			object oValue = null;
			foreach (GridState.GridCell gc in theRow.Cells)
			{
				if (gc.Column.ID != null && gc.Column.Bind.CompareTo(sBind) == 0)
				{
					oValue = gc.Value;
					break;
				}
			}
			return oValue;
		}
	}
}
