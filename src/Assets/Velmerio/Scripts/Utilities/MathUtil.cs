namespace Velmerio.Unite.Utilities
{
	public class MathUtil 
	{
		/// <summary>
		/// 20 gives 16; an exact power gives its half, so 16 gives 8; 1 or less gives 0.
		/// </summary>
		public static int PrevPowerOf2( int value )
		{
			int num = 1;
			
			// shift to next number's power and continue looking until the power value exceeds the incoming value
			for(; num < value; num <<= 1)
			{}
			
			// shift right back to the 'previous' power of 2 (ie, the power of 2 that is less than the original incoming value)
			num >>= 1;
			
			return num;
		}
		
		/// <summary>
		/// 20 gives 32, 16 gives 16, and 1 or less gives 1.
		/// </summary>
		public static int NextPowerOf2( int value )
		{
			int num = 1;

			// shift to next number's power and continue looking until the power value exceeds the incoming value
			for(; num < value; num <<= 1)
			{}

			return num;
		}
    }
}
