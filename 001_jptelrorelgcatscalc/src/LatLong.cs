/*
 * Converts a y value and latitude phi into a latitude B and longitude L using truncated power
 * series in ym, with coefficients inherited from Pala2. The constructor passes phi to the base and
 * fixes ym, phi and gentenL, and B and L are recomputed on every read with no cached result.
 */
namespace jp.telrorel.gcat.scalc
{
	using System;

	/// <summary> XYから緯度経度を求める際に必要なパラメタと算出アルゴリズム
	/// </summary>
	internal class LatLong: Pala2
	{
		private double ym; //mに対応
		private double phi; //緯度
		private double gentenL;

		protected internal virtual double B
		{
			get
			{
				// B uses even powers of ym: the phi term, minus the ym² term, plus the ym⁴ term,
				// each scaled by rho. The ym⁶ term follows as secondVal.
				double firstVal = phi * rho - System.Math.Pow(ym, 2) * t / (2 * mrc * prc) * rho + System.Math.Pow(ym, 4) * t * (5 + 3 * System.Math.Pow(t, 2) + System.Math.Pow(eta, 2) - 9 * System.Math.Pow(eta, 2) * System.Math.Pow(t, 2) - 4 * System.Math.Pow(eta, 4)) / (24 * mrc * System.Math.Pow(prc, 3)) * rho;
				double secondVal = System.Math.Pow(ym, 6) * t * (61 + 90 * System.Math.Pow(t, 2) + 45 * System.Math.Pow(t, 4) + 46 * System.Math.Pow(eta, 2) - 252 * System.Math.Pow(t, 2) * System.Math.Pow(eta, 2) - 90 * System.Math.Pow(t, 4) * System.Math.Pow(eta, 2)) / (720 * mrc * System.Math.Pow(prc, 5)) * rho; 
				// With y = 0, ym is 0, so B reduces to phi * rho.
				return firstVal - secondVal;
			}
			
		}

		protected internal virtual double L
		{
			get
			{
				// L uses odd powers: ym, minus ym³, plus ym⁵ in secondVal, each divided by
				// cos(phi).
				double firstVal = ym / (prc * System.Math.Cos(phi)) * rho - System.Math.Pow(ym, 3) * (1 + 2 * System.Math.Pow(t, 2) + System.Math.Pow(eta, 2)) / (6 * System.Math.Pow(prc, 3) * System.Math.Cos(phi)) * rho;
				double secondVal = System.Math.Pow(ym, 5) * (5 + 28 * System.Math.Pow(t, 2) + 24 * System.Math.Pow(t, 4) + 6 * System.Math.Pow(eta, 2) + 8 * System.Math.Pow(t, 2) * System.Math.Pow(eta, 2)) / (120 * System.Math.Pow(prc, 5) * System.Math.Cos(phi)) * rho;
				// With y = 0, every series term vanishes and L equals gentenL.
				return gentenL + firstVal + secondVal;
			}
			
		}

		internal LatLong(double y, double phi, double gentenL):base(phi)
		{
			// y is divided by m0 once here, so every series term works on ym directly.
			this.ym = y / m0;
			this.phi = phi;
			this.gentenL = gentenL;
		}
	}
}
