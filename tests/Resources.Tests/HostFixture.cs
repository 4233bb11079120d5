using System;
using System.IO;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Resources.Tests
{
	/// <summary>
	/// Runs the host's typed commands on a fresh copy of the sample data.
	/// </summary>
	public abstract class HostFixture : IDisposable
	{
		/// <summary>
		/// Each fixture gets its own temp copy of the sample data, so every test starts from the
		/// same rows and writes from one test never reach another; Dispose deletes the copy.
		/// </summary>
		private readonly string m_sData = Path.GetTempFileName();
		protected Shell Host;

		/// <summary>
		/// Default access list for the host; a test class that needs other access passes its own
		/// list to the other constructor.
		/// </summary>
		protected HostFixture() : this("1479,1481,1498,1499,1501,1523,1525,1819,9563") { }

		protected HostFixture(string sAccess)
		{
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleData.xml"), m_sData, true);
			// SysConfig is static and shared by every test, which is one reason the assembly runs
			// tests one at a time. Set before the Shell is built; the viewer's "[max 4]" SSN field
			// expects it.
			ServerApplication.SysConfig.AppSettings["SSNDataType"] = "Last4";
			Host = new Shell(m_sData, "E100", sAccess);
		}

		/// <summary>
		/// Runs the commands; returns what the last one printed.
		/// </summary>
		protected string Run(params string[] asCommands) => asCommands.Select(Host.Execute).ToList().Last();

		/// <summary>
		/// The stored value of a row's column, read back from the data file.
		/// </summary>
		protected string Stored(string sTable, string sFilter, string sColumn)
		{
			System.Data.DataSet oData = new System.Data.DataSet();
			oData.ReadXml(m_sData);
			// The file is re-read on every call, so this sees what the host has saved. Gives null
			// when the table is absent or no row matches; only the first match is read.
			return oData.Tables.Contains(sTable) ? oData.Tables[sTable].Select(sFilter).Select(r => r[sColumn].ToString()).FirstOrDefault() : null;
		}

		protected int StoredCount(string sTable, string sFilter)
		{
			System.Data.DataSet oData = new System.Data.DataSet();
			oData.ReadXml(m_sData);
			// A table not yet in the file counts as zero rows.
			return oData.Tables.Contains(sTable) ? oData.Tables[sTable].Select(sFilter).Length : 0;
		}

		public void Dispose()
		{
			// The data store is reset before its file is deleted.
			DataStore.Open(null);
			File.Delete(m_sData);
		}
	}
}
