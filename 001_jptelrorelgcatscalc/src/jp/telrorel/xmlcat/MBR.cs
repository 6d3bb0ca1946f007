/*
 * Keeps an axis-aligned bounding box as start corner (x1, y1) and end corner (x2, y2), with start
 * never above end once a constructor has run. A box is built from four numbers or a
 * whitespace-separated string, and the string is parsed through SupportClass.Tokenizer. merge
 * widens the box in place, while isIn, contains and getOverlapMBR compare it with another box;
 * getOverlapMBR calls contains first and clamps only when that test passes.
 */
using System;
namespace jp.telrorel.xmlcat
{
	
	[Serializable]
	public class MBR : System.ICloneable
	{
		internal const long serialVersionUID = - 5295278249650569180L;
		virtual public float SX
		{
			get
			{
				return x1;
			}
			
		}
		virtual public float SY
		{
			get
			{
				return y1;
			}
			
		}
		virtual public float EX
		{
			get
			{
				return x2;
			}
			
		}
		virtual public float EY
		{
			get
			{
				return y2;
			}
			
		}
		virtual public float Area
		{
			get
			{
				// On the default empty box this is (-∞ - ∞) * (-∞ - ∞), which gives positive
				// infinity.
				return (x2 - x1) * (y2 - y1);
			}
			
		}
		/// <summary>
		/// The box counts as invalid only when every coordinate is either zero or its empty-state
		/// infinity.
		/// </summary>
		virtual public bool Valid
		{
			get
			{
				if ((x1 == System.Single.PositiveInfinity || x1 == 0f) && (y1 == System.Single.PositiveInfinity || y1 == 0f) && (x2 == System.Single.NegativeInfinity || x2 == 0f) && (y2 == System.Single.NegativeInfinity || y2 == 0f)) return false;
				return true;
			}
			
		}
		/// <summary>
		/// Start coordinates begin at positive infinity and end coordinates at negative infinity, so
		/// the first merge always takes the incoming values; the default box is the empty state
		/// that Valid reports as false.
		/// </summary>
		private float x1 = System.Single.PositiveInfinity;
		private float y1 = System.Single.PositiveInfinity;
		private float x2 = System.Single.NegativeInfinity;
		private float y2 = System.Single.NegativeInfinity;
		
		public MBR()
		{
		}
		public MBR(float x1, float y1, float x2, float y2)
		{
			this.x1 = x1;
			this.y1 = y1;
			this.x2 = x2;
			this.y2 = y2;
			
			// Swaps reversed corners, so MBR(10, 0, 2, 5) is stored as x1=2, y1=0, x2=10, y2=5.
			rearrange();
		}
		public MBR(System.String str)
		{

			SupportClass.Tokenizer st = new SupportClass.Tokenizer(str);
			
			// Only ArgumentOutOfRangeException is caught here; rearrange then runs on whatever
			// values were set.
			try
			{
				x1 = System.Single.Parse(st.NextToken());
				y1 = System.Single.Parse(st.NextToken());
				x2 = System.Single.Parse(st.NextToken());
				y2 = System.Single.Parse(st.NextToken());
			}
			catch (System.ArgumentOutOfRangeException)
			{
				x1 = System.Single.PositiveInfinity;
				y1 = System.Single.PositiveInfinity;
				x2 = 0f;
				y2 = 0f;
			}
			rearrange();
		}
		
		private void  rearrange()
		{
			float tmp;
			
			if (x1 > x2)
			{
				tmp = x1;
				x1 = x2;
				x2 = tmp;
			}
			if (y1 > y2)
			{
				tmp = y1;
				y1 = y2;
				y2 = tmp;
			}
		}
		/// <summary>
		/// 自身を指定したbounding boxから拡張する
		/// </summary>
		/// <param name="mbr">拡張するbounding box</param>
		public virtual void  merge(MBR mbr)
		{
			if (mbr == null)
			{
				return ;
			}
			float sx = mbr.SX;
			float sy = mbr.SY;
			float ex = mbr.EX;
			float ey = mbr.EY;
			merge(sx, sy, ex, ey);
		}
		
		/// <summary>
		/// 自身を指定したbounding boxから拡張する
		/// </summary>
		/// <param name="sx">拡張X始点</param>
		/// <param name="sy">拡張Y始点</param>
		/// <param name="ex">拡張X終点</param>
		/// <param name="ey">拡張Y終点</param>
		public virtual void  merge(float sx, float sy, float ex, float ey)
		{
			if (sx < x1)
				x1 = sx;
			if (sy < y1)
				y1 = sy;
			if (x2 < ex)
				x2 = ex;
			if (y2 < ey)
				y2 = ey;
		}
		/// <summary>
		/// 指定したbounding boxに完全に含かどうか
		/// </summary>
		/// <param name="mbr">比較するbounding box</param>
		/// <returns>含む場合true そうでない場合false</returns>
		public virtual bool isIn(MBR mbr)
		{
			bool bret = false;
			if (mbr == null)
			{
				return bret;
			}
			float msx = mbr.SX;
			float mex = mbr.EX;
			
			float msy = mbr.SY;
			float mey = mbr.EY;
			
			if (msx <= x1 && mex >= x2 && msy <= y1 && mey >= y2)
			{
				bret = true;
			}
			
			return bret;
		}
		
