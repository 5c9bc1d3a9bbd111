/*
 * Images tab of an article card. It is a lazily loaded list of the article's photo files from the
 * media API, and each row loads a thumbnail 200 units high when its window of rows is requested.
 * The file list is fetched once, on the first load, and the rows are numbered by position as image
 * ids; any failure leaves the list empty. Enter on the focused row loads a copy with no height
 * limit under a progress window and opens it as an attachment.
 */
using ELMEVEX.Collections.ObjectModel;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zalledor.Internal.Enums;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Vendo.API;
using Vendo.API.DTO;
using Vendo.API.DTO.Media;
using Vendo.API.DTO.Towary;
using Allaren.Collections;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Media.Data.Entities;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.UI;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;
using Allaren.Utils;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Warehouses.UI.ViewModels
{
    [UIController]
    public class ArticleImagesVM : LogicEntityElementVM<Article>
    {
        public class ArticleImageDataSource : LazyList<ArticleImageVM>
        {
            readonly ArticleVM m_context;
            readonly int m_articleId;

            public ArticleImageDataSource(ArticleVM context, int articleId)
            {
                m_context = context;
                m_articleId = articleId;

                // Rows are requested in windows of up to 100.
                LoadWindowSize = 100;
            }

            protected override async Task<int> LoadCoreAsync(int index, int count)
            {
                if (_list == null)
                {
                    // -1 marks an article without an Id (Images passes Model.Id ?? -1); it has no
                    // files to fetch.
                    if (m_articleId == -1)
                    {
                        _list = Array.Empty<ArticleImageVM>();
                        return 0;
                    }

                    try
                    {
                        var pliki = await Task.Run(() => AllarenApi.MediaPliki.PlikiObiektu(new PlikObiektuZapytanieDTO
                        {
                            ObiektID = m_articleId,
                            ObiektTypDanych = TypDanychRekordu.Towar,
                            Znaczenie = ZnaczeniePlikow.Zdjecie
                        }));
                        // Each id is the file's position in the returned order, so the third file
                        // gets "2", which the photo request later turns back into a number. Each
                        // name is Opis + "." + Rozszerzenie.
                        var rowid = 0;
                        _list = pliki.Select(x => new ArticleImageVM(m_articleId, (rowid++).ToString(), x.Opis + "." + x.Rozszerzenie)).ToArray();
                    }
                    catch (Exception)
                    {
                        // The empty list is kept, so later loads do not ask the API again.
                        _list = Array.Empty<ArticleImageVM>();
                    }
                }

                var loaded = 0;

                // Visits index through index + count − 1, clipped to the list length: index 95 and
                // count 10 on 98 files visit rows 95 to 97. PDF rows are skipped, and the method
                // returns how many rows actually loaded.
                for (var i = index; i < index + count && i < _list.Length; i++)
                {
                    if (!_list[i].IsPdf && await _list[i].LoadIfNeeded().ConfigureAwait(false))
                        loaded++;
                }

                return loaded;
            } 
        }

        public class ArticleImageVM
        {
            /// <summary>
            /// Set to true by Initialize in the constructor, so a row that has loaded once is not
            /// fetched again.
            /// </summary>
            bool _cacheResult = false;

            int m_articleId;
            string m_imageId;
            bool m_loaded;

            [UIListColumn(141)]
            [UILayout(0, 0, Alignment = UILayoutAlignment.Left)]
            public string Name { get; private set; }

            /// <summary>
            /// Height passed to the photo request; BigImage sets it to null to ask for the image
            /// without a height limit.
            /// </summary>
            int? m_height = 200;
            [UIListColumn(145, AutoSize = false, Size = 70, ColumnType = UIListColumnType.Control, HorizontalAlignment = TextAlignment.Center)]
            [UILayout(0, 0, RowSizeMode = SizeMode.Exact, RowSize = 110)]
            [UIImage(0, 0)]
            public object? Image { get; private set; }

            [UIBrowsable(false)]
            public string? Content { get; private set; }

            ArticleImageVM? _bigImage;

            [UIBrowsable(false)]
            public ArticleImageVM BigImage
            {
                // Built on first read with the same article, id and name but no height limit, then
                // reused.
                get => _bigImage ??= new ArticleImageVM(m_articleId, m_imageId, Name) { m_height = null };
            }

            /// <summary>
            /// A case-sensitive match on ".pdf", so "scan.PDF" is not treated as a PDF.
            /// </summary>
            public Boolean IsPdf => !String.IsNullOrEmpty(Name) && Path.GetExtension(Name) == ".pdf";

            public ArticleImageVM(int articleId, string imageId, string? name = null)
            {
                Initialize();

                m_articleId = articleId;
                m_imageId = imageId;
                Name = name;
            }

            public async Task<bool> LoadIfNeeded()
            {
                // Loads a row only once. A failed load also counts as loaded, because the finally
                // block sets the flag, so the error text stays as the row's Name.
                if (m_loaded && _cacheResult)
                    return false;

                try
                {
                    var request = new ZdjecieZapytanieDTO
                    {
                        DataType = TypDanychRekordu.Towar,
                        ID = m_articleId,
                        ZdjecieNumer = DataHelper.TryChangeTypeDefault(m_imageId, 0),
                        Wysokosc = m_height,
                    };

                    var result = await Task.Run(() => AllarenApi.MediaZdjecia.Zdjecie(request));
                    // A PDF row gets no image but still takes the file name and content.
                    if (!IsPdf)
                        Image = VendoAppPlatform.Current.ImageFromBase64(result.Zawartosc, result.NazwaPliku);

                    Name = result.NazwaPliku ?? Name;
                    Content = result.Zawartosc;
                }
                catch (Exception e)
                {
                    // The error replaces the row's name, so the list shows it in place of the file
                    // name.
                    Name = NetTranslationsHelper._TX("Wystapił błąd w czasie pobierania zdjęcia {0}: {1}").SafeTranslationFormat(m_imageId, e.Message);
                }
                finally
                {
                    m_loaded = true;
                }

                return true;
            }
            public void Initialize()
            {
                _cacheResult = true;
            }
        }

        ArticleImageDataSource? _images;
        [UIEditorSetting("RowHeight", 220)]
        [UIList(EnterCommand = nameof(EnterCommand), FocusedRowProperty = nameof(FocusedRow))]
        public ArticleImageDataSource Images => _images ??= new ArticleImageDataSource(this.GetParent<ArticleVM>(), Model.Id ?? -1);

        ArticleImageVM? _focusedRow;
        [UIBrowsable(false)]
        public ArticleImageVM? FocusedRow
        {
            get => _focusedRow;
            set
            {
                if (_focusedRow != value)
                {
                    _focusedRow = value;
                }
            }
        }

        [UICommand(UICommandSection.All, UIKey.None, 48)]
        public async Task<IUICommandResult?> EnterCommand()
        {
            if (FocusedRow != null)
            {
                string? content = null;
                // The full-size copy is loaded inside the progress window. Null content is turned
                // into an exception carrying the copy's Name, which holds the error text after a
                // failed load, and the exception is wrapped with a translated message.
                await VendoUIManager.ShowProgressWindowAsync(this, NetTranslationsHelper._TX("Pobieranie zdjęcia"), async () =>
                {
                    try
                    {
                        await FocusedRow.BigImage.LoadIfNeeded();
                        content = FocusedRow.BigImage.Content;
                        if (content == null)
                            throw new InvalidOperationException(FocusedRow.BigImage.Name);
                    }
                    catch (Exception e)
                    {
                        throw new Exception(NetTranslationsHelper._TX("Nie można pobrać zdjęcia"), e);
                    }
                });

                // No content means the download did not produce data, so no attachment is opened.
                if (content == null)
                    return null;

                // Opens the downloaded content as an attachment named after the thumbnail row; the
                // result is null when ShowAsync does not return an IUICommandResult.
                return await VendoEntityUIManager.ShowAsync(new Attachment
                {
                    Name = FocusedRow.Name,
                    Content = content
                }) as IUICommandResult;
            }

            return null;
        }
    }
}
