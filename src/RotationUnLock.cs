/*
 * When a layer-9 object with a Rigidbody enters this trigger, its rotation is unlocked. If it also
 * has a SphereCollider, its collision shape changes from box to sphere.
 */
using UnityEngine;

public class RotationUnLock : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider collision){
		if( collision != null )
		{
			if( collision.gameObject.layer == 9 )
			{
				if( collision.gameObject.GetComponent<Rigidbody>() != null )
				{
					collision.gameObject.GetComponent<Rigidbody>().freezeRotation = false;
					if( collision.gameObject.GetComponent<SphereCollider>() != null )
					{
						// The box collider is turned off before the sphere is turned on, so only
						// the sphere shape stays active.
						collision.gameObject.GetComponent<BoxCollider>().enabled = false;
						collision.gameObject.GetComponent<SphereCollider>().enabled = true;
					}
				}
			}
		}
	}
}
