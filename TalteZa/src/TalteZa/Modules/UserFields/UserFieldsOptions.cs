using System;
using System.Collections.Generic;
using TalteZa.Entities;

namespace TalteZa.Modules.UserFields
{
    // obiekt wykorzystywany w ViewModelach w celu zmiany działania pól dynamicznych użytkownika
    // Ustawianie wartości dla odpowiednich pól pozwala na użycie mniej restrykcyjnych zasad wybierania pól użytkownika
    // Poszczególna pole użytkownika może zostać zakwalifikowane jako "obsługujące" dla dataType i kindId.
    public class UserFieldsOptions
    {
        // custom kind optionally used for checking uf ownership in UserFieldDefinition
        public int? CustomKind { get; set; }
        // action that is invoked when retriving the list of available uf definitions
        public Func<(IList<UserFieldDefinition> userFields, IList<UserDictionary> userDictionaries)> CustomFieldDefinitions { get; set; }

        // permission
        public Func<bool> CanWrite { get; set; } = () => true;

        // edit mode
        public UserFieldsEditMode EditMode { get; set; }

        // further settings the record's view hands on (Allaren article and order-position views)
        public Allaren.Modules.UserFields.UI.ViewModels.IUserFieldAdditionalSettingProvider AdditionalProvider { get; set; }
    }
}
