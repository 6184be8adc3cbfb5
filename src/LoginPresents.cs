/*
 * Pauses the game while shown. Close adds one roulette point, saves it, restores
 * BaseSetting.gameSpeed as the time scale and destroys the popup.
 */
using UnityEngine;

public class LoginPresents : MonoBehaviour {
    private bool isClose = false;

	// Use this for initialization
	void Start () {
        Time.timeScale = 0f;
	}

    public void Close()
    {
        if (!isClose)
        {
            BaseSetting.RoulettePoint += 1;
            BaseSetting.SaveRoulettePoint();
            Time.timeScale = BaseSetting.gameSpeed;
            Destroy(gameObject);
        }
    }
}
