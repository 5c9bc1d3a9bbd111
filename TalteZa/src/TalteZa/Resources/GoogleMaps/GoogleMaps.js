// The map page of MapVM: MapVM sends the pins (KmlCoordinate as base64 UTF-8 JSON) by refreshMarkers/addMarker/refreshMarker/
// deleteMarkerByUid, and the page tells MapVM it is ready through the web view's ScriptObject (MapScriptObject.MapReady).
var map = null;
var markers = {};
var infoWindow = null;
var geocoder = null;

function decode(data) {
    var bytes = Uint8Array.from(atob(data), function (c) { return c.charCodeAt(0); });
    return JSON.parse(new TextDecoder('utf-8').decode(bytes));
}

function initMap() {
    map = new google.maps.Map(document.getElementById('map'), { center: { lat: 52.0, lng: 19.0 }, zoom: 6 });
    infoWindow = new google.maps.InfoWindow();
    geocoder = new google.maps.Geocoder();
    if (window.ScriptObject)
        window.ScriptObject.invokeMethodAsync('MapReady');
}

function createMarker(p) {
    var marker = new google.maps.Marker({
        position: { lat: p.Latitude, lng: p.Longitude },
        map: map,
        title: p.Title || '',
        zIndex: p.ZIndex == null ? undefined : p.ZIndex,
        icon: {
            path: google.maps.SymbolPath.CIRCLE,
            scale: 8 * (p.Scale || 1),
            fillColor: p.Color || '#FF0000',
            fillOpacity: 1,
            strokeColor: '#FFFFFF',
            strokeWeight: 2
        }
    });
    if (p.EnableInfoWindow) {
        marker.addListener('click', function () {
            var content = '<b>' + (p.Title || '') + '</b><br/>' + (p.Description || '');
            infoWindow.setContent(content);
            infoWindow.open(map, marker);
            if (p.TryGeocodeAddressAndAppendToInfoWindow) {
                geocoder.geocode({ location: marker.getPosition() }, function (results, status) {
                    if (status === 'OK' && results[0])
                        infoWindow.setContent(content + '<br/>' + results[0].formatted_address);
                });
            }
        });
    }
    markers[p.Uid] = marker;
    return marker;
}

function fitMarkers() {
    var bounds = new google.maps.LatLngBounds();
    var count = 0;
    for (var uid in markers) { bounds.extend(markers[uid].getPosition()); count++; }
    if (count === 1) { map.setCenter(bounds.getCenter()); map.setZoom(15); }
    else if (count > 1) map.fitBounds(bounds);
}

function deleteMarkerByUid(uid) {
    if (markers[uid]) { markers[uid].setMap(null); delete markers[uid]; }
}

function refreshMarkers(data) {
    for (var uid in markers) markers[uid].setMap(null);
    markers = {};
    (decode(data) || []).forEach(createMarker);
    fitMarkers();
}

function addMarker(data) {
    var p = decode(data);
    deleteMarkerByUid(p.Uid);
    createMarker(p);
    fitMarkers();
}

function refreshMarker(data) {
    var p = decode(data);
    deleteMarkerByUid(p.Uid);
    createMarker(p);
}
