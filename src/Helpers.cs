using UnityEngine;

/// <summary>
/// Small maths helpers shared by the scripts.
/// </summary>
public class Helpers : MonoBehaviour 
{
	public static Helpers instance;						// Static instance reference of the Helpers script.

	public enum GetDirectionReturnTypes{nDirection};	// nDirection: the normalised direction.

	void Awake()
	{
		instance = this;
	}

	public Vector3 GetDirection(Vector3 from, Vector3 to, GetDirectionReturnTypes returnType)
	{
		return (to - from).normalized;
	}
}
