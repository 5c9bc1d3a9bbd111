/*
 * Maps rows of main.tb_mail to Mail and gives queries a MailTable with SqlColumn accessors for the
 * id, flag, sender, recipient, topic and HTML content columns.
 */
using ELMEVEX;
using ELMEVEX.Data.DB;
using ELMEVEX.Data.DB.Entity;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using Allaren.API.DTO.Att;
using TalteZa.Data;

namespace TalteZa.Entities
{
	[Table("tb_mail", Schema = "main")]
	public class Mail
	{
		[Key]
		[Column("id")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }

		[Column("flag")]
		public int Flag { get; set; }

		[Column("from_address_name")]
		public string FromAddressName { get; set; }

		[Column("to_address_name")]
		public string ToAddressName { get; set; }

		[Column("topic")]
		public string Topic { get; set; }

		[Column("html_content")]
		public string HtmlContent { get; set; }

		[Column("copy_to_address_name")]
		public string CopyToAddressName { get; set; }

		[Column("hidden_copy_to_address_name")]
		public string HiddenCopyToAddressName { get; set; }

		[Column("mail_type")]
		public EMailType MailType { get; set; }

		/// <summary>
		/// Attachments carries no Column attribute, unlike every other property here.
		/// </summary>
		public Attachment[] Attachments { get; set; }
	}

	/// <summary>
	/// MailTable names only six columns; the copy, hidden copy and mail_type columns have no
	/// SqlColumn accessor in this class.
	/// </summary>
	public class MailTable : AllarenTable
	{
		public SqlColumn Id => Column("id");

		public SqlColumn Flag => Column("flag");

		public SqlColumn FromAddressName => Column("from_address_name");

		public SqlColumn ToAddressName => Column("to_address_name");

		public SqlColumn Topic => Column("topic");

		public SqlColumn HtmlContent => Column("html_content");

		public MailTable() : base("tb_mail")
		{
		}

		public override string GetIdColumnName() => "id";
	}
}
