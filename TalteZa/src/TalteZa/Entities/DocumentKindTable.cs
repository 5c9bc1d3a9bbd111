/*
 * Exposes the document kind table as SQL column objects for building queries, using the same table
 * and column names as the DocumentKind entity mapping.
 */
using ELMEVEX.Sql;
using TalteZa.Data;

namespace TalteZa.Entities
{
    /// <summary>
    /// Tabela rodzajów dokumentów
    /// </summary>
    public class DocumentKindTable : VendoTable
    {
        public DocumentKindTable() : base("tb_document_kind")
        {
        }

        public SqlColumn Id { get { return Column("id"); } }

        public SqlColumn Flag { get { return Column("flag"); } }

        public SqlColumn Code { get { return Column("code"); } }

        public SqlColumn Name { get { return Column("name"); } }

        /// <inheritdoc />
        public override string GetIdColumnName()
        {
            // Matches the key column of DocumentKind, whose Id is not database-generated.
            return "id";
        }
    }
}
