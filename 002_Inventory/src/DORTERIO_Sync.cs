/*
 * Sends an empty ReqSync to the "/sync" path and expects a ResSync. ResSync adds no fields beyond
 * ResBase, so only the common result is read.
 */
using UnityEngine;
public class ReqSync 			: ReqBase		{}
public class ResSync 		: ResBase		{}
public class DORTERIOSync : DORTERIOBase
{
	private const string apiUrl = "/sync";

	public static void Request(HttpCommand<ResSync>.CompleteHandler callback)
	{
		HttpCommand<ResSync>.MakeCommand(new ReqSync(), apiUrl, callback);
	}
}
