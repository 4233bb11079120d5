// Stand-in for the Welririx framework: the data store (one DataSet kept in an XML file) and the where clauses.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Welririx.Core.Business;

namespace Welririx.Core.Data
{
	/// <summary>The data store: a table per business object, read from and written back to one XML file.</summary>
	public static class DataStore
	{
		private static DataSet m_oSnapshot;
		private static int m_iDepth;

		public static DataSet Data { get; private set; } = new DataSet("Welririx");
		public static string FileName { get; private set; }

		/// <summary>Reads the store from the file (if it exists); commits write it back.</summary>
		public static void Open(string sFile)
		{
			FileName = sFile;
			Data = new DataSet("Welririx");
			m_oSnapshot = null;
			m_iDepth = 0;
			if (sFile != null && File.Exists(sFile))
				Data.ReadXml(sFile);
		}

		internal static DataTable Table(Component oComponent)
		{
			DataTable oTable = Data.Tables[oComponent.Table] ?? Data.Tables.Add(oComponent.Table);
			foreach (string sColumn in oComponent.AllColumns.Where(c => !oTable.Columns.Contains(c)))
				oTable.Columns.Add(sColumn, typeof(string));
			return oTable;
		}

		/// <summary>The stored text of a value: blank strings are " ", no date is nothing.</summary>
		internal static object ToText(object value)
		{
			if (value == null || (value is DateTime d && d == DateTime.MinValue))
				return DBNull.Value;
			string sText = value is DateTime dt ? dt.ToString("s", CultureInfo.InvariantCulture) : Converter.Format(value);
			return sText.Length == 0 ? " " : sText;
		}

		internal static object FromText(object text, Type type)
		{
			return Converter.To(text is DBNull || text == null ? (type == typeof(string) ? " " : null) : text, type);
		}

		internal static DataRow Find(Component oComponent)
		{
			return Table(oComponent).Rows.Cast<DataRow>().FirstOrDefault(r => oComponent.Keys.All(k => Equals(r[k], ToText(oComponent.GetProperty(k)))));
		}

		internal static Result Insert(Component oComponent)
		{
			DataTable oTable = Table(oComponent);
			string sKey = oComponent.Keys[0];
			if (oComponent.Keys.Length == 1 && Equals(oComponent.GetProperty(sKey), 0))
				oComponent.SetProperty(sKey, oTable.Rows.Cast<DataRow>().Select(r => Converter.CastToInt(r[sKey] is DBNull ? 0 : r[sKey])).DefaultIfEmpty(0).Max() + 1);
			if (Find(oComponent) != null)
				return new Result(6011, ResultSeverity.Error, "Record already exists in " + oComponent.Table);
			DataRow oRow = oTable.NewRow();
			Write(oComponent, oRow);
			oTable.Rows.Add(oRow);
			return Save();
		}

		internal static Result Update(Component oComponent)
		{
			DataRow oRow = Find(oComponent);
			if (oRow == null)
				return Result.NoDataFound;
			Write(oComponent, oRow);
			return Save();
		}

		internal static Result Delete(Component oComponent)
		{
			DataRow oRow = Find(oComponent);
			if (oRow == null)
				return Result.NoDataFound;
			oRow.Table.Rows.Remove(oRow);
			return Save();
		}

		private static void Write(Component oComponent, DataRow oRow)
		{
			foreach (string sColumn in oComponent.AllColumns)
				oRow[sColumn] = ToText(oComponent.GetProperty(sColumn));
		}

		public static Result BeginTransaction()
		{
			if (m_iDepth++ == 0)
				m_oSnapshot = Data.Copy();
			return Result.Success;
		}

		public static Result CommitTransaction()
		{
			m_iDepth = Math.Max(0, m_iDepth - 1);
			if (m_iDepth == 0)
				m_oSnapshot = null;
			return Save();
		}

		/// <summary>Undoes everything since the outermost BeginTransaction.</summary>
		public static Result RollBackTransaction()
		{
			if (m_oSnapshot != null)
				Data = m_oSnapshot;
			m_oSnapshot = null;
			m_iDepth = 0;
			return Result.Success;
		}

		private static Result Save()
		{
			if (m_iDepth == 0 && FileName != null)
				Data.WriteXml(FileName);
			return Result.Success;
		}
	}