		/// <summary>
		/// 指定したbounding boxと重なるかどうか
		/// </summary>
		/// <remarks>
		///  指定したbounding box と接触して含む場合はtrue
		/// </remarks>
		/// <param name="mbr">比較するbounding box</param>
		/// <returns>重なる場合true そうでない場合false</returns>
		public virtual bool contains(MBR mbr)
		{
			// tret records which arrangement matched first; only whether it is above zero reaches
			// the caller.
			int tret = 0;
			
			// part of overlap
			if (mbr == null)
			{
				return false;
			}
			tret = 0;
			float msx = mbr.SX;
			float mex = mbr.EX;
			
			float msy = mbr.SY;
			float mey = mbr.EY;
			
			// 包含1
			if (msx <= x1 && mex >= x2 && msy <= y1 && mey >= y2)
			{
				tret = 1;
			}
			else
			{
				// 5,6
				// 1-4
				
				//    2
				// 1    6
				// 4    5
				//    3
				
				if (mex >= x1 && msx <= x2 && msy >= y1 && mey <= y2)
				{
					tret = 2;
				}
				else
				{
					// 4-6,1-2
					if (msx <= x2 && mex >= x1 && mey >= y1 && mey <= y2)
					{
						tret = 3;
					}
					else
					{
						// 1-3,4-6
						if (msx <= x2 && mex >= x1 && msy >= y1 && msy <= y2)
						{
							tret = 4;
						}
						else
						{
							// 2-3,5,6
							if (mex >= x1 && mex <= x2 && msy <= y2 && mey >= y1)
							{
								tret = 5;
							}
							else
							{
								// 2-3,1,4
								if (msx >= x1 && msx <= x2 && msy <= y2 && mey >= y1)
								{
									tret = 6;
								}
							}
						}
					}
				}
			}
			return tret > 0 ? true : false;
		}
		
		/// <summary>
		/// 指定したbounding boxと重なるbounding boxを返す
		/// </summary>
		/// <param name="mbr">比較するbounding box</param>
		/// <returns>重なるbounding box 重ならない場合null</returns>
		public virtual MBR getOverlapMBR(MBR mbr)
		{
			float x1T, x2T, y1T, y2T;
			
			// The null check comes before contains, and a box that fails contains yields null
			// rather than an empty box.
			if (mbr == null || !contains(mbr))
			{
				return null;
			}
			x1T = mbr.SX;
			x2T = mbr.EX;
			y1T = mbr.SY;
			y2T = mbr.EY;
			
			float sx = x1T;
			float ex = x2T;
			float sy = y1T;
			float ey = y2T;
			// Each edge of mbr is clamped to this box: this (0,0,10,10) and mbr (5,-5,15,5) give
			// (5,0,10,5).
			if (x1T < x1)
				sx = x1;
			if (x2T > x2)
				ex = x2;
			
			if (y1T < y1)
				sy = y1;
			if (y2T > y2)
				ey = y2;
			
			return new MBR(sx, sy, ex, ey);
		}
		
		public  override bool Equals(System.Object obj)
		{
			bool bret = false;
			
			if (obj != null && obj is MBR)
			{
				MBR mbr = (MBR) obj;
				// The corners are compared with exact float equality, field by field.
				if (x1 == mbr.SX && y1 == mbr.SY && x2 == mbr.EX && y2 == mbr.EY)
					bret = true;
			}
			
			return bret;
		}
		public virtual System.Object Clone()
		{
			// Goes through the four-value constructor, so the copy is also passed through
			// rearrange.
			return new MBR(x1, y1, x2, y2);
		}
		public  override System.String ToString()
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder();
			str.Append("<MBR ");
			str.Append("x1=\"" + x1 + "\" ");
			
			str.Append("y1=\"" + y1 + "\" ");
			str.Append("x2=\"" + x2 + "\" ");
			str.Append("y2=\"" + y2 + "\">");
			
			return str.ToString();
		}
		
		public static void  test()
		{
		}
		[STAThread]
		public static void  Main(System.String[] args)
		{
			test();
		}
		/// <summary>
		/// Hashes the same four fields that Equals compares, combined with multiplier 31 in the
		/// order x1, y1, x2, y2.
		/// </summary>
		public override int GetHashCode()
		{
			return ((x1.GetHashCode() * 31 + y1.GetHashCode()) * 31 + x2.GetHashCode()) * 31 + y2.GetHashCode();
		}
	}
}
