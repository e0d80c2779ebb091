/*
 * Returns a fixed product name from a static, instance-free method.
 */
using UnityEngine;

public class MenuPolicySetup : MonoBehaviour {

	public static string GetProductName() {
		return "FPS Man";
	}

}
