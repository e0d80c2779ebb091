// Stand-in for the standard character motor script: walks its object along inputMoveDirection.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
	public Vector3 inputMoveDirection;
	public float speed = 3;

	void Update() => transform.position += inputMoveDirection * speed * Time.deltaTime;
}
