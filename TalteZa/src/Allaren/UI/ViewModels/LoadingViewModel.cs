using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// What a page shows while its view loads, or the error that stopped it, with a command that loads it again.
    /// </summary>
    public class LoadingViewModel : VendoBaseVM
    {
        private Exception _exception;

        [UIBrowsable(false)]
        public Func<Task> ReloadButtonAction { get; set; }

        [UIBrowsable(false)]
        public Exception Exception
        {
            get => _exception;
            set
            {
                if (SetValue(nameof(Exception), ref _exception, value))
                    OnPropertyChanged(nameof(Message));
            }
        }

        [UILayout]
        [UILabel(false)]
        public string Message => Exception == null ? NetTranslationsHelper._TX("Wczytywanie...") : Exception.Message;

        [UICommand, DisplayName("Wczytaj ponownie")]
        public async Task Reload()
        {
            if (ReloadButtonAction != null)
                await ReloadButtonAction();
        }

        public IUICommandStatus CanReload() => UICommandStatus.CreateAbsolute(Exception != null && ReloadButtonAction != null);
    }
}
