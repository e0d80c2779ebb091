// Stand-in for the touch-control plug-in: the example's move, press and turn commands feed it.
using System.Collections.Generic;
using UnityEngine;

public static class CFInput
{
	public static Dictionary<string, float> axes = new Dictionary<string, float>();
	public static HashSet<string> buttonsDown = new HashSet<string>();

	public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
	public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
}

public enum TouchCoordSys { Momentary }

public class TouchZone
{
	public Vector2 drag;

	// The drag made since the last call.
	public Vector2 GetUniDragDelta(TouchCoordSys coordSys, bool raw)
	{
		Vector2 delta = drag;
		drag = new Vector2();
		return delta;
	}
}

public class TouchController : MonoBehaviour
{
	Dictionary<string, TouchZone> zones = new Dictionary<string, TouchZone>();

	public TouchZone GetZone(string name)
	{
		if (!zones.ContainsKey(name))
			zones[name] = new TouchZone();
		return zones[name];
	}

	public void EnableController() => enabled = true;
	public void DisableController() => enabled = false;
}
