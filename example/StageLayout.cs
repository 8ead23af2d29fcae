// The stage scenes and their prefabs: what they hold where the scripts look (see Layout.cs).
using System;
using UnityEngine;

public static partial class Layout
{
	static void RegisterStagePrefabs()
	{
		RegisterSpecialStagePrefabs();
	}

	public static void NormalStage()
	{
	}
}
