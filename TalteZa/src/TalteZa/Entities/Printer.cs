/*
 * Maps tb_printer rows, whose columns all carry a prt_ prefix, onto the Printer entity. Printer
 * stores the interface and the protocol as nullable ints and adds enum properties that cast them
 * both ways. PrinterTable keeps the table and column names as public constants and builds each
 * SqlColumn from them. Its alias constructor serves queries that refer to the table under another
 * name.
 */
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using TalteZa.Entities.Core;
using DataAPITypes = Allaren.API.DTO;

namespace TalteZa.Entities
{
    [Table("tb_printer", Schema = "main")]
    public class Printer : LogicEntity, ILogicEntity
    {
        #region mapped fields
        /// <summary>
        /// The key is nullable and marked as not generated by the database, so the id must be
        /// assigned before writing.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None), Key, Column("prt_id")]
        public int? Id { get; set; }

        [Column("prt_name")]
        public string Name { get; set; }

        [Column("prt_address")]
        public string Address { get; set; }

        [Column("prt_port")]
        public int? Port { get; set; }

        [Column("prt_interface")]
        public int? Interface { get; set; }

        [Column("prt_protocol")]
        public int? Protocol { get; set; }

        /// <summary>
        /// Nullable, so a printer row can leave the line length unset.
        /// </summary>
        [Column("prt_linelengthinchars")]
        public int? LineLengthInChars { get; set; }
        #endregion

        #region Logic friendly wrappers
        /// <summary>
        /// A null Interface stays null in both directions, and an int with no named enum member
        /// still casts without error.
        /// </summary>
        public PrinterInterface? EInterface
        {
            get { return (PrinterInterface?)Interface; }
            set { Interface = (int?)value; }
        }

        /// <summary>
        /// Same casting rules as EInterface, applied to Protocol.
        /// </summary>
        public PrinterCommunicationProtocol? EProtocol
        {
            get { return (PrinterCommunicationProtocol?)Protocol; }
            set { Protocol = (int?)value; }
        }
        #endregion

        /// <summary>
        /// Reports DrukarkaFiskalna as the record data type for every printer.
        /// </summary>
        public override DataAPITypes.TypDanychRekordu GetDataType()
        {
            return DataAPITypes.TypDanychRekordu.DrukarkaFiskalna;
        }
    }

    public class PrinterTable : SqlTable
    {
        /// <summary>
        /// The Column attributes on Printer repeat these names as literals instead of using the
        /// constants, so a rename has to be made in both places.
        /// </summary>
        public const string TableName = "tb_printer";

        public const string IdColumn = "prt_id";

        public const string NameColumn = "prt_name";

        public const string AddressColumn = "prt_address";

        public const string PortColumn = "prt_port";

        public const string InterfaceColumn = "prt_interface";

        public const string ProtocolColumn = "prt_protocol";

        public const string LineLengthInCharsColumn = "prt_linelengthinchars";

        public SqlColumn Id
        {
            get { return Column(IdColumn); }
        }

        public SqlColumn Name
        {
            get { return Column(NameColumn); }
        }

        public SqlColumn Address
        {
            get { return Column(AddressColumn); }
        }

        public SqlColumn Port
        {
            get { return Column(PortColumn); }
        }

        public SqlColumn Interface
        {
            get { return Column(InterfaceColumn); }
        }

        public SqlColumn Protocol
        {
            get { return Column(ProtocolColumn); }
        }

        public SqlColumn LineLengthInChars
        {
            get { return Column(LineLengthInCharsColumn); }
        }

        /// <summary>
        /// Passes the alias to the base table so that columns built from it refer to the table by
        /// that alias.
        /// </summary>
        public PrinterTable(string alias)
            : base(TableName, alias)
        {
        }

        public PrinterTable() : base(TableName)
        {
        }
    }
}
