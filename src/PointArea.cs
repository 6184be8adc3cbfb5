/*
 * Scores a layer-9 object that hits this area. It adds the object's point value to the game score,
 * plays the drop sound and counts the object under its id, then shrinks and destroys it over half
 * a second.
 */
using UnityEngine;

public class PointArea : MonoBehaviour {
	public GameObject gameController;
	public AudioClip seTrueDrop;
	
	void OnCollisionEnter(Collision collision)
	{
		if( collision == null ){ return; }
		if( collision.gameObject.layer == 9 )
		{
			int score = collision.gameObject.GetComponent<HiyokoController>().point;
			int id = collision.gameObject.GetComponent<HiyokoController>().id;
			if( gameController != null )
			{
				gameController.GetComponent<GameController>().ScoreChange(score);
				gameController.GetComponent<AudioSource>().PlayOneShot(seTrueDrop, 0.4f * BaseSetting.SeVolume);
			}
			
			BaseSetting.AddGetHiyokoCount(  id , 1);
			
			// Moving the object to layer 0 keeps later collisions from failing the layer check, so
			// it cannot be scored again while it shrinks.
			collision.gameObject.layer = 0;
			TweenScale.Begin(collision.gameObject, 0.5f, Vector3.one * 0.01f );
			Destroy(collision.gameObject, 0.5f);
		}
	}
}
