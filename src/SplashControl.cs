/*
 * Shows the splash image only on the first scene load after launch. It waits five seconds, then
 * lowers alpha by 0.01 each frame, about 100 frames from opaque, then destroys itself; later loads
 * destroy it at once.
 */
using UnityEngine;
using System.Collections;

public class SplashControl : MonoBehaviour
{
	void Start ()
	{
		if(PersistentData.instance.isGameJustOpened)
		{
			PersistentData.instance.isGameJustOpened = false;
			StartCoroutine(FadeOut());
		}
		else
			Destroy(gameObject);
	}
	IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(5);
		Color color;
		for(color = GetComponent<UnityEngine.UI.Image>().color; color.a > 0;)
		{
			color.a -=0.01f;
			GetComponent<UnityEngine.UI.Image>().color = color;
			yield return null;
		}
    	Destroy(gameObject);
	}
}
