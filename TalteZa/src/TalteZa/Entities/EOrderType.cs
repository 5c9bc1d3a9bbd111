using FenraNix.UI.Annotations;

namespace TalteZa.Entities
{
    [UIDisplay(typeof(Resources.Names))]
    public enum EOrderType
    {
        //Zlecenie na sprawę
        Service = 0,
        //Zlecenie produkcyjne
        Production = 1,
        //Proces
        Process = 2,
        //Projekt
        Project = 5,
    }
}
