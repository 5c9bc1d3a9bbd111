/*
 * Settings for one document kind: an optional default warehouse (null when unset) and whether
 * closing requires the signature pad.
 */
using TalteZa.Entities;

namespace TalteZa.Data.Settings
{
    public class DocumentKindSettingsModel
    {
        public EDocumentKind Kind { get; set; }
        public int? DefaultWarehouse { get; set; }
        public bool RequiresUsingSignaturePadOnClosing { get; set; }
    }
}
