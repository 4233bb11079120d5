// Stand-in for the Welririx framework: stored attachments and their catalog.
using Welririx.Core.Business;

namespace Welririx.Core.Attachments
{
	/// <summary>A stored attachment.</summary>
	public interface IAttachment : IComponent
	{
		int AttachmentKey { get; set; }
		string Description { get; set; }
		string ThumbFile { get; set; }
		AttachmentCatalog Catalog { get; }
	}

	/// <summary>Where an attachment's files are kept.</summary>
	public class AttachmentCatalog
	{
		public string ThumbnailPath { get; set; } = "";
	}

	/// <summary>A stored attachment.</summary>
	public class Attachment : Component, IAttachment
	{
		protected internal override string Table => "Attachment";
		protected internal override string[] Keys => new[] { "AttachmentKey" };
		protected override string[] Columns => new[] { "Description", "ThumbFile", "Catalog.ThumbnailPath" };

		public int AttachmentKey { get; set; }
		public string Description { get; set; } = "";
		public string ThumbFile { get; set; } = "";
		public AttachmentCatalog Catalog { get; } = new AttachmentCatalog();
	}
}
