/*
 * Gives SQL column objects for the document numbering table, named as on the DocumentNumber
 * entity.
 */
using ELMEVEX.Sql;
using TalteZa.Data;

namespace TalteZa.Entities
{
    /// <summary>
    /// Tabela numeracji dokumentów
    /// </summary>
    public class DocumentNumberTable : VendoTable
    {
        public DocumentNumberTable() : base("tb_document_number")
        {
        }

        public SqlColumn Pattern { get { return Column("pattern"); } }

        public SqlColumn FirstNumber { get { return Column("first_number"); } }

        public SqlColumn NextNumber { get { return Column("next_number"); } }

        /// <inheritdoc />
        public override string GetIdColumnName()
        {
            // The key is the text pattern column, as on DocumentNumber, not a numeric id.
            return "pattern";
        }
    }
}
