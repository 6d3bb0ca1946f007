using System.Collections.Generic;

namespace MapBuildExporter
{
    /// <summary>
    /// Building outlines (BldA) read from the fundamental map data.
    /// </summary>
    public class Build
    {
        public class latlon
        {
            public double lat;    // 緯度（秒）
            public double lon;    // 経度（秒）
        }

        /// <summary>
        /// One building outline with its type (種別).
        /// </summary>
        public class Rinkaku
        {
            string gmlId;
            string zokusei = "";
            public List<latlon> controlPoint = new List<latlon>();
            public int idnum;

            public Rinkaku(string gmlId)
            {
                this.gmlId = gmlId;
            }

            public void zokusei_set(string typeText)
            {
                zokusei = typeText;
            }

            /// <summary>
            /// 1 普通建物, 2 堅ろう建物, 3 普通無壁舎, 4 堅ろう無壁舎, anything else 0.
            /// </summary>
            public int BuildingType()
            {
                switch (zokusei)
                {
                    case "普通建物":
                        return 1;
                    case "堅ろう建物":
                        return 2;
                    case "普通無壁舎":
                        return 3;
                    case "堅ろう無壁舎":
                        return 4;
                    default:
                        return 0;
                }
            }
        }

        public class Tatemono
        {
            public List<Rinkaku> rinkakus = new List<Rinkaku>();
        }

        public Tatemono tatemono = new Tatemono();
    }
}
