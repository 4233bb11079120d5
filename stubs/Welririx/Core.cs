// Stand-in for the Welririx framework: results, the string table, the settings and the signed-in user.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Welririx.Core
{
	/// <summary>How serious a result item is.</summary>
	public enum ResultSeverity { Information, Warning, Error }

	/// <summary>Result codes the framework gives.</summary>
	public static class ResultCodes
	{
		public const long Created = 1001;
		public const long DuplicateFederalTaxID = 6020;
	}

	/// <summary>One message of a result.</summary>
	public class ResultItem
	{
		public long Code;
		public ResultSeverity Severity;
		public string Message;
		public bool Failed;
	}

	/// <summary>The outcome of an operation: success, no data found, or errors; '+' combines two.</summary>
	public class Result
	{
		private readonly List<ResultItem> m_oItems = new List<ResultItem>();

		public Result() { }

		public Result(long code, ResultSeverity severity, string message)
		{
			Add(code, severity, message);
		}

		/// <summary>A new successful result.</summary>
		public static Result Success => new Result();

		/// <summary>A new successful result that found nothing.</summary>
		public static Result NoDataFound => new Result { IsNoDataFound = true };

		/// <summary>A failed result of any severity.</summary>
		public static Result Failure(ResultSeverity severity, long code, string message)
		{
			Result oResult = new Result();
			oResult.m_oItems.Add(new ResultItem { Code = code, Severity = severity, Message = message, Failed = true });
			return oResult;
		}

		public IList<ResultItem> Items => m_oItems;
		public bool IsSuccess => !m_oItems.Any(i => i.Failed);
		public bool IsNoDataFound { get; private set; }
		public ResultSeverity Severity => m_oItems.Count == 0 ? ResultSeverity.Information : m_oItems.Max(i => i.Severity);
		public long Code => (m_oItems.FirstOrDefault(i => i.Failed) ?? m_oItems.FirstOrDefault())?.Code ?? 0;

		/// <summary>Adds a message; an error makes the result fail.</summary>
		public void Add(long code, ResultSeverity severity, string message)
		{
			m_oItems.Add(new ResultItem { Code = code, Severity = severity, Message = message, Failed = severity == ResultSeverity.Error });
		}

		public static Result operator +(Result a, Result b)
		{
			Result oResult = new Result { IsNoDataFound = (b ?? Success).IsNoDataFound };
			oResult.m_oItems.AddRange((a ?? Success).m_oItems);
			oResult.m_oItems.AddRange((b ?? Success).m_oItems);
			return oResult;
		}
	}

	/// <summary>Value conversions.</summary>
	public static class Converter
	{
		public static int CastToInt(object value) => (int)To(value, typeof(int));

		public static string CastToString(object value) => (string)To(value, typeof(string));

		/// <summary>Converts a posted or stored value to the given type; blank gives the type's empty value.</summary>
		public static object To(object value, Type type)
		{
			if (type == typeof(object) || (value != null && type.IsInstanceOfType(value)))
				return value;
			string sText = value is bool b ? (b ? "Y" : "N") : value is DateTime d ? Format(d) : Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
			if (type == typeof(string))
				return sText;
			if (type == typeof(bool))
				return sText == "Y" || sText.Equals("true", StringComparison.OrdinalIgnoreCase);
			if (type == typeof(DateTime))
				return sText.Trim().Length == 0 ? DateTime.MinValue : DateTime.Parse(sText, CultureInfo.CurrentCulture);
			return Convert.ChangeType(sText.Trim().Length == 0 ? 0m : decimal.Parse(sText, NumberStyles.Any, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
		}

		/// <summary>The text a value shows as: no date is blank, a date without time shows only the date.</summary>
		public static string Format(object value)
		{
			if (value is DateTime d)
				return d == DateTime.MinValue ? "" : d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			return value is bool b ? (b ? "Y" : "N") : Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
		}
	}

	/// <summary>The module's string table: id=text lines, {0} for arguments.</summary>
	public class StringTable
	{
		private readonly Dictionary<string, string> m_oStrings = new Dictionary<string, string>();

		internal StringTable(string sFile)
		{
			foreach (string sLine in File.ReadAllLines(sFile).Where(l => l.Contains("=")))
				m_oStrings[sLine.Substring(0, sLine.IndexOf('=')).Trim()] = sLine.Substring(sLine.IndexOf('=') + 1).Trim();
		}

		public void LoadLocalString(ref string sText, string sId) => LoadLocalString(ref sText, null, sId);

		/// <summary>Sets the text of the string id, its arguments filled in; an unknown id gives the id.</summary>
		public void LoadLocalString(ref string sText, object oOwner, string sId, params string[] args)
		{
			sText = m_oStrings.TryGetValue(sId, out string sFormat) ? string.Format(sFormat, args ?? new string[0]) : sId;
		}
	}

	/// <summary>The application's settings, read from web.config's appSettings.</summary>
	public class SystemConfig
	{
		public NameValueCollection AppSettings { get; } = new NameValueCollection();

		internal SystemConfig(string sFile)
		{
			XmlDocument oDoc = new XmlDocument();
			oDoc.Load(sFile);
			foreach (XmlElement oAdd in oDoc.SelectNodes("//appSettings/add"))
				AppSettings[oAdd.GetAttribute("key")] = oAdd.GetAttribute("value");
		}

		public string SSNDataType => AppSettings["SSNDataType"];
	}

	/// <summary>The signed-in user: a plain stand-in for the sign-in service.</summary>
	public class User
	{
		public string EmployeeID { get; set; } = "";
		public HashSet<int> AccessCodes { get; } = new HashSet<int>();

		public bool HasAccess(int iCode) => AccessCodes.Contains(iCode);
	}

	/// <summary>The running application: strings, settings, today and the signed-in user.</summary>
	public static class ServerApplication
	{
		private static StringTable m_oStrings;
		private static SystemConfig m_oConfig;

		/// <summary>The folder that holds web.config and the module's views (Resources/).</summary>
		public static string RootPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
		public static StringTable Strings => m_oStrings ?? (m_oStrings = new StringTable(Path.Combine(RootPath, "Resources", "Strings.txt")));
		public static SystemConfig SysConfig => m_oConfig ?? (m_oConfig = new SystemConfig(Path.Combine(RootPath, "web.config")));
		public static User CurrentUser { get; set; } = new User();

		public static DateTime GetDateToday() => DateTime.Today;
	}
}
