/*
 * Converts between latitude/longitude and plane rectangular coordinates. Pala derives the
 * ellipsoid eccentricities from fixed semi-axes. Pala2 adds per-point curvature terms for a
 * latitude and longitude in radians, relative to a system origin taken from Coordinate. Rate turns
 * those terms into a point scale factor, and Phi inverts meridian arc length by Newton iteration.
 * Converter passes both corners of an MBR through LatLong2XY or XY2LatLong and includes a
 * round-trip demo.
 */
using System;
using jp.telrorel.xmlcat;

namespace jp.telrorel.gcat.scalc {
	/*========================================================================*/
	/* 楕円体・系クラス                                                       */
	/*========================================================================*/
	internal class Pala
	{
		internal protected double b, l;  /* 緯度、経度 */
		internal protected Coordinate coord;
		internal protected double gentenB,gentenL; /* 原点の緯度、経度 */
		internal protected double lam;
		internal protected double t;      /* Ｔ＝tanB に使用する係数 */
		internal protected double eta;    /* η　に使用する係数 */
		internal protected double q;
		internal protected double prc;
		internal protected double mrc;
		internal protected double ra = 6377397.155;             // 長半径
		internal protected double dr;
		internal protected double e;      // 第一離心率
		internal protected double e1;     // 第二離心率
		internal protected double rb = 6356078.9363;              // 短半径
		/// <summary>
		/// Degrees per radian, which is 180/π.
		/// </summary>
		internal protected double rho = 57.29577951308232;
		internal protected double m0 = 0.9999;
	
		public Pala()
		{
			InitBlock();
		}

		void InitBlock()
		{
			// dr is the linear eccentricity √(a² − b²); dividing it by ra gives the first
			// eccentricity (about 0.0817) and by rb the second (about 0.0820).
			dr = Math.Sqrt(Math.Pow(ra, 2) - Math.Pow(rb, 2));
			e = dr / ra;            // 第一離心率
			e1 = dr / rb;           // 第二離心率
		}
	}

	internal class Pala2 : Pala
	{
		internal Pala2(double b, double l, int kei) : base()	// コンストラクタ(緯度、経度、角度あるいは系番号)
		{
			this.b = b;
			this.l = l;
			coord = new Coordinate(kei);
			gentenB = coord.radianGB();
			gentenL = coord.radianGL();
			// lam is the longitude difference from the system origin.
			lam = l - gentenL;
			eta = e1 * Math.Cos(b);
			t = Math.Tan(b);
			// q is 1 − e²sin²B; prc is the prime-vertical radius a/√q and mrc the meridian radius
			// a(1 − e²)/q^1.5, both in the metres of ra.
			q = 1d - Math.Pow(e * Math.Sin(b), 2);
			prc = ra / Math.Sqrt(q);
			mrc = ra * (1d - Math.Pow(e, 2)) / Math.Sqrt(Math.Pow(q, 3));
		}

		internal Pala2(double b, double l) : this(b, l, 0)
		{
		}
	
		
		internal Pala2(double b) : this(b, 0, 0)
		{
		}
	}

	internal class Rate : Pala2
	{
		internal double setY;
		internal double m;

		/* 倍率】 */

		internal virtual double M
		{
			get
			{
				return m;
			}
			
		}
		internal Rate(double b, double l, double setY) : base(b, l)	// コンストラクタ
		{	
			this.setY = setY;

			// m = m0(1 + y²/(2·M·N·m0²) + y⁴/(24·M²·N²·m0⁴)), with setY as the distance from the
			// central meridian; at y = 0 it equals m0 = 0.9999, and since only even powers appear
			// it grows the same on either side.
			double rate1 = Math.Pow(setY, 2) / (2 * mrc * prc * Math.Pow(m0, 2));
			double rate2 =  Math.Pow(setY, 4) / (24 * Math.Pow(mrc, 2) * Math.Pow(prc , 2) * Math.Pow(m0, 4));
			m = m0 * (1 + rate1 + rate2);
		}

