/*
 * Evaluates a truncated trigonometric series for arc length at a latitude b, using ra and e
 * inherited from Pala. The constructor fills nine coefficients k1 to k9 from even powers of e
 * once. getArcLength combines those coefficients with sines of even multiples of b, and getArcGap
 * subtracts two such lengths.
 */
using System;
namespace jp.telrorel.gcat.scalc
{
	internal class ArcLength:Pala
	{
		/// <summary>
		/// Each kN gathers terms from e^(2N-2) up to e^16, so the series stops at the sixteenth
		/// power and k9 keeps a single term.
		/// </summary>
		private void  InitBlock()
		{
			k1 = (1 + 0.75 * System.Math.Pow(e, 2) + 0.703125 * System.Math.Pow(e, 4) + 0.68359375 * System.Math.Pow(e, 6) + 0.67291259765625 * System.Math.Pow(e, 8) + 0.6661834716796875 * System.Math.Pow(e, 10) + 0.6615571975708008 * System.Math.Pow(e, 12) + 0.65818190574646 * System.Math.Pow(e, 14) + 0.6556108826771379 * System.Math.Pow(e, 16));
			k2 = (0.75 * System.Math.Pow(e, 2) + 0.9375 * System.Math.Pow(e, 4) + 1.025390625 * System.Math.Pow(e, 6) + 1.07666015625 * System.Math.Pow(e, 8) + 1.1103057861328125 * System.Math.Pow(e, 10) + 1.1340980529785156 * System.Math.Pow(e, 12) + 1.151818335056305 * System.Math.Pow(e, 14) + 1.1655304580926895 * System.Math.Pow(e, 16));
			k3 = (0.234375 * System.Math.Pow(e, 4) + 0.41015625 * System.Math.Pow(e, 6) + 0.538330078125 * System.Math.Pow(e, 8) + 0.63446044921875 * System.Math.Pow(e, 10) + 0.7088112831115723 * System.Math.Pow(e, 12) + 0.76811036861084085 * System.Math.Pow(e, 14) + 0.8158713206648827 * System.Math.Pow(e, 16));
			k4 = (0.068359375 * System.Math.Pow(e, 6) + 0.15380859375 * System.Math.Pow(e, 8) + 0.23792266845703125 * System.Math.Pow(e, 10) + 0.31502723693847656 * System.Math.Pow(e, 12) + 0.3839394450187683 * System.Math.Pow(e, 14) + 0.44502072036266327 * System.Math.Pow(e, 16));
			k5 = (0.01922607421875 * System.Math.Pow(e, 8) + 0.0528717041015625 * System.Math.Pow(e, 10) + 0.09450817108154297 * System.Math.Pow(e, 12) + 0.13961434364318848 * System.Math.Pow(e, 14) + 0.1854253001511097 * System.Math.Pow(e, 16));
			k6 = (0.00528717041015625 * System.Math.Pow(e, 10) + 0.017183303833007812 * System.Math.Pow(e, 12) + 0.03490358591079712 * System.Math.Pow(e, 14) + 0.05705393850803375 * System.Math.Pow(e, 16));
			k7 = (0.0014319419860839844 * System.Math.Pow(e, 12) + 0.005369782447814941 * System.Math.Pow(e, 14) + 0.012225843966007233 * System.Math.Pow(e, 16));
			k8 = (0.00038355588912963867 * System.Math.Pow(e, 14) + 0.0016301125288009644 * System.Math.Pow(e, 16));
			k9 = (0.00010188203305006027 * System.Math.Pow(e, 16));
		}
		private double k1 = 0, k2 = 0, k3 = 0, k4 = 0, k5 = 0, k6 = 0, k7 = 0, k8 = 0, k9 = 0;
		
		/// <summary>
		/// InitBlock runs in the constructor body after base(), so the coefficients use e as it
		/// stands once Pala's constructor has finished; the zero initializers only hold until then.
		/// </summary>
		public ArcLength():base()
		{
			InitBlock();
		}
		
		protected internal virtual double getArcLength(double b)
		{
			// b is passed to Math.Sin, so it is in radians. The sine terms alternate in sign, and
			// kN is divided by 2N-2, so b = 0 gives 0.
			return ra * (1 - System.Math.Pow(e, 2)) * (k1 * b - k2 / 2 * System.Math.Sin(2 * b) + k3 / 4 * System.Math.Sin(4 * b) - k4 / 6 * System.Math.Sin(6 * b) + k5 / 8 * System.Math.Sin(8 * b) - k6 / 10 * System.Math.Sin(10 * b) + k7 / 12 * System.Math.Sin(12 * b) - k8 / 14 * System.Math.Sin(14 * b) + k9 / 16 * System.Math.Sin(16 * b));
		}
		
		protected internal virtual double getArcGap(double b, double gentenB)
		{
			// Both terms go through the virtual getArcLength, so an override changes both sides of
			// the difference.
			return getArcLength(b) - getArcLength(gentenB);
		}
	}
}
