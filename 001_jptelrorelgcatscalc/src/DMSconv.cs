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
			double s = d * 60.0 / 100;
			int m = (int)(s * 100);
			s = d - m / 60.0;
			d = m / 100.0 + (s * 3600) / 10000;
			return (float)(i + d);
		}
		public static double deg2dms(double f) {
			int i = (int)f;
			double d = f - i;
			double s = d * 60.0 / 100;
			int m = (int)(s * 100);
			s = d - m / 60.0;
			d = m / 100.0 + (s * 3600) / 10000;
			return i + d;
		}

		[STAThread]
		public static void Main(string[] argv){
			Console.Out.WriteLine(deg2dms(129.5f));
		}
	}
}
