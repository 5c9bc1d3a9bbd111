/*
 * Wraps an ApplicationShortcutGroup entity for editing. The group's name is exposed as an editable
 * field, and the class supplies a fallback caption for groups that have no name.
 */
using System;
using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Modules.ApplicationShortcuts.Data.Entities;
using Allaren.Modules.ApplicationShortcuts.UI.Controllers;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.ApplicationShortcuts.UI.ViewModels
{
    [UIController(typeof(Controllers.ApplicationShortcutGroupController))]
    public class ApplicationShortcutGroupVM : LogicEntityVM<ApplicationShortcutGroup>
    {
        /// <summary>
        /// Because the Obsolete attribute's error flag is true, direct calls to this constructor do
        /// not compile, so instances have to be built by the factory.
        /// </summary>
        [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public ApplicationShortcutGroupVM()
        {
        }

        [DisplayName("Nazwa")]
        [UILayout(15)]
        public string Name
        {
            get => Model.Name;
            // Writes pass getter and setter delegates for Model.Name to the base class's SetValue
            // instead of assigning the field directly.
            set => SetValue(nameof(Name), () => Model.Name, v => Model.Name = v, value);
        }

        /// <summary>
        /// Falls back to a translated default caption when Name is null.
        /// </summary>
        public override string ToString() => Name ?? NetTranslationsHelper._TX("Nowa grupa");
    }
}
