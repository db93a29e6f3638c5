/*
 * Converts longitude and latitude in degrees to spherical Mercator coordinates in meters and back,
 * and estimates the distance between two points in kilometers. Both projection directions use a
 * 6378137 m radius, while the distance uses R in km.
 */
using System;
using UnityEngine;

namespace Core.Utility
{
	public class MapMathUtility
	{
		public const double R = 6371; // Earth radius in Km

		public const double Deg2Rad = Math.PI / 180.0; // Coefficient for converting degeres to radian.

		//Mercator projection Conversion
		public static float[] GeoToMercator(float longitude, float latitude)
		{
			// Returns [x, y]. For example, longitude 180 gives x ≈ 20037508, and latitude 0 gives
			// y = 0 because tan(π/4) is 1. y grows without bound as latitude nears ±90.
			float[] mercatorPoints = new float[2];
			float earthradius = 6378137f;
			mercatorPoints[0] = earthradius * (Mathf.PI / 180 * longitude);
			mercatorPoints[1] = earthradius * Mathf.Log(Mathf.Tan(Mathf.PI / 4 + latitude * Mathf.PI / 180 / 2));
			return mercatorPoints;
		}

		//Mercator projection Conversion for Latitude Longitude
		public static float[] GeoToMercator(double longitude, double latitude)
		{
			// Both inputs are cast to float first, so the result has float precision, the same as
			// the float overload.
			float x = (float) longitude;
			float y = (float) latitude;

			float[] mercatorPoints = new float[2];
			float earthradius = 6378137f;
			mercatorPoints[0] = earthradius * (Mathf.PI / 180 * x);
			mercatorPoints[1] = earthradius * Mathf.Log(Mathf.Tan(Mathf.PI / 4 + y * Mathf.PI / 180 / 2));
			return mercatorPoints;
		}

		//Mercator To Geographical co-ordinates Conversion
		public static float[] MercatorToGeo(float x, float y)
		{
			float[] geoPoints = new float[2];
			float earthradius = 6378137f;
			// Inverts GeoToMercator and returns [longitude, latitude] in degrees.
			geoPoints[0] = x / earthradius * (180.0f / Mathf.PI);
			geoPoints[1] = (Mathf.Atan(Mathf.Exp(y / earthradius)) - (Mathf.PI / 4)) * 2;
			geoPoints[1] *= (180.0f / Mathf.PI);
			return geoPoints;

		}

		//https://gis.stackexchange.com/questions/183248/getting-distance-in-meters-between-two-latlng-points-in-arcgis
		public static float DistanceBetweenPoints(double x1, double y1, double x2, double y2)
		{
			double vectorP1, vectorP2, vectorX, vectorY, cosP1P2, dist, dist1, dist2;

			// x is longitude and y is latitude, both in degrees.
			vectorP1 = Math.Sin(y1 * Deg2Rad);
			vectorP2 = Math.Sin(y2 * Deg2Rad);
			vectorX = Math.Cos(y1 * Deg2Rad);
			vectorY = Math.Cos(y2 * Deg2Rad);
			cosP1P2 = Math.Cos((x1 - x2) * Deg2Rad);
			// Rounding can push these arguments past 1 (equal longitudes), where Acos gives NaN.
			dist1 = Math.Abs(R * Math.Acos(Math.Min(1, vectorP1 * vectorP1 + vectorX * vectorX * cosP1P2)));
			dist2 = Math.Abs(R * Math.Acos(Math.Min(1, vectorP2 * vectorP2 + vectorY * vectorY * cosP1P2)));
			// East-west part: the arc between the two longitudes along each point's latitude,
			// averaged.
			dist = (dist1 + dist2) / 2;

			// This equals R times the latitude difference in radians. For example, latitudes 0 and
			// 1 give about 111.2 km.
			var northSouthDist = (R * Math.Acos(vectorP1 * vectorP2 + vectorX * vectorY));
			if (double.IsNaN(northSouthDist))
			{
				northSouthDist = 0;
			}

			// The two parts are combined as the legs of a right triangle, and the resulting length
			// is logged on every call.
			var vector = new Vector2(Convert.ToSingle(northSouthDist), Convert.ToSingle(dist));
			Debug.Log(vector.magnitude);

			return vector.magnitude;
		}
	}
}
