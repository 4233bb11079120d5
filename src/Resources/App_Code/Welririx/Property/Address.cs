/*
 * Describes a postal address for the Component base: the table name, AddressKey as the key and
 * four string columns, each starting as an empty string rather than null.
 */
using Welririx.Core.Business;

namespace Welririx.Property
{
	/// <summary>
	/// A postal address.
	/// </summary>
	public class Address : Component
	{
		protected override string Table => "Address";
		protected override string[] Keys => new[] { "AddressKey" };
		protected override string[] Columns => new[] { "Street", "City", "State", "PostalCode" };

		public int AddressKey { get; set; }
		public string Street { get; set; } = "";
		public string City { get; set; } = "";
		public string State { get; set; } = "";
		public string PostalCode { get; set; } = "";
	}
}
