/*
 * Projects radian latitude and longitude into X and Y through series in powers of lam, using
 * coefficients inherited from Pala2, whose constructor receives setB, setL and kei. The
 * constructor computes arc_gap once. X adds arc_gap to its even-power terms, while Y uses only odd
 * powers, and each getter scales its sum by m0 on every read.
 */
using System;

namespace jp.telrorel.gcat.scalc
{
	
	/// <summary> 緯度経度からXYを求める際に必要なパラメタと算出アルゴリズム
	/// </summary>
	internal class XY:Pala2
	{
		internal ArcLength arc;
		internal double arc_gap;
		
		internal virtual double X
		{
			get
			{
				// X sums lam², lam⁴ and lam⁶ terms, each carrying sin(b) and an odd power of
				// cos(b). When lam is 0 all three vanish and X is m0 * arc_gap.
				double firstVal = System.Math.Pow(lam, 2) * prc * System.Math.Sin(b) * System.Math.Cos(b) / 2;
				double secondVal = System.Math.Pow(lam, 4) * prc * System.Math.Sin(b) * System.Math.Pow(System.Math.Cos(b), 3) / 24 * (5 - System.Math.Pow(t, 2) + 9 * System.Math.Pow(eta, 2) + 4 * System.Math.Pow(eta, 4));
				double thirdVal = System.Math.Pow(lam, 6) * prc * System.Math.Sin(b) * System.Math.Pow(System.Math.Cos(b), 5) / 720 * (61 - 58 * System.Math.Pow(t, 2) + System.Math.Pow(t, 4) + 270 * System.Math.Pow(eta, 2) - 330 * System.Math.Pow(t, 2) * System.Math.Pow(eta, 2));
				return (m0 * (arc_gap + firstVal + secondVal + thirdVal));
			}
			
		}
		
		internal virtual double Y
		{
			get
			{
				// Y holds only the odd powers lam, lam³ and lam⁵, so lam = 0 gives Y = 0.
				double firstVal = lam * prc * System.Math.Cos(b) + System.Math.Pow(lam, 3) * System.Math.Pow(System.Math.Cos(b), 3) * prc / 6 * (1 - System.Math.Pow(t, 2) + System.Math.Pow(eta, 2));
				double secondVal = System.Math.Pow(lam, 5) * System.Math.Pow(System.Math.Cos(b), 5) * prc / 120 * (5 - 18 * System.Math.Pow(t, 2) + System.Math.Pow(t, 4) + 14 * System.Math.Pow(eta, 2) - 58 * System.Math.Pow(t, 2) * System.Math.Pow(eta, 2));
				return (m0 * (firstVal + secondVal));
			}
			
		}
		
		internal XY(double setB, double setL, int kei):base(setB, setL, kei)
		{
			arc = new ArcLength();
			// The base constructor has already run here, so gentenB is set. Computing arc_gap once
			// keeps X reads from repeating the arc calculation.
			arc_gap = arc.getArcGap(setB, gentenB);
		}
	}
}
