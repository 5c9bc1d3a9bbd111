/*
 * Drives a web-view map. MapScriptObject is the page's script object, and its MapReady makes the
 * view model pull a list from _dataSource, copy it into Elements and send every marker to the page
 * as Base64 JSON by injected script. After that, Elements changes are mirrored one at a time:
 * adds, removes and replacements become addMarker, deleteMarkerByUid and refreshMarker, and any
 * other change redraws all markers. _uidsDictionary maps element indexes to Uids so that a removed
 * element's marker can still be found.
 */
using FenraNix.UI.Controls.Views;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Resources;
using TalteZa.UI.Interfaces;
using TalteZa.UI.Models;

namespace TalteZa.UI.ViewModels
{
    [UIViewTemplate(HasLabelDefault = false, VerticalFillDefault = true)]
    [UIController]
    public class MapVM<TMapElement> : TreeRelationModel
        where TMapElement : TreeRelationObject, IMapElement
    {
        #region Properties

        [UIWebSource(ScriptObjectProperty = nameof(WebUrlPropertyScriptObject), AllowNavigation = true)]
        [UIControlInstance("WebUrlControl")]
        [UILayout]
        public string WebBrowserSource { get; set; } = GoogleMapsResourceManager.GoogleMapsFullDocument;

        [UIBrowsable(false)]
        public IWebViewControl WebUrlControl { get; set; }

        public object WebUrlPropertyScriptObject { get; }

        /// <summary>
        /// Must be assigned before the page reports ready, because Refresh invokes it without a
        /// null check.
        /// </summary>
        protected Func<IList<TMapElement>> _dataSource;
        protected IList<TMapElement> _elements;

        /// <summary>
        /// Needed because a Remove event gives only the old index, and by then the element is
        /// already gone from the list.
        /// </summary>
        private readonly IDictionary<int, string> _uidsDictionary = new Dictionary<int, string>();
        [UIBrowsable(false)]
        public virtual IList<TMapElement> Elements
        {
            get { return _elements; }
            set
            {
                // Only a different list instance, or the first assignment, is taken; setting the
                // same list again does nothing.
                if ((_elements == null) || (!ReferenceEquals(_elements, value)))
                {
                    _elements = value;
                    CallPropertyChanged(nameof(Elements));

                    for (var i = 0; i < _elements?.Count; i++)
                        _uidsDictionary[i] = _elements.ElementAt(i).Uid;

                    if (_elements is INotifyCollectionChanged notifyCollectionChanged)
                    {
                        // Removing first keeps the handler from being attached twice when the same
                        // collection object is set again.
                        notifyCollectionChanged.CollectionChanged -= ElementsCollectionChanged;
                        notifyCollectionChanged.CollectionChanged += ElementsCollectionChanged;
                    }
                }
            }
        }
        #endregion

        #region Events
        public event EventHandler DataBound;
        #endregion

        #region Ctor
        public MapVM()
        {
            // Created before Elements so the script object exists when the view binds it; Elements
            // starts as a ChildCollection owned by this view model.
            WebUrlPropertyScriptObject = new MapScriptObject<TMapElement>(this);
            Elements = new ChildCollection<TMapElement>(this);
        }
        #endregion

        #region Methods
        protected virtual void Refresh()
        {
            IList<TMapElement> list = null;
            list = _dataSource();
            // The handler is detached during the reload so that Clear and each Add do not inject
            // their own script calls; RefreshMap then redraws once.
            var notifyCollectionChanged = Elements as INotifyCollectionChanged;
            if (notifyCollectionChanged != null)
            {
                notifyCollectionChanged.CollectionChanged -= ElementsCollectionChanged;
            }
            Elements.Clear();
            if (list != null)
            {
                foreach (var item in list)
                {
                    Elements.Add(item);
                }
            }
            // Uids are rebuilt before the redraw and before the handler is reattached, so later
            // Remove events find the right indexes.
            RefreshUids();

            RefreshMap();

            if (notifyCollectionChanged != null)
            {
                notifyCollectionChanged.CollectionChanged += ElementsCollectionChanged;
            }
            OnDataBound(new EventArgs());
        }

        protected internal virtual void OnMapReady()
        {
            Refresh();
        }

        protected virtual void OnDataBound(EventArgs e)
        {
            DataBound?.Invoke(this, e);
        }

        private void RefreshMap()
        {
            // Only IMapPoint elements become KmlCoordinates; the whole array goes to
            // refreshMarkers in one call, which needs WebUrlControl to be set.
            var markers = Elements?
                .Where(x => x is IMapPoint)
                .Cast<IMapPoint>()
                .Select(x => new KmlCoordinate(x))
                .ToArray();

            // Base64 contains no quotes or line breaks, so the JSON cannot break the single-quoted
            // JavaScript string literal.
            var data = ToBase64JsonString(markers);
            WebUrlControl.InjectScript($"refreshMarkers('{data}');");
        }

        private void RefreshUids()
        {
            _uidsDictionary.Clear();
            for (var i = 0; i < Elements?.Count; i++)
                _uidsDictionary[i] = Elements.ElementAt(i).Uid;
        }

        private void ElementsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    // The marker is deleted by the Uid stored for the old index; the indexes are
                    // then rebuilt because later items shift down.
                    if (_uidsDictionary.TryGetValue(e.OldStartingIndex, out var uid))
                    {
                        WebUrlControl.InjectScript($"deleteMarkerByUid('{uid}');");
                        _uidsDictionary.Remove(e.OldStartingIndex);
                    }
                    RefreshUids();
                    break;
                case NotifyCollectionChangedAction.Add:
                    // ElementAtOrDefault yields null past the end. An element that is not an
                    // IMapPoint only gets a Uid entry, and the addMarker call is posted through
                    // UIManager.Post rather than run inline.
                    var newElement = Elements.ElementAtOrDefault(e.NewStartingIndex);
                    if (newElement != null)
                        _uidsDictionary[e.NewStartingIndex] = newElement.Uid;
                    switch (newElement)
                    {
                        case IMapPoint marker:
                            var data = ToBase64JsonString(new KmlCoordinate(marker));
                            UIManager.Post(this, () => WebUrlControl.InjectScript($"addMarker('{data}');"));
                            break;
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    var updatedMarker = Elements.ElementAtOrDefault(e.NewStartingIndex) as IMapPoint;
                    if (updatedMarker != null)
                    {
                        var data = ToBase64JsonString(new KmlCoordinate(updatedMarker));
                        WebUrlControl.InjectScript($"refreshMarker('{data}');");
                    }
                    break;
                // Moves, resets and any other actions redraw every marker from the current
                // Elements.
                default:
                    RefreshMap();
                    break;
            }
        }

        private string ToBase64JsonString(object @object)
        {
            var json = ELMEVEX.Data.ModelManager.ToString(@object);
            return Encode(json);
        }

        private static string Encode(string text)
        {
            var plainTextBytes = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(plainTextBytes);
        }

        private static string Decode(string base64)
        {
            byte[] data = Convert.FromBase64String(base64);
            return Encoding.UTF8.GetString(data);
        }
        #endregion
    }

    public class MapScriptObject<TMapElement>
        where TMapElement : TreeRelationObject, IMapElement
    {
        private MapVM<TMapElement> _mapVM;
        /// <summary>
        /// Returns false after showing the exception, so the page learns that loading failed.
        /// </summary>
        public bool MapReady()
        {
            try
            {
                _mapVM.OnMapReady();
                return true;
            }
            catch (Exception e)
            {
                UIManager.ShowException(this, e);
                return false;
            }
        }

        public MapScriptObject(MapVM<TMapElement> mapVM)
        {
            _mapVM = mapVM;
        }
    }
}
