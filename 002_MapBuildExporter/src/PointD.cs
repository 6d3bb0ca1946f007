namespace MapBuildExporter
{
    /// <summary>
    /// A point with double coordinates.
    /// </summary>
    public struct PointD
    {
        public double X;
        public double Y;
    }
}
