/*
 * Splits a decimal degree value into whole degrees, whole minutes and fractional seconds. It
 * renders them back either as a double or as a degrees-minutes-seconds string.
 */
using System;
using System.Text;
namespace jp.telrorel.gcat.scalc
{
	internal class Dms
	{
		protected internal virtual int Deg
		{
			get
			{
				return deg;
			}
			
		}
		protected internal virtual int Min
		{
			get
			{
				return min;
			}
			
		}
		protected internal virtual double Sec
		{
			get
			{
				return sec;
			}
			
		}
		protected internal virtual double Value
		{
			get
			{
				return deg + min / 60.0 + sec / 3600;	
			}
			
		}
		protected internal virtual System.String DMSValue
		{
			get
			{
				System.Text.StringBuilder buf = new System.Text.StringBuilder();
				buf.Append(deg);
				buf.Append("°");
				// '0' + min prefixes a zero and the last two characters are kept, so 5 gives "05"
				// and 30 gives "30".
				System.String mins = '0' + System.Convert.ToString(min);
				buf.Append(mins.Substring(mins.Length - 2));
				buf.Append("'");
				
				System.String str = this.sec.ToString();
				int idx = str.IndexOf("E");
				// For exponent form such as "1.5E-05", the sign after E is skipped and the
				// exponent 5 becomes five leading zeros. The mantissa digits follow, giving
				// "0000015".
				if (idx > 0) {
					System.String e = str.Substring(idx+1+1);
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					try {
						int ee = int.Parse(e);
						while(ee > 0) {
							sb.Append('0');
							ee -= 1;
						}
						for (int i = 0; i< str.Length; i++) {
							char c = str[i];
							if (c == 'E') {
								break;
							}
							else {
								if (c != '.') sb.Append(c);
							}
						}
						str = sb.ToString();
					}
					catch (FormatException){
					}
				}
				// At most six characters are copied, with original dots dropped and a dot placed
				// before the third. "12.345" stays "12.345" and "0000015" becomes "00.0001".
				for (int i = 0; i < System.Math.Min(6, str.Length); i++) {
					char c = str[i];
					if (i == 2) buf.Append('.');
					if (c != '.') buf.Append(c);
				}
				return buf.ToString();
			}
			
		}
		private double degree;
		private int deg;
		private int min;
		private double sec;

		internal Dms(double degree)
		{
			this.degree = degree;
			deg = (int) degree;
			min = (int) ((degree - deg) * 60);
			// For negative input, -1.5 gives deg -1 and min -30, which is clamped to 0; sec
			// becomes -1800 and is clamped to 0 too.
			if (min < 0) 
				min = 0;
			sec = (degree - deg - min / 60.0) * 3600.0;
			if (sec < 0.0)
				sec = 0.0;
		}
	}
}
