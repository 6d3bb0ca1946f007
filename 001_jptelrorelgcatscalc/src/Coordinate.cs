/*
 * Maps a zone number from 1 to 19 to a fixed origin latitude and longitude stored in packed
 * degrees-minutes-seconds form. Radians reads these values back as radians or as degrees. The
 * constructor sets the values once and nothing changes them afterwards.
 */
namespace jp.telrorel.gcat.scalc
{
	internal class Coordinate
	{
		protected internal virtual double GB
		{
			get
			{
				return gentenB;
			}
			
		}
		protected internal virtual double GL
		{
			get
			{
				return gentenL;
			}
			
		}
		/// <summary>
		/// The digits are packed as DDDMMSS: 1293000 is 129°30'00" and 1401500 is 140°15'00".
		/// </summary>
		private double gentenB = 0, gentenL = 0;
		
		internal Coordinate(int i)
		{
			// Any i outside 1 to 19 matches no case, which leaves both origins at 0.
			switch (i)
			{
				
				case 1: 
					gentenB = 330000; //B=33゜00'00"
					gentenL = 1293000; //L=129゜30'00"
					break;
				
				case 2: 
					gentenB = 330000;
					gentenL = 1310000;
					break;
				
				case 3: 
					gentenB = 360000;
					gentenL = 1321000;
					break;
				
				case 4: 
					gentenB = 330000;
					gentenL = 1333000;
					break;
				
				case 5: 
					gentenB = 360000;
					gentenL = 1342000;
					break;
				
				case 6: 
					gentenB = 360000;
					gentenL = 1360000;
					break;
				
				case 7: 
					gentenB = 360000;
					gentenL = 1371000;
					break;
				
				case 8: 
					gentenB = 360000;
					gentenL = 1383000;
					break;
				
				case 9: 
					gentenB = 360000;
					gentenL = 1395000;
					break;
				
				case 10: 
					gentenB = 400000;
					gentenL = 1405000;
					break;
				
				case 11: 
					gentenB = 440000;
					gentenL = 1401500;
					break;
				
				case 12: 
					gentenB = 440000;
					gentenL = 1421500;
					break;
				
				case 13: 
					gentenB = 440000;
					gentenL = 1441500;
					break;
				
				case 14: 
					gentenB = 260000;
					gentenL = 1420000;
					break;
				
				case 15: 
					gentenB = 260000;
					gentenL = 1273000;
					break;
				
				case 16: 
					gentenB = 260000;
					gentenL = 1240000;
					break;
				
				case 17: 
					gentenB = 260000;
					gentenL = 1310000;
					break;
				
				case 18: 
					gentenB = 200000;
					gentenL = 1360000;
					break;
				
				case 19: 
					gentenB = 260000;
					gentenL = 1540000;
					break;
				}
		}
		
		// ここからは、メソッド
		protected internal virtual double radianGB()
		{
			// B0-ラジアンを求める
			return new Radians(gentenB).Radian;
		}
		
		/// <summary>
		/// Each call builds a new Radians from the packed value instead of caching the conversion.
		/// </summary>
		protected internal virtual double radianGL()
		{
			// L0-ラジアンを求める
			return new Radians(gentenL).Radian;
		}
		
		protected internal virtual double angleGB()
		{
			// B0-度を求める
			return new Radians(gentenB).Angle;
		}
		
		/// <summary>
		/// XY2LatLong uses this degree form for longitude but the radian form, radianGB, for
		/// latitude.
		/// </summary>
		protected internal virtual double angleGL()
		{
			// L0-度を求める
			return new Radians(gentenL).Angle;
		}
	}
}
