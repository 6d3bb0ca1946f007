/// <summary>
/// Helpers shared by the library's classes.
/// </summary>
internal class SupportClass
{
	/// <summary>
	/// Splits a string into tokens on any of the delimiter characters, white space by default.
	/// Runs of delimiters give no empty tokens.
	/// </summary>
	internal class Tokenizer
	{
		private System.String[] tokens;
		private int position = 0;
		
		internal Tokenizer(System.String source) : this(source, " \t\n\r\f")
		{
		}
		
		internal Tokenizer(System.String source, System.String delimiters)
		{
			tokens = source.Split(delimiters.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
		}
		
		internal bool HasMoreTokens()
		{
			return position < tokens.Length;
		}
		
		/// <summary>
		/// Throws ArgumentOutOfRangeException when no token is left.
		/// </summary>
		internal System.String NextToken()
		{
			if (!HasMoreTokens())
				throw new System.ArgumentOutOfRangeException("position", "No more tokens.");
			return tokens[position++];
		}
	}
}
