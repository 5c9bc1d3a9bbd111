/*
 * Turns one view element into content and viewer HTML. Initialize must be awaited first, because
 * it resolves the raw content once. Display then builds its markup from that content on first read
 * and caches it, so a read before Initialize keeps output built from null content. ContentType
 * tells the host whether Display holds HTML or a bare URL to load.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Allaren.API;
using Allaren.API.DTO.Interfejsy;
using Allaren.Data;
using Allaren.Modules.Media.Data.Repositories;
using TalteZa.Data.Repositories.Media;
using Allaren.Utils;
using FenraNix.UI.Annotations;
using Allaren.UI.ViewProcedures.ViewModels;

namespace Allaren.UI.ViewProcedures.Data;

public class FileData
{
    #region Fields

    /// <summary>
    /// Extensions are stored in lower case and Contains uses the default comparer, which is
    /// case-sensitive, so "PNG" does not match.
    /// </summary>
    private static HashSet<string> s_imageFormats = new HashSet<string>()
    {
        "apng", "avif", "gif", "jpg", "jpeg", "jfif", "pjpeg", "pjp", "png", "svg", "webp", "bmp", "ico", "cur", "tif", "tiff"
    };

    private string _display;
    private readonly WidokElementDTO _item;

    #endregion

    #region Properties

    public string Key => _item.ID;
    public string Link => _item.Odnosnik;
    public string FileFormat => _item.Format;

    /// <summary>
    /// True when the element has no link at all, whether null or empty.
    /// </summary>
    public bool IsLink => string.IsNullOrEmpty(Link);
    public bool IsExternalUrl => !IsLink && !Link.StartsWith("allaren://");
    public bool IsImage
    {
        get
        {
            var r = s_imageFormats.Contains(FileFormat);
            // A missing format is treated as an image, so such content reaches the image branch of
            // Display unless it is external.
            if(!r && string.IsNullOrEmpty(FileFormat))
                r = true;

            return r;
        }
    }
    public bool IsPdf => FileFormat == "pdf";
    public UIWebSourceType ContentType
    {
        get
        {
            if(IsExternalUrl)
                return AllarenAppPlatform.Current.IsWeb && IsImage ? UIWebSourceType.Html : UIWebSourceType.Uri;

            return UIWebSourceType.Html;
        }
    }

    public string DataContent { get; private set; }
    public bool DataContentWithError { get; private set; }

    public string Display => _display ?? (_display = CreateDisplayContent());

    #endregion

    #region ClassLifeCycle

    public FileData(WidokElementDTO element)
    {
        _item = element;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Must complete before Display is first read, since Display caches its first result.
    /// </summary>
    public async Task Initialize()
    {
        (DataContent, DataContentWithError) = await CreateContent();
    }

    private async Task<(string data, bool error)> CreateContent()
    {
        try
        {
            // Sources are tried in a fixed order: the inline value wins, then an external link
            // as-is, then the repository, then the file buffer.
            if(!string.IsNullOrEmpty(_item.Wartosc))
                return (_item.Wartosc, false);

            if(IsExternalUrl)
                return (Link, false);

            if(Link?.StartsWith("allaren://tid/485:") == true || Link?.StartsWith("allaren://tid/51:") == true)
            {
                var id = AllarenDataHelper.ChangeType<int>(Link.Substring(Link.LastIndexOf(':') + 1));
                var tmp = await Task.Run(() => AllarenUnitOfWork.Instance.GetRepository<IObjectFileRepository>().GetContent(id)).ConfigureAwait(false);
                if(!string.IsNullOrEmpty(tmp))
                    return (tmp, false);
            }

            if(Link?.StartsWith("allaren://filebuffer:") == true)
            {
                var bufferedFileId = Link.Substring(Link.LastIndexOf(':') + 1);
                if(!string.IsNullOrEmpty(bufferedFileId))
                {
                    var tmp = await Task.Run(() => AllarenApi.MediaBuforPlikow.Pobierz(bufferedFileId)).ConfigureAwait(false);
                    if(!string.IsNullOrEmpty(tmp))
                        return (tmp, false);
                }
            }

            // Every source that yields nothing ends here, flagged as an error so that Display
            // shows it as plain text.
            return ("Brak danych", true);
        }
        catch(Exception ex)
        {
            // Failures from the id conversion, the repository or the API become the message text,
            // also flagged as an error.
            return (ex.Message, true);
        }
    }

    private string CreateDisplayContent()
    {
        if(DataContentWithError)
            return WebUtility.HtmlEncode(DataContent);

        if(IsExternalUrl)
        {
            if(AllarenAppPlatform.Current.IsWeb && IsImage)
                return ViewProcedureHtmlViewManager.ImageView.Replace("{{0}}", WebUtility.HtmlEncode(DataContent));

            // The raw URL is returned, matching the Uri content type.
            return DataContent;
        }

        if(IsPdf)
        {
            if(AllarenAppPlatform.Current.IsWeb)
            {
                const string uri = "data:application/pdf;filename=test.pdf;base64,";
                return $"<iframe src=\"{uri}{WebUtility.HtmlEncode(DataContent)}\" type=\"application/pdf\" style=\"width: 100%;height: 100%\" />";
            }

            return ViewProcedureHtmlViewManager.PdfView.Replace("{{0}}", WebUtility.HtmlEncode(DataContent));
        }

        if(IsImage)
        {
            // Content that already starts with data:application is kept. Bare base64 gets an image
            // data URI, so format jpg gives data:image/jpg;base64,....
            var data = DataContent.StartsWith("data:application") ? DataContent : $"data:image/{FileFormat ?? "png"};base64,{DataContent}";
            return ViewProcedureHtmlViewManager.ImageView.Replace("{{0}}", WebUtility.HtmlEncode(data));
        }

        // Any other format produces no markup.
        return "";
    }

    #endregion
}
