/*
 * Maps person records in tb_client_person and the rows in tb_client_person_connection that link
 * them to clients, each with a table class for queries. ClientPerson and ClientPersonConnection
 * each keep an active state as one bit of their own Flag. That bit is read and written through
 * static helpers and mirrored in SQL by IsBitOn. The bits come from different enums, so a person
 * and each of its links have separate active states. ClientPersonTable builds join data to
 * ClientTable through default_client_id.
 */
using System;
using ELMEVEX.Data.DB.Entity.Schema;
using Allaren.API.DTO;
using Allaren.API.DTO.CRM;
using TalteZa.Entities.Core;
using TalteZa.Data;
using ELMEVEX.Sql;
using ELMEVEX;
using Allaren.API.DTO.CRM.Person;

namespace TalteZa.Entities
{
    [Table("tb_client_person", Schema = "main")]
    public class ClientPerson : LogicEntity, ILogicEntity
    {
        /// <summary>
        /// Like Client.Id, the key is nullable and not declared as generated by the database.
        /// </summary>
        [Key, Column("id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int? Id { get; set; }

        [Column("flag")]
        public int Flag { get; set; }

        [Column("default_client_id")]
        public int? DefaultClientId { get; set; }

        [Column("forename")]
        public string Forename { get; set; }

        [Column("surname")]
        public string Surname { get; set; }

        [Column("email_address")]
        public string EmailAddress { get; set; }

        [Column("phone_number")]
        public string PhoneNumber { get; set; }

        [Column("description")]
        public string Description { get; set; }

        /// <summary>
        /// Has no Column attribute and holds one ClientPersonConnection, which this class neither
        /// fills nor saves.
        /// </summary>
        public ClientPersonConnection Connection { get; set; }

        /// <summary>
        /// The getter never returns null despite the bool? type, because it only reads the bit. The
        /// setter treats null as false, so assigning null clears the active bit. Client.ETyp works
        /// differently: it ignores null.
        /// </summary>
        public bool? IsActive
        {
            get => GetIsActive(this.Flag);
            set
            {
                if (value != null)
                {
                    this.Flag = SetIsActive(this.Flag, value.Value);
                }
                else
                {
                    this.Flag = SetIsActive(this.Flag, false);
                }
            }
        }

        public override TypDanychRekordu GetDataType()
            => TypDanychRekordu.OsobaKontraktowa;

        public static bool GetIsActive(int flag)
            => flag.FlagGetBit((int)FlagPerson.IsActive);

        public static int SetIsActive(int flag, bool value)
            => flag.FlagSetBit((int)FlagPerson.IsActive, value);

        /// <summary>
        /// Passes Surname then Forename to the helper with a space as separator and turns a null
        /// result into string.Empty, so ToString never returns null.
        /// </summary>
        public override string ToString()
            => DataHelper.JoinWithoutNullOrEmpty(" ", new string[]
            {
                this.Surname, this.Forename
            }) ?? string.Empty;
    }

    public class ClientPersonTable : AllarenTable
    {
        public ELMEVEX.Sql.SqlColumn Id => Column("id");
        public ELMEVEX.Sql.SqlColumn Flag => Column("flag");
        public ELMEVEX.Sql.SqlColumn DefaultClientId => Column("default_client_id");
        public ELMEVEX.Sql.SqlColumn Forename => Column("forename");
        public ELMEVEX.Sql.SqlColumn Surname => Column("surname");
        public ELMEVEX.Sql.SqlColumn EmailAddress => Column("email_address");
        public ELMEVEX.Sql.SqlColumn PhoneNumber => Column("phone_number");
        public ELMEVEX.Sql.SqlColumn Description => Column("description");

        public ClientPersonTable()
            : base("tb_client_person")
        { }

        public override string GetIdColumnName() => "id";

        /// <summary>
        /// Builds join data toward ClientTable on default_client_id with no extra condition. The
        /// overload below takes a function that builds an extra SqlCondition from the joined
        /// ClientTable.
        /// </summary>
        public (ClientTable other, SqlCondition condition) DefaultClient()
            => CreateJoinData<ClientTable>(DefaultClientId, null);

        public (ClientTable other, SqlCondition condition) DefaultClient(Func<ClientTable, SqlCondition> additionalCondition)
            => CreateJoinData(DefaultClientId, additionalCondition);

        public SqlExpression IsActive
            => SqlExpression.IsBitOn(Flag, (int)FlagPerson.IsActive);
    }

    [Table("tb_client_person_connection", Schema = "main")]
    public class ClientPersonConnection
    {
        /// <summary>
        /// Both client_id and client_person_id are keys, so a pair of ids identifies a connection.
        /// One person can be linked to several clients through separate rows.
        /// </summary>
        [Key, Column("client_id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ClientId { get; set; }

        [Key, Column("client_person_id"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ClientPersonId { get; set; }

        [Column("flag")]
        public int Flag { get; set; }

        [Column("position")]
        public string Position { get; set; }

        [Column("title")]
        public string Title { get; set; }

        [Column("influence_on_decision_id")]
        public int? InfluenceOnDecisionId { get; set; }

        public bool? IsActive
        {
            get => GetIsActive(this.Flag);
            // Uses the same rule as ClientPerson.IsActive, where null clears the bit. The bit
            // comes from FlagClientPersonConnection, so it is separate from the person's own
            // active bit.
            set => Flag = value != null ? SetIsActive(this.Flag, value.Value) : SetIsActive(this.Flag, false);
        }

        public static bool GetIsActive(int flag)
            => flag.FlagGetBit((int)FlagClientPersonConnection.IsActive);

        public static int SetIsActive(int flag, bool value)
            => flag.FlagSetBit((int)FlagClientPersonConnection.IsActive, value);

    }

    public class ClientPersonConnectionTable : AllarenTable
    {
        public ELMEVEX.Sql.SqlColumn ClientId => Column("client_id");
        public ELMEVEX.Sql.SqlColumn ClientPersonId => Column("client_person_id");
        public ELMEVEX.Sql.SqlColumn Flag => Column("flag");
        public ELMEVEX.Sql.SqlColumn Position => Column("position");
        public ELMEVEX.Sql.SqlColumn Title => Column("title");
        public ELMEVEX.Sql.SqlColumn InfluenceOnDecisionId => Column("influence_on_decision_id");

        public ClientPersonConnectionTable()
            : base("tb_client_person_connection")
        { }

        /// <summary>
        /// SQL counterpart of ClientPersonConnection.IsActive; it tests the same bit of the link
        /// row's flag column.
        /// </summary>
        public SqlExpression IsActive
            => SqlExpression.IsBitOn(Flag, (int)FlagClientPersonConnection.IsActive);
    }
}
