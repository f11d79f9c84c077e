/*
 * Recycles sphere objects: ten inactive spheres are made up front, and getNext hands out the first
 * inactive one or adds a new one. The count field tracks spheres handed out, and Sphere decrements
 * it when it finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool
{
    List<GameObject> pool;
	GameObject gp;
	public short count;
    public ObjectPool()
    {
        pool = new List<GameObject>();
		for(int i=0;i < 10; i++)
		{
            pool.Add(GameObject.CreatePrimitive(PrimitiveType.Sphere).AddComponent<Sphere>().initialize());
		}
		count=0;
    }
	public GameObject getNext
	{
		get
		{
			count++;
			foreach(GameObject go in pool)
			{
				// The returned sphere is still inactive; the caller must activate it before the
				// next call, or the same one is returned again.
				if(!go.activeInHierarchy)
					return go;
			}
            pool.Add(GameObject.CreatePrimitive(PrimitiveType.Sphere).AddComponent<Sphere>().initialize());
			return pool[pool.Count-1];
		}
	}
}
