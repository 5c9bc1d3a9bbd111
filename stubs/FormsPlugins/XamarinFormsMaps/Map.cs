// Stand-in for Xamarin.Forms.Maps (not served by any package registry): the map view.
// Keeps its pins and the region it shows; MoveToRegion changes the region.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public class Map : View
    {
        public static readonly BindableProperty IsShowingUserProperty =
            BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        private readonly ObservableCollection<Pin> _pins = new ObservableCollection<Pin>();

        public Map(MapSpan region)
        {
            VisibleRegion = region ?? throw new ArgumentNullException(nameof(region));
        }

        public bool IsShowingUser
        {
            get => (bool)GetValue(IsShowingUserProperty);
            set => SetValue(IsShowingUserProperty, value);
        }

        public IList<Pin> Pins => _pins;

        /// <summary>The region the map shows now.</summary>
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
            OnPropertyChanged(nameof(VisibleRegion));
        }
    }
}
