/*
 * Builds the general page of a technology operation. On async initialization it creates the
 * basic-data child view model and registers it as a child. The child gets a delegate that reads
 * Model, not a copy of the entity.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.UI.ViewModels;
using Allaren.Framework;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologyOperationGeneralVM : LogicEntityGeneralElementVM<TechnologyOperation>
    {
        /// <summary>
        /// Write permission comes from the parent dialog. It is false when there is no parent or
        /// the parent is not a TechnologyOperationVM.
        /// </summary>
        public bool CanWrite => (Parent as TechnologyOperationVM)?.CanWrite ?? false;


        [UILayout(13)]
        [DisplayName("Dane podstawowe")]
        public TechnologyOperationBasicVM Basic { get; private set; }

        [Obsolete]
        public TechnologyOperationGeneralVM()
        {
        }

        public override async Task InitializeAsync()
        {
            Basic = await VendoAsyncClassFactory
                .Create<TechnologyOperationBasicVM>(x => x.SetInitializationParameters(() => Model));

            SetChild(Basic, true);
        }

        public override string ToString()
        {
            // The caption joins a translated label with the operation's Nazwa.
            return _TX("Operacja technologiczna: ") + Model.Nazwa;
        }
    }
}
