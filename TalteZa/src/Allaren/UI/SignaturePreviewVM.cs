/*
 * Shows a signature, given as Base64 text, as an image centered in a card window. The constructor
 * rejects null or whitespace content. It builds the image source from a factory that decodes the
 * text into a new memory stream, so decoding waits until the image source calls that factory.
 */
using System;
using System.IO;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Modules.Reports;
using Allaren.UI;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.UI
{
    [UIWindowLayout(CenterCardView = true)]
    public class SignaturePreviewVM : AllarenBaseVM
    {
        #region Properties

        [UIImage]
        [UILayout(Alignment = UILayoutAlignment.Center, VerticalAlignment = UILayoutAlignment.Center, ColumnSizeMode = SizeMode.Content, RowSizeMode = SizeMode.Content)]
        public UIImageSource Image { get; }

        #endregion


        #region Methods

        public override string ToString()
        {
            return "Podpis".T();
        }

        #endregion


        #region Constructor

        public SignaturePreviewVM(string content)
        {
            AllarenGuard.ArgumentNotNullOrWhiteSpace(content, nameof(content));

            Image = UIImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(content)));
        }
        #endregion


        #region Commands

        [UIIcon(AwesomeIcons.Edit)]
        [System.ComponentModel.DisplayName("Podpisz ponownie")]
        public void ReSign()
        {
        }
        #endregion
    }
}
