// The special stage scenes and their prefabs: what they hold where the scripts look (see Layout.cs).
using System;
using UnityEngine;

public static partial class Layout
{
	static void RegisterSpecialStagePrefabs()
	{
	}

	public static void BrownSpecialStage()
	{
	}

	public static void SallySpecialStage()
	{
	}
}
