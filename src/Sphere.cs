/*
 * Moves a pooled sphere one block width along Direction at two units per second. It then calls
 * play(true) on the block at coordinates in GameController, releases its pool slot and deactivates
 * itself. OnEnable restarts the distance, so a reused sphere travels the full width again.
 */
using UnityEngine;

public class Sphere : MonoBehaviour
{
    public Vector3 Direction { private get; set; }
    public Position coordinates { private get; set; }
    float distanceTravelled;
	static float temp;
	
	void OnEnable()
	{
		distanceTravelled = 0;
	}
    void Update()
    {
        if (distanceTravelled < GameController.instance.blockWidthWorldSpace)
        {
			temp = 2*Time.deltaTime;
            transform.Translate(Direction * temp);
            distanceTravelled += temp;
        }
        else
        {
			GameController.instance.blocks[coordinates.r,coordinates.c].play(true);
			GameController.instance.pool.count--;
            gameObject.SetActive(false);
        }
    }
    public GameObject initialize()
    {
        Destroy(GetComponent<Collider>());
		// Starting inactive marks it as free for the pool.
		gameObject.SetActive (false);
		transform.localScale = Vector3.one*GameController.SPHERESCALE;

		renderer.castShadows = renderer.receiveShadows = false;
        return gameObject;
    }
}
