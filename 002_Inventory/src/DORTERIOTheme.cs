/*
 * Plain data holder for one theme: its id, name, description and start and end dates.
 */
using UnityEngine;
using System;

public class DORTERIOTheme
{
	public int themeId;		
	public string name;			
	public string description;	
	public System.DateTime startDate;		
	public System.DateTime endDate;		
}
