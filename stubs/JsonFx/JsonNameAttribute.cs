// Stands in for JsonFx's JsonFx.Json.JsonNameAttribute.
using System;

namespace JsonFx.Json
{
	// The scripts put it only on a class, where the name it gives is written nowhere in the JSON.
	public class JsonNameAttribute : Attribute
	{
		public JsonNameAttribute(string jsonName)
		{
		}
	}
}
