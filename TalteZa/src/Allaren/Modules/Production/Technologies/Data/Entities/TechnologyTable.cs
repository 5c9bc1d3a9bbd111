using TalteZa.Data;

namespace Allaren.Modules.Production.Technologies.Data.Entities
{
    /// <summary>
    /// The table of <see cref="Technology"/> in the profile database.
    /// </summary>
    public class TechnologyTable : VendoTable
    {
        public TechnologyTable() : base("tb_technology")
        {
        }

        public override string GetIdColumnName()
        {
            return "id";
        }
    }
}
