/*
 * A named group owned by one employee with a fixed record type; ToString returns Name, which may
 * be null.
 */
namespace TalteZa.Entities {
    public class ApplicationShortcutGroup : LogicEntity, ILogicEntity {
        public int? Id { get; set; }

        public int EmployeeId { get; set; }

        public string Name { get; set; }

        public override string ToString() => Name;

        public override Allaren.API.DTO.TypDanychRekordu GetDataType() {
            return unchecked((Allaren.API.DTO.TypDanychRekordu)(-102));
        }
    }
}
