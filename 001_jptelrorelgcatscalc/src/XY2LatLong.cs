/*
 * Converts a plane x, y pair in a zone from Coordinate into a latitude and longitude and caches
 * the result. Setting X or Y clears the cache. The next latitude or longitude read then calls
 * calc, which runs Phi on the origin latitude and x, then LatLong on y, that result and the origin
 * longitude.
 */
using System;
namespace jp.telrorel.gcat.scalc
{
	public class XY2LatLong
	{
		public virtual int Kei
		{
			get
			{
				return kei;
			}
		}
		public virtual double X
		{
			get
			{
				return x;
			}
			set
			{
			    reset();
				x = value;
			}
		}
		public virtual double Y
		{
			get
			{
				return y;
			}
			set
			{
			    reset();
				y = value;
			}
		}
		public virtual double Latitude
		{
			get
			{
				if (lat == null)
					calc();
				return lat.Value;
			}
		}
		public virtual System.String DMSLatitude
		{
			get
			{
				if (lat == null)
					calc();
				return lat.DMSValue;
			}
		}
		public virtual double Longitude
		{
			get
			{
				if (lng == null)
					calc();
				return lng.Value;
			}
		}
		public virtual System.String DMSLongitude
		{
			get
			{
				// This tests lat rather than lng; calc and reset set and clear both together, so
				// the two are null at the same time.
				if (lat == null)
					calc();
				return lng.DMSValue;
			}
		}
		private double x = 0, y = 0;
		private int kei = 0;
		private double gentenB = 0, gentenL = 0;
		private Dms lat = null, lng = null;
		
		public XY2LatLong(int kei) 
		{
			this.kei = kei;
			Coordinate c = new Coordinate(kei);
			// The origin latitude is kept in radians but the longitude in degrees, so Phi gets a
			// radian origin and LatLong a degree one.
			this.gentenB = c.radianGB();
			this.gentenL = c.angleGL();
		}
		
		public virtual void  reset()
		{
			this.lng = null;
			this.lat = null;
		}
		
		
		private void  calc()
		{
			Phi phi = new Phi(gentenB, x);
			double orgPhi = phi.getPhi();
			
			LatLong l = new LatLong(y, orgPhi, gentenL);
			lat  = new Dms(l.B);
			lng = new Dms(l.L);
		}

		[STAThread]
		public static void  Main(System.String[] argv)
		{
			int x = 0;
			int y = 0;
			// With fewer than two arguments, both coordinates stay 0.
			if (argv.Length >= 2)
			{
				x = System.Int32.Parse(argv[0]);
				y = System.Int32.Parse(argv[1]);
			}
			
			System.Console.Out.WriteLine("X:" + x + ", Y:" + y);
			for (int kei = 1; kei <= 19; kei++)
			{
				XY2LatLong xy2lat = new XY2LatLong(kei);
				xy2lat.X = x;
				xy2lat.Y = y;
				System.Console.Out.WriteLine("Kei:" + kei + ",lat:" + xy2lat.DMSLatitude + "(" + xy2lat.Latitude + "),lng:" + xy2lat.DMSLongitude + "(" + xy2lat.Longitude + ")");
			}

		}
	}
}