		internal virtual bool hanteiM()
		{
			// Accepts scale factors in [0.9999, 1.0001); a point whose m reaches 1.0001 fails.
			if (m0 <= m && m < 1.0001)
				return true;
			else
				return false;
		}
	}

	/* 緯度経度平面直角座標相互変換 公式クラス */
	public class Converter
	{
		public static MBR latlong2xy(MBR mbr)
		{
			return latlong2xy(mbr, -1);
		}

		public static MBR latlong2xy(MBR mbr, int kei)
		{
			// One converter is reused for both corners; each corner's X and Y are read after its
			// two coordinates are set, then narrowed to float.
			LatLong2XY llxy = new LatLong2XY(kei);
			llxy.Longitude = mbr.SX;
			llxy.Latitude = mbr.SY;
			float sx = (float) llxy.X;
			float sy = (float) llxy.Y;

			llxy.Longitude = mbr.EX;
			llxy.Latitude = mbr.EY;
			float ex = (float) llxy.X;
			float ey = (float) llxy.Y;

			return new MBR(sx, sy, ex, ey);
		}

		public static MBR xy2latlong(MBR mbr, int kei)
		{
			// System numbers outside 1..19 return null before any conversion.
			if (kei < 1 || kei > 19) return null;

			XY2LatLong xy2ll = new XY2LatLong(kei);
			xy2ll.X = mbr.SX;
			xy2ll.Y = mbr.SY;
			float sl = (float)xy2ll.Longitude;
			float sb = (float)xy2ll.Latitude;
			
			xy2ll.X = mbr.EX;
			xy2ll.Y = mbr.EY;
			float el = (float)xy2ll.Longitude;
			float eb = (float)xy2ll.Latitude;

			return new MBR(sl, sb, el, eb);
		}

		public static MBR toAngle(MBR mbr)
		{
			return new MBR(DMSconv.deg2dms(mbr.SX), DMSconv.deg2dms(mbr.SY), 
				DMSconv.deg2dms(mbr.EX), DMSconv.deg2dms(mbr.EY));
		}

		[STAThread]
		public static void  Main(System.String[] args)
		{
			// Demo round trip: a 10,000 by 10,000 box in system 1 goes to degrees, then to
			// degree-minute-second form, then back to plane coordinates, printing each stage.
			MBR mbr = new MBR(0, 0, 10000, 10000);
			Console.Out.WriteLine(mbr);
			MBR first = xy2latlong(mbr, 1);
			Console.Out.WriteLine(first);
			MBR second = toAngle(first);
			Console.Out.WriteLine(second);
			MBR third = latlong2xy(second, 1);
			Console.Out.WriteLine(third);
		}
	}

	internal class Phi : Pala
	{
		private double sxm;
		private ArcLength arc = new ArcLength();
		/// <summary>
		/// Holds the starting latitude and four successive refinements; only the last is returned.
		/// </summary>
		private double[] phi = new double[5];

		internal Phi(double gentenB, double setX)  : base()// コンストラクタ

		{
			double a = arc.getArcLength(gentenB);	// 緯度に対する子午線弧長を返す
			// sxm is the target meridian arc length: the arc at the given origin latitude plus
			// setX divided by m0.
			sxm = a + setX / m0;
		}
		
		
		/*【 子午線曲率半径Ｍの計算 】*/
		
		
		
		protected internal virtual double getM(double p)
		{
			double fai = 1 - Math.Pow(e * Math.Sin(p), 2);
			double d = ra * (1 - Math.Pow(e, 2)) / Math.Sqrt(Math.Pow(fai, 3));
			
			return d;
		}


		/*【 φ1 ～ φ5 の計算 】*/


		protected internal virtual double getPhi()
		{
			for (int i = 0; i < 5; i++)
			{
				if (i == 0)
				{
					phi[i] = gentenB;
				}
				else
				{
					// Newton step: the derivative of arc length with respect to latitude is the
					// meridian radius M, so each step moves latitude by the remaining arc error
					// divided by M.
					phi[i] = phi[i - 1] - (arc.getArcLength(phi[i - 1]) - sxm)/getM(phi[i - 1]);
				}
			}
			return phi[4]; // 5 th φ
		}
	}
}
