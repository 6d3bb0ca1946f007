using jp.telrorel.gcat.scalc;

namespace MapBuildExporter
{
    /// <summary>
    /// Projects latitude and longitude in arc seconds to plane rectangular coordinates in metres,
    /// through the coordinate library. The zone is found from the first point through the mesh
    /// table and kept for the rest.
    /// </summary>
    public class LatLontoXY4
    {
        LatLong2XY ll2xy = new LatLong2XY(-1);

        /// <summary>
        /// lat and lon are in arc seconds; the library takes D.MMSS angles.
        /// </summary>
        public void SetLatLon(double lat, double lon)
        {
            ll2xy.Latitude = DMSconv.deg2dms(lat / 3600.0);
            ll2xy.Longitude = DMSconv.deg2dms(lon / 3600.0);
        }

        /// <summary>
        /// Easting. The library's X is the northing and its Y the easting.
        /// </summary>
        public double XCoordinate()
        {
            return ll2xy.Y;
        }

        /// <summary>
        /// Northing.
        /// </summary>
        public double YCoordinate()
        {
            return ll2xy.X;
        }
    }
}
