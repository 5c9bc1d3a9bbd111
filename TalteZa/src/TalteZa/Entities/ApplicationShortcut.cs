/*
 * Holds one employee's link to an address or page, optionally in a group, with the name, icon,
 * color and main menu group used to show it.
 */
namespace TalteZa.Entities {
    public class ApplicationShortcut : LogicEntity, ILogicEntity {
        public int? Id { get; set; }

        public int? GroupId { get; set; }

        public int EmployeeId { get; set; }

        public System.DateTime CreatedAt { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        public string GroupName { get; set; }

        public string IconName { get; set; }

        public string ColorName { get; set; }

        public bool IsPage { get; set; }

        public Allaren.UI.Windows.Groups.AllarenAppWindowsGroupsTypes? MainMenuGroupId { get; set; }

        public override Allaren.API.DTO.TypDanychRekordu GetDataType() {
            return unchecked((Allaren.API.DTO.TypDanychRekordu)(-101));
        }

        public override string ToString() {
            // Returns the first non-null of Name and Address; when both are null it falls back to
            // the type plus Id, using 0 for an entity whose Id is still null.
            return this.Name ?? this.Address ?? new EntityTypeAndId(this.GetType(), this.Id ?? 0).ToString();
        }
    }
}
