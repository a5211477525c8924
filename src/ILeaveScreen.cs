/*
 * Destroys its GameObject two seconds after its world y drops below -10.8.
 */
using UnityEngine;
using System.Collections;

public class ILeaveScreen : MonoBehaviour
{

	// Update is called once per frame
	void Update ()
	{

        
	    if (gameObject.activeSelf)
	    {
	        // Each frame spent below the line starts another coroutine until the first one
	        // destroys the object.
	        if (transform.position.y < -10.8f)
	        {
	            StartCoroutine(Remove());
	        }
        }
	  
	}

    IEnumerator Remove()
    {
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }
}
