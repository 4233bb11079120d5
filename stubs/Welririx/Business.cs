// Stand-in for the Welririx framework: components and collections kept in the data store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	/// <summary>The values that stand for "none".</summary>
	public static class NullDefault
	{
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
	}

	/// <summary>A business object.</summary>
	public interface IComponent
	{
		bool AutoLoad { get; set; }
		object GetProperty(string sPath);
		Result SetProperty(string sPath, object oValue);
		Result LoadByKey();
		Result LoadByID();
		Result Load();
		Result Inquire();
		Result Add();
		Result Update();
		Result Delete();
		Result AddTransaction();
		Result UpdateTransaction();
		Result DeleteTransaction();
		Result BeginTransaction(string sName = null);
		Result CommitTransaction(string sName = null);
		Result RollBackTransaction(string sName = null);
	}

	/// <summary>A collection of business objects.</summary>
	public interface IComponentCollection : IComponent, IEnumerable
	{
		int Count { get; }
		int MaxCollectionRecords { get; set; }
		IComponent NewChild();
		Result Remove(IComponent oItem);
		Result RemoveAt(int iIndex);
		Result FindByKey(object oKey, ref IComponent oItem);
		void Clear();
	}

	/// <summary>A typed collection of business objects, loaded with a filter and an order.</summary>
	public interface IComponentCollection<T> : IComponentCollection
	{
		T this[int iIndex] { get; }
		Result Load(Expression<Func<T, bool>> oFilter, params Expression<Func<T, object>>[] aoOrder);
		Result Load(params Expression<Func<T, object>>[] aoOrder);
	}

	/// <summary>A collection of links, found by the key of what they link to.</summary>
	public interface ILinkComponentCollection
	{
		Result FindByLinkKey(object oKey, ref IComponent oItem);
	}

	/// <summary>Reads and writes values on dotted property paths.</summary>
	public static class PropertyPath
	{
		public static object Get(object oObject, string sPath)
		{
			foreach (string sName in Split(sPath))
				oObject = oObject?.GetType().GetProperty(sName)?.GetValue(oObject);
			return oObject;
		}

		public static Result Set(object oObject, string sPath, object oValue)
		{
			string[] asPath = Split(sPath);
			object oParent = Get(oObject, string.Join(".", asPath.Take(asPath.Length - 1)));
			PropertyInfo oProperty = oParent?.GetType().GetProperty(asPath.Last());
			if (oProperty == null || !oProperty.CanWrite)
				return new Result(1, ResultSeverity.Error, "No property " + sPath);
			oProperty.SetValue(oParent, Converter.To(oValue, oProperty.PropertyType));
			return Result.Success;
		}

		/// <summary>The declared type at the path, or null.</summary>
		public static Type TypeOf(Type oType, string sPath)
		{
			foreach (string sName in Split(sPath))
				oType = oType?.GetProperty(sName)?.PropertyType;
			return oType;
		}

		private static string[] Split(string sPath) => string.IsNullOrEmpty(sPath) ? new string[0] : sPath.Split('.');
	}

	/// <summary>A business object stored as a row of its table; its columns are bind paths.</summary>
	public abstract class Component : IComponent
	{
		/// <summary>The table that holds this kind of object.</summary>
		protected internal abstract string Table { get; }

		/// <summary>The key columns (bind paths); one int key column is numbered on add.</summary>
		protected internal abstract string[] Keys { get; }

		/// <summary>The other columns (bind paths).</summary>
		protected abstract string[] Columns { get; }

		internal IEnumerable<string> AllColumns => Keys.Concat(Columns);
		internal object KeyValue => GetProperty(Keys[0]);

		public bool AutoLoad { get; set; } = true;

		public object GetProperty(string sPath) => PropertyPath.Get(this, sPath);

		public Result SetProperty(string sPath, object oValue) => PropertyPath.Set(this, sPath, oValue);

		/// <summary>Fills the object from its row; NoDataFound, values left alone, when there is none.</summary>
		public Result LoadByKey()
		{
			DataRow oRow = DataStore.Find(this);
			if (oRow == null)
				return Result.NoDataFound;
			Fill(oRow);
			return Result.Success;
		}

		public Result LoadByID() => LoadByKey();
		public Result Load() => LoadByKey();
		public Result Inquire() => LoadByKey();

		internal void Fill(DataRow oRow)
		{
			foreach (string sColumn in AllColumns)
				SetProperty(sColumn, DataStore.FromText(oRow.Table.Columns.Contains(sColumn) ? oRow[sColumn] : null, PropertyPath.TypeOf(GetType(), sColumn)));
			OnLoaded();
		}

		/// <summary>Called after the object is filled from the store.</summary>
		protected virtual void OnLoaded() { }

		public virtual Result Add() => DataStore.Insert(this);
		public virtual Result Update() => DataStore.Update(this);
		public virtual Result Delete() => DataStore.Delete(this);

		public Result AddTransaction() => InTransaction(Add);
		public Result UpdateTransaction() => InTransaction(Update);
		public Result DeleteTransaction() => InTransaction(Delete);

		internal static Result InTransaction(Func<Result> oWork)
		{
			Result oResult = DataStore.BeginTransaction() + oWork();
			return oResult + (oResult.IsSuccess ? DataStore.CommitTransaction() : DataStore.RollBackTransaction());
		}

		public Result BeginTransaction(string sName = null) => DataStore.BeginTransaction();
		public Result CommitTransaction(string sName = null) => DataStore.CommitTransaction();
		public Result RollBackTransaction(string sName = null) => DataStore.RollBackTransaction();

		/// <summary>Loads a child collection of this object by this object's key, once.</summary>
		protected TCollection Child<TCollection>(ref TCollection oField, string sParentPath) where TCollection : class, IComponentCollection, new()
		{
			if (oField == null)
			{
				oField = new TCollection();
				((IStoredCollection)oField).SetParent(sParentPath, KeyValue);
				if (AutoLoad)
					oField.Load();
			}
			return oField;
		}
	}

	internal interface IStoredCollection
	{
		Type ItemType { get; }
		void SetParent(string sParentPath, object oParentKey);
		Result Load(DBOperativeCollection oWheres);
	}

	/// <summary>A collection of stored business objects of one kind.</summary>
	public class ComponentCollection<TItem, TImpl> : IComponentCollection<TItem>, IStoredCollection where TImpl : Component, TItem, new()
	{
		protected readonly List<TItem> m_oItems = new List<TItem>();
		private string m_sParentPath;
		private object m_oParentKey;

		Type IStoredCollection.ItemType => typeof(TImpl);

		public int Count => m_oItems.Count;
		public int MaxCollectionRecords { get; set; }
		public TItem this[int iIndex] => m_oItems[iIndex];

		/// <summary>Makes this the child collection of the object whose key is at the path.</summary>
		public void SetParent(string sParentPath, object oParentKey)
		{
			m_sParentPath = sParentPath;
			m_oParentKey = oParentKey;
		}

		public Result Load() => LoadItems(null, null);
		public Result LoadByID() => Load();
		public Result Load(params Expression<Func<TItem, object>>[] aoOrder) => Load(null, aoOrder);

		public Result Load(Expression<Func<TItem, bool>> oFilter, params Expression<Func<TItem, object>>[] aoOrder)
		{
			Func<TItem, bool> fFilter = oFilter?.Compile();
			return LoadItems(i => fFilter == null || fFilter(i), aoOrder?.Select(o => o.Compile()).ToArray());
		}

		/// <summary>Loads the objects that the where clauses match.</summary>
		public Result Load(DBOperativeCollection oWheres) => LoadItems(i => oWheres.Matches(i, Concatinator.And), null);

		protected Result LoadItems(Func<TItem, bool> fFilter, Func<TItem, object>[] afOrder)
		{
			m_oItems.Clear();
			TImpl oProto = new TImpl();
			IEnumerable<TItem> oItems = DataStore.Table(oProto).Rows.Cast<DataRow>()
				.Where(r => m_sParentPath == null || Equals(r[m_sParentPath], DataStore.ToText(m_oParentKey)))
				.Select(r => { TImpl oItem = new TImpl(); oItem.Fill(r); return (TItem)oItem; })
				.Where(fFilter ?? (i => true))
				.OrderBy(i => ((Component)(object)i).KeyValue);
			for (int i = 0; i < (afOrder?.Length ?? 0); i++)
				oItems = i == 0 ? oItems.OrderBy(afOrder[i]) : ((IOrderedEnumerable<TItem>)oItems).ThenBy(afOrder[i]);
			m_oItems.AddRange(MaxCollectionRecords > 0 ? oItems.Take(MaxCollectionRecords) : oItems);
			return m_oItems.Count > 0 ? Result.Success : Result.NoDataFound;
		}

		public IComponent NewChild()
		{
			TImpl oItem = new TImpl();
			if (m_sParentPath != null)
				oItem.SetProperty(m_sParentPath, m_oParentKey);
			m_oItems.Add(oItem);
			return oItem;
		}

		public Result Remove(IComponent oItem) => m_oItems.Remove((TItem)oItem) ? Result.Success : Result.NoDataFound;

		public Result RemoveAt(int iIndex)
		{
			m_oItems.RemoveAt(iIndex);
			return Result.Success;
		}

		public Result FindByKey(object oKey, ref IComponent oItem)
		{
			TImpl oFound = m_oItems.Cast<TImpl>().FirstOrDefault(i => Converter.Format(i.KeyValue) == Converter.Format(oKey));
			if (oFound == null)
				return Result.NoDataFound;
			oItem = oFound;
			return Result.Success;
		}

		public void Clear() => m_oItems.Clear();

		#region The collection as a component: the work is done on each item

		public bool AutoLoad { get; set; } = true;
		public object GetProperty(string sPath) => PropertyPath.Get(this, sPath);
		public Result SetProperty(string sPath, object oValue) => PropertyPath.Set(this, sPath, oValue);
		public Result LoadByKey() => Load();
		public Result Inquire() => Load();
		public Result Add() => Each(i => i.Add());
		public Result Update() => Each(i => i.Update());
		public Result Delete() => Each(i => i.Delete());
		public Result AddTransaction() => Component.InTransaction(Add);
		public Result UpdateTransaction() => Component.InTransaction(Update);
		public Result DeleteTransaction() => Component.InTransaction(Delete);
		public Result BeginTransaction(string sName = null) => DataStore.BeginTransaction();
		public Result CommitTransaction(string sName = null) => DataStore.CommitTransaction();
		public Result RollBackTransaction(string sName = null) => DataStore.RollBackTransaction();

		private Result Each(Func<TImpl, Result> fWork) => m_oItems.Cast<TImpl>().Aggregate(Result.Success, (r, i) => r + fWork(i));

		#endregion

		public IEnumerator GetEnumerator() => m_oItems.GetEnumerator();
	}
}
