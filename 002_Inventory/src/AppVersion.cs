/*
 * Static version parts that GetVersion joins with the asset patch number.
 */
using UnityEngine;


public class AppVersion
{
	public static string ExternalVersion = "1.7.1";
	public static string InnerVersion = "3";
} 
