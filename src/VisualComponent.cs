/*
 * Builds hidden, collider-free child spheres that share one material at the object's centre, and
 * spins the object about its local z axis by 18 degrees per fixed step.
 */
using UnityEngine;

public class VisualComponent : MonoBehaviour
{
	public byte speedLevel;
	/// <summary>
	/// Static, so every instance spins at the same rate, and enabling any of them resets it for
	/// all.
	/// </summary>
	static Vector3 speed;
	void OnEnable()
	{
		speedLevel = 0;
		speed = new Vector3 (0, 0, 18f);
	}
    static Vector3 temp;
	public GameObject initialize(byte count,out GameObject[] spheres,Material mat)
	{
        spheres = new GameObject[count];
		for(int i=0;i<count;i++)
		{
			spheres[i] = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			spheres[i].transform.parent = transform;
			spheres[i].transform.localPosition = Vector3.zero;
			spheres[i].transform.localScale = Vector3.one*GameController.SPHERESCALE;
			spheres[i].renderer.sharedMaterial = mat;
			spheres[i].renderer.castShadows = spheres[i].renderer.receiveShadows = false;
		    Destroy(spheres[i].GetComponent<Collider>());
			spheres[i].SetActive(false);
		}
		
		return gameObject;
	}
	/// <summary>
	/// At a 0.02 s fixed step that is 900 degrees per second, independent of frame rate.
	/// </summary>
	void FixedUpdate()
	{
		temp = transform.localRotation.eulerAngles;
		temp += speed;
		transform.localRotation = Quaternion.Euler(temp);
	}
}
