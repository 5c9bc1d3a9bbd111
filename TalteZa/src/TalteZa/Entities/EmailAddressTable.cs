using TalteZa.Entities.Core;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using TalteZa.Data;

namespace TalteZa.Entities
{
	/// <summary>
	/// Definicja tabeli EmailAddress
	/// </summary>
	public class EmailAddressTable : VendoTable
	{
        /// <summary>
        /// Nazwa tabeli w bazie danych
        /// </summary>
		public EmailAddressTable() : base("tb_email_address")
		{
		}

        /// <summary>
        /// Nazwa kolumny klucza
        /// </summary>
		public override string GetIdColumnName()
		{
			return "id";
		}

        /// <summary>
        /// Definicja kolumny Id
        /// </summary>
        public SqlColumn Id { get {return Column("id");} }
        /// <summary>
        /// Definicja kolumny Flag
        /// </summary>
        public SqlColumn Flag { get {return Column("flag");} }
        /// <summary>
        /// Definicja kolumny ConnectedObjectType
        /// </summary>
        public SqlColumn ConnectedObjectType { get {return Column("connected_object_data_type");} }
        /// <summary>
        /// Definicja kolumny ConnectedObjectID
        /// </summary>
        public SqlColumn ConnectedObjectID { get {return Column("connected_object_id");} }
        /// <summary>
        /// Definicja kolumny Address
        /// </summary>
        public SqlColumn Address { get {return Column("address");} }
        /// <summary>
        /// Definicja kolumny Notes
        /// </summary>
        public SqlColumn Notes { get {return Column("notes");} }
        
		/// <summary>
		/// Wyrażenie określające czy rekord ma zgodę na wysyłanie informacji handlowych
		/// </summary>
		public SqlExpression AllowSendCommercialInformation { get { return SqlExpression.IsBitOn(Flag, 0);} }
        /// <summary>
		/// Wyrażenie określające czy rekord ma zgodę na wysyłanie wiadomości i newsletterów
		/// </summary>
		public SqlExpression AllowSendMessagesAndNewsletters { get { return SqlExpression.IsBitOn(Flag, 1);} }
		}
}
