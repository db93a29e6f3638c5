// Stand-in for the Online Maps asset (global namespace): the map keeps its centre (x = longitude,
// y = latitude) and markers in memory and draws nothing. Stand-in only: OnlineMaps.markers lists the
// markers for the player, OnlineMapsMarkerBase.Click() raises a marker's OnClick as a tap would.
using System;
using System.Collections.Generic;
using UnityEngine;

public class OnlineMaps : MonoBehaviour
{
    [SerializeField] private Vector2 _position;
    private readonly List<OnlineMapsMarker> _markers = new List<OnlineMapsMarker>();

    /// <summary>The last map that was enabled.</summary>
    public static OnlineMaps instance { get; private set; }

    public Vector2 position
    {
        get => _position;
        set => _position = value;
    }

    /// <summary>Stand-in only: the markers on the map, in the order they were added.</summary>
    public OnlineMapsMarker[] markers => _markers.ToArray();

    private void OnEnable() => instance = this;

    public void SetPosition(double lng, double lat) => _position = new Vector2((float)lng, (float)lat);

    public OnlineMapsMarker AddMarker(double lng, double lat, Texture2D texture)
    {
        var marker = new OnlineMapsMarker { texture = texture };
        marker.SetPosition(lng, lat);
        marker.Init();
        _markers.Add(marker);
        return marker;
    }

    public void RemoveMarker(OnlineMapsMarker marker, bool dispose = true) => _markers.Remove(marker);

    public void RemoveAllMarkers() => _markers.Clear();

    // Nothing is drawn.
    public void Redraw() { }
}

public enum OnlineMapsAlign
{
    Bottom,
    Center
}

public class OnlineMapsMarkerBase
{
    private double _longitude;
    private double _latitude;

    public Action<OnlineMapsMarkerBase> OnClick;

    public float scale { get; set; } = 1f;

    /// <summary>x = longitude, y = latitude.</summary>
    public Vector2 position => new Vector2((float)_longitude, (float)_latitude);

    public void SetPosition(double lng, double lat)
    {
        _longitude = lng;
        _latitude = lat;
    }

    public void GetPosition(out double lng, out double lat)
    {
        lng = _longitude;
        lat = _latitude;
    }

    /// <summary>Stand-in only: a tap on the marker (raises OnClick).</summary>
    public void Click() => OnClick?.Invoke(this);
}

public class OnlineMapsMarker : OnlineMapsMarkerBase
{
    public Texture2D texture;
    public OnlineMapsAlign align = OnlineMapsAlign.Bottom;

    public float rotation { get; set; }

    // Takes up the texture; with nothing drawn there is nothing to prepare.
    public void Init() { }
}

public class OnlineMapsControlBase : MonoBehaviour
{
    [NonSerialized] public Action OnMapPress;
    [NonSerialized] public Action OnMapRelease;
}

public class OnlineMapsUIRawImageControl : OnlineMapsControlBase { }

public static class OnlineMapsUtils
{
    private const double EarthRadiusKm = 6371.0;

    /// <summary>Distances in km between two points (lng/lat in degrees): dx along the longitude at their mean latitude, dy along the latitude.</summary>
    public static void DistanceBetweenPoints(double x1, double y1, double x2, double y2, out double dx, out double dy)
    {
        const double toRadians = Math.PI / 180.0;
        var meanLatitude = (y1 + y2) / 2.0 * toRadians;
        dx = Math.Abs(x2 - x1) * toRadians * EarthRadiusKm * Math.Cos(meanLatitude);
        dy = Math.Abs(y2 - y1) * toRadians * EarthRadiusKm;
    }
}
