namespace jp.telrorel.gcat.scalc
{
	/// <summary>
	/// An angle packed as DDDMMSS.s in one number, e.g. 1293000 is 129°30'00", given as decimal
	/// degrees and as radians. The seconds are taken as the rest after degrees and minutes, so a
	/// value such as 354082.2 (35°40'82.2") still reads as 35°41'22.2".
	/// </summary>
	internal class Radians
	{
		protected internal virtual double Angle
		{
			get
			{
				return angle;
			}
			
		}
		protected internal virtual double Radian
		{
			get
			{
				return angle * System.Math.PI / 180.0;
			}
			
		}
		private double angle;
		
		internal Radians(double packed)
		{
			// The casts truncate toward zero, so for a negative angle all three parts are negative.
			int deg = (int) (packed / 10000);
			int min = (int) ((packed - deg * 10000.0) / 100);
			double sec = packed - deg * 10000.0 - min * 100.0;
			angle = deg + min / 60.0 + sec / 3600.0;
		}
	}
}
