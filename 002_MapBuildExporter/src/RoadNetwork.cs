using System.Collections.Generic;

namespace MapBuildExporter
{
    /// <summary>
    /// Road sections (RdEdg) read from the fundamental map data.
    /// </summary>
    public class RoadNetwork
    {
        public class latlon
        {
            public double lat;    // 緯度（秒）
            public double lon;    // 経度（秒）
        }

        /// <summary>
        /// One road section: its points in order and its index in the link.
        /// </summary>
        public class kukan
        {
            string gmlId;
            string fukuin;    // 幅員
            public List<latlon> controlPoint = new List<latlon>();
            public int SectionIndex;

            public kukan(string gmlId)
            {
                this.gmlId = gmlId;
            }

            public void fukuin_set(string fukuinText)
            {
                fukuin = fukuinText;
            }
        }

        public class RoadLink
        {
            public List<kukan> Kukans = new List<kukan>();

            public void add(kukan k)
            {
                Kukans.Add(k);
            }
        }

        public RoadLink Link = new RoadLink();
    }
}
