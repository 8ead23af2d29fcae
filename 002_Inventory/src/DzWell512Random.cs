using System;

public static class DzWell512Random
{
	private static uint[] state;
	
	private static uint index;
	
	static DzWell512Random()
	{
	    state = new uint[16];
		
		Random rnd = new Random(unchecked((int)DateTime.Now.Ticks)); // we use a time seed
				    
	    for (int i = 0; i < 16; i++)
	    {
	        state[i] = (uint)rnd.Next(); // randomly initialize the state vector
	    }
	}

	/// <summary>
	/// Returns a value in [minValue, maxValue). An empty or reversed range returns 0, not minValue.
	/// </summary>
	public static uint Next( int minValue, int maxValue )
	{
		if( maxValue <= minValue ) return 0;
		
		int range = maxValue - minValue;
		return Next( (uint)range ) + (uint)minValue;
	}

	public static uint Next(uint maxValue)
	{
		if( maxValue == 0 ) return 0;
		
		return Next() % maxValue; // we replace an infinity loop -when the value is over (uint.MaxValue - uint.MaxValue % maxValue) strike- with the modulo operator
	}
	
	public static uint Next()
	{
		uint a, b, c, d;
	    
		a = state[index];
	    c = state[(index + 13) & 15];
		b = a ^ c ^ (a << 16) ^ (c << 15);
		c = state[(index + 9) & 15];
		c ^= (c >> 11);
		a = state[index] = b ^ c;
		d = a ^ ((a << 5) & 0xda442d24U);
		// Adding 15 and masking with 15 steps index back by one, so 0 wraps to 15.
		index = (index + 15) & 15;
		a = state[index];
		state[index] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);
		return state[index];
	}
}
