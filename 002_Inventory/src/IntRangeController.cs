/*
 * Holds an integer that starts at the minimum and moves one step per call, clamped between the
 * minimum and the maximum.
 */
using UnityEngine;

public class IntRangeController
{
	private int minValue;
	private int maxValue;
	
	private int value;
	
	public IntRangeController(int minValue,int maxValue)
	{
		this.minValue = minValue;
		this.maxValue = maxValue;
		this.value = this.minValue;
	}
	
	public int Increase()
	{
		this.value++;
		if(this.value >  this.maxValue)
		{
			this.value = this.maxValue;
		}
		return this.value;
	}
	
	public int Decrease()
	{
		this.value--;
		if(this.value <  this.minValue)
		{
			this.value = this.minValue;
		}
		return this.value;
	}
}
