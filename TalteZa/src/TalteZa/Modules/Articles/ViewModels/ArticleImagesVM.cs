/*
 * Shows an article's pictures as a lazily loaded list and opens a full-size copy of the focused
 * one. The Images property builds an ArticleImageDataSource on first read, which asks the media
 * API once for the article's picture files and wraps each in an ArticleImageVM identified by its
 * position. Each row then fetches its own picture, sized to a 200 height, the first time its
 * Image, Name or Content is read. EnterCommand takes an unsized copy of the focused row through
 * BigImage, downloads it under a progress indicator and hands its content to the device media
 * service.
 */
namespace TalteZa.Modules.Articles.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;

    using ELMEVEX.Collections.ObjectModel;
    using ELMEVEX.UI.Attributes;
    
    using Vendo.API.DTO;
    using Vendo.API.DTO.Media;
    using Allaren.Framework;
    using Allaren.UI;
    using TalteZa.Entities;
    using TalteZa.Modules.Articles.ViewModels;
    using TalteZa.UI.ViewModels;
    using Allaren.Logic;

    [UIController]
    public class ArticleImagesVM : LogicEntityElementVM<Article>
    {
        /// <summary>
        /// Serves rows to the list: Count and the indexer both trigger a one-time load, so the API
        /// is not called until the list first asks for data, and later reads reuse m_items.
        /// </summary>
        public class ArticleImageDataSource : ListDataSource<ArticleImageVM>
        {
            private readonly ArticleVM m_context;
            private readonly int m_articleId;

            private List<ArticleImageVM> m_items;

            public ArticleImageDataSource(ArticleVM context, int articleId)
            {
                this.m_context = context;
                this.m_articleId = articleId;
            }

            public override int Count
            {
                get
                {
                    this.LoadIfNeeded();
                    return this.m_items.Count;
                }
            }

            public override ArticleImageVM this[int index]
            {
                get
                {
                    this.LoadIfNeeded();
                    return this.m_items[index];
                }
            }
            
            private void LoadIfNeeded()
            {
                if (this.m_items != null)
                    return;
                // -1 marks an article without an id (see Images), so no request is made and the
                // list stays empty.
                if (m_articleId == -1)
                {
                    this.m_items = new List<ArticleImageVM>();
                    return;
                }

                try
                {
                    var lista = ProfileManager.Instance.Api.VendoUserContext.MediaPliki.PlikiObiektu(new PlikObiektuZapytanieDTO()
                    {
                        ObiektID = this.m_articleId,
                        ObiektTypDanych = TypDanychRekordu.Towary,
                        Znaczenie = Vendo.API.DTO.Media.ZnaczeniePlikow.TowaryZdjecieOpis
                    }); 

                    // Select is lazy, so i++ runs once per file inside ToList, in result order.
                    // Three files get image ids "0", "1" and "2". A file with Opis "front" and
                    // Rozszerzenie "jpg" is named "front.jpg" until its own load replaces the
                    // name.
                    int i = 0;

                    this.m_items = new List<ArticleImageVM>();

                    this.m_items = lista.Select(x => new ArticleImageVM(this.m_articleId, (i++).ToString(), (x.Opis + "." + x.Rozszerzenie)  )).ToList() ?? new List<ArticleImageVM>();
                    

                    
                }
                catch (System.Exception ex)
                {
                    // On failure the list is set to empty before the error is shown, so Count
                    // stays usable and later reads do not retry.
                    this.m_items = new List<ArticleImageVM>();
                    UIManager.ShowException(this.m_context, ex);
                }
            }
        }
        
        /// <summary>
        /// One picture row. Until first read it holds only the article id and the position string;
        /// after that it caches the decoded image, the base64 content and the name.
        /// </summary>
        public class ArticleImageVM
        {
            private readonly int m_articleId;
            private readonly string m_imageId;

            private bool m_loaded = false;
            private object m_image;
            private string m_name;
            private string m_content;
            /// <summary>
            /// Thumbnail height sent with the request; BigImage sets it to null, so that request
            /// carries no height.
            /// </summary>
            private int? m_height = 200;

            public ArticleImageVM(int articleId, string imageId, string name = null)
            {
                this.m_articleId = articleId;
                this.m_imageId = imageId;
                this.m_name = name;
            }

            [UIListColumn]
            [UILayout(RowSizeMode = SizeMode.Absolute, RowSize = 110)]
            [UIImage]
            public object Image //Image - Pokazywany w kolumnie
            {
                get
                {
                    this.LoadIfNeeded();
                    return m_image; 
                    
                }
            }
            


            [UIListColumn]
            
            [UILayout(HorizontalOptions = LayoutOptions.End )]
            public string Name
            { 
                get
                {
                    this.LoadIfNeeded();
                    return this.m_name;
                }
            }

            [UIBrowsable(false)]
            public string Content
            {
                get
                {
                    this.LoadIfNeeded();
                    return m_content;
                }
            }

            /// <summary>
            /// Returns a new, unloaded row on every read, so each access costs a fresh download.
            /// Reading Name here forces this row to load first.
            /// </summary>
            [UIBrowsable(false)]
            public ArticleImageVM BigImage
            {
                get
                {
                    var image = new ArticleImageVM(this.m_articleId, this.m_imageId, this.Name);
                    image.m_height = null;
                    return image;
                }
            }

            /// <summary>
            /// Runs at most once per row, because m_loaded is set after both success and failure. A
            /// failed picture keeps its error text as Name and is not fetched again.
            /// </summary>
            private void LoadIfNeeded()
            {
                if (this.m_loaded)
                    return;
                try
                {
                    // The position string is converted back to a number for ZdjecieNumer; it is
                    // the index assigned in the data source's Select.
                    var request = new ZdjecieZapytanieDTO()
                    {
                        DataType = TypDanychRekordu.Towary,
                        ID = this.m_articleId,
                        ZdjecieNumer = DataHelper.TryChangeTypeDefault<int>(this.m_imageId, 0),
                        Wysokosc = this.m_height
                    };

                    var response = ProfileManager.Instance.Api.VendoUserContext.MediaZdjecia.Zdjecie(request);
                    this.m_image = VendoAppPlatform.Current.ImageFromBase64(response.Zawartosc);
                   
                    // Keeps the listing's name when the response carries no file name.
                    this.m_name = response.NazwaPliku ?? this.m_name;
                    this.m_content = response.Zawartosc;
                   
                }
                catch (System.Exception ex)
                {
                    // The error text appears in the Name column in place of the picture name,
                    // while m_image and m_content stay null.
                    this.m_name = "Wystapił błąd w czasie pobierania zdjęcia " + this.m_imageId + ": " + ex.Message;
                }
                this.m_loaded = true;
            }
        }

        private ArticleImageDataSource _images;

        [UIList(EnterCommand = "EnterCommand", FocusedRowProperty = "FocusedRow")]
        public ArticleImageDataSource Images
        {
            get
            {
                // Created once. An article with no Id yet passes -1, which the data source treats
                // as having no pictures.
                if (this._images == null)
                    this._images = new ArticleImageDataSource(this.GetParent<ArticleVM>(),this.Model.Id.GetValueOrDefault(-1));
                return this._images;
            }
        }

        private ArticleImageVM _focusedRow;

        [UIBrowsable(false)]
        public ArticleImageVM FocusedRow
        {
            get
            {
                return this._focusedRow;
            }
            set
            {
                if(this._focusedRow != value)
                    this._focusedRow = value;
            }
        }

        [UIBrowsable(false)]
        public void EnterCommand()
        {
            // Does nothing without a focused row.
            if (this.FocusedRow != null)
            {

                string content = null;
                VendoUIManager.ShowQuickApiActionProgress(this, "Pobieranie zdjęcia", () =>
                {
                    // Content stays null when the big picture's load failed, so the work delegate
                    // throws instead of passing null on, and the error delegate shows a generic
                    // message. The open step uses the thumbnail row's Name.
                    content = this.FocusedRow.BigImage.Content;
                    if (content == null)
                        throw new System.InvalidOperationException("Nie można pobrać zdjęcia");
                }, () =>
                {
                    VendoDependencyManager.Get<Device.IMediaService>().Open(content, this.FocusedRow.Name);
                }, (e) =>
                {
                    UIManager.ShowMessage(this, DataStateType.Information, "Nie można pobrać zdjęcia");
                });
            }
        }
    }
}
