using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// The type of an asset (37 vehicle, 3 plant equipment, 110 fleet equipment, ...).
	/// </summary>
	public class AssetTypeReference
	{
		public int AssetType { get; set; }
	}

	/// <summary>
	/// An asset.
	/// </summary>
	public class Asset : Component
	{
		protected override string Table => "Asset";
		protected override string[] Keys => new[] { "AssetKey" };
		protected override string[] Columns => new[] { "ID", "Description", "AssetType.AssetType" };

		public int AssetKey { get; set; }
		public string ID { get; set; } = "";
		public string Description { get; set; } = "";
		public AssetTypeReference AssetType { get; } = new AssetTypeReference();
	}

	public class AssetCollection : ComponentCollection<Asset, Asset> { }
}
