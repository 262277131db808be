/*
 * Destroys its GameObject destroyTime seconds, 2 by default, after Start.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour 
{
    public float destroyTime = 2f;

	void Start () 
    {
	    Invoke("SelfDestroy",destroyTime);
	}

    void SelfDestroy()
    {
        Destroy(gameObject);
    }
}
