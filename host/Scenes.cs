// The build list: one setup per scene, creating the objects, components and inspector values its
// scripts look up, as the scene file would. Indexes as globals and the screens fix them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public static List<Action> BuildList()
	{
		return new List<Action>();
	}
}
