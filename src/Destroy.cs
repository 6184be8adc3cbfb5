/*
 * Acts as the fall-out zone: any object on layer 9 that touches it is removed with a miss sound
 * and reported to the GameController, and in game mode 1 a splash effect is added.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public AudioClip seMissDrop;
    GameController gameController;

    void Start()
    {
        gameController = GameObject.Find("GameController").GetComponent<GameController>();
    }

    //　ひよこが穴から落ちた時の処理
    void OnCollisionEnter(Collision collision)
    {
        if (collision != null && collision.gameObject.layer == 9)
        {
            this.GetComponent<AudioSource>().PlayOneShot(seMissDrop, 0.1f * BaseSetting.SeVolume);
            // Unity destroys the object at the end of the frame, so its position can still be read
            // for the splash below.
            Destroy(collision.gameObject);
            if (gameController != null)
            {
                gameController.HitMissDropArea();
            }

            //　無料版のみ
            if (BaseSetting.gameMode == 1)
            {
                GameObject dropEffect = Instantiate(Resources.Load("DropSplash")) as GameObject;
                dropEffect.transform.parent = this.gameObject.transform;
                dropEffect.transform.position = collision.gameObject.transform.position;
                dropEffect.transform.localScale = Vector3.one;
            }
        }
    }
}