	/// <summary>How a where clause compares a value.</summary>
	public enum ComparisonOperator { Equal, NotEqual, IsNull, Greater, GreaterThanOrEqualTo, GreaterEqualThan, SmallerEqualThan, Before, StartsWith }

	/// <summary>How a where clause joins the one before it.</summary>
	public enum Concatinator { And, Or, AND = And, OR = Or }

	/// <summary>One part of a where clause.</summary>
	public abstract class DBOperative
	{
		internal virtual Concatinator JoinWithBefore => Concatinator.And;

		internal abstract bool Matches(object oItem);
	}

	/// <summary>Where clauses, joined in order.</summary>
	public class DBOperativeCollection : List<DBOperative>
	{
		internal bool Matches(object oItem, Concatinator eJoin)
		{
			bool? bMatch = null;
			foreach (DBOperative oOp in this)
			{
				bool bThis = oOp.Matches(oItem);
				Concatinator eWith = oOp is IDOpNestCollection ? oOp.JoinWithBefore : eJoin;
				bMatch = bMatch == null ? bThis : eWith == Concatinator.Or ? bMatch.Value || bThis : bMatch.Value && bThis;
			}
			return bMatch ?? true;
		}
	}

	/// <summary>Compares the value at "Object.Path" of an item with a value.</summary>
	public class IDOperativeByCommonID : DBOperative
	{
		private readonly string m_sPath;
		private readonly ComparisonOperator m_eOperator;
		private readonly object m_oValue;

		public IDOperativeByCommonID(string sModule, string sCommonId, ComparisonOperator eOperator, object oValue)
		{
			m_sPath = sCommonId.Substring(sCommonId.IndexOf('.') + 1);
			m_eOperator = eOperator;
			m_oValue = oValue;
		}

		internal override bool Matches(object oItem) => Values(oItem, m_sPath.Split('.'), 0).Any(Compare);

		/// <summary>The values at the path: a collection gives each item's, a component at the end gives its key.</summary>
		private static IEnumerable<object> Values(object oValue, string[] asPath, int i)
		{
			if (oValue is IComponentCollection)
				return ((IComponentCollection)oValue).Cast<object>().SelectMany(o => Values(o, asPath, i));
			if (i == asPath.Length)
				return new[] { oValue is Component c ? c.KeyValue : oValue };
			var oProperty = oValue?.GetType().GetProperty(asPath[i]);
			return oProperty == null ? new object[0] : Values(oProperty.GetValue(oValue), asPath, i + 1);
		}

		private bool Compare(object oValue)
		{
			string sText = Converter.Format(oValue).Trim();
			switch (m_eOperator)
			{
				case ComparisonOperator.IsNull: return sText.Length == 0;
				case ComparisonOperator.StartsWith: return sText.StartsWith(Converter.Format(m_oValue).Trim(), StringComparison.OrdinalIgnoreCase);
				case ComparisonOperator.Equal: return Order(oValue) == 0;
				case ComparisonOperator.NotEqual: return Order(oValue) != 0;
				case ComparisonOperator.Greater: return Order(oValue) > 0;
				case ComparisonOperator.Before: return Order(oValue) < 0;
				case ComparisonOperator.SmallerEqualThan: return Order(oValue) <= 0;
				default: return Order(oValue) >= 0;
			}
		}

		private int Order(object oValue)
		{
			if (m_oValue is DateTime dValue)
				return ((DateTime)Converter.To(oValue, typeof(DateTime))).CompareTo(dValue);
			if (m_oValue is int || m_oValue is decimal)
				return ((decimal)Converter.To(oValue, typeof(decimal))).CompareTo(Convert.ToDecimal(m_oValue));
			return string.Compare(Converter.Format(oValue), Converter.Format(m_oValue), StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>Where clauses in brackets: joined inside by one joiner, to what came before by the other.</summary>
	public class IDOpNestCollection : DBOperative
	{
		private readonly DBOperativeCollection m_oOps;
		private readonly Concatinator m_eWithBefore, m_eInside;

		public IDOpNestCollection(DBOperativeCollection oOps, Concatinator eWithBefore, Concatinator eInside)
		{
			m_oOps = oOps;
			m_eWithBefore = eWithBefore;
			m_eInside = eInside;
		}

		internal override Concatinator JoinWithBefore => m_eWithBefore;

		internal override bool Matches(object oItem) => m_oOps.Matches(oItem, m_eInside);
	}
}
