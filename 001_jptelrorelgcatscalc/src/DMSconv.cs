using System;

namespace jp.telrorel.gcat.scalc
{
	public class DMSconv
	{
		/// <summary>
		/// Packs degrees into D.MMSS form, e.g. 129.5 becomes 129.30. The whole minutes come from the
		/// full fraction, so the seconds stay below 60.
		/// </summary>
		public static float deg2dms(float f) {
			int i = (int)f;
			double d = f - i;
			int m = (int)(d * 100);
			double s = d * 60.0 / 100;
			m = (int)(s * 100);
			s = d - m / 60.0;
			d = m / 100.0 + (s * 3600) / 10000;
			float df = (float)(i + d);
			return df;
		}
		public static double deg2dms(double f) {
			int i = (int)f;
			double d = f - i;
			int m = (int)(d * 100);
			double s = d * 60.0 / 100;
			m = (int)(s * 100);
			s = d - m / 60.0;
			d = m / 100.0 + (s * 3600) / 10000;
			double df = i + d;
			return df;
		}

		[STAThread]
		public static void Main(string[] argv){
			Console.Out.WriteLine(deg2dms(129.5f));
		}
	}
}
