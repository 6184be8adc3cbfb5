/*
 * Has an empty Start and a GetiOSVersion that returns -1. ReviewButtonAction loads the
 * DataTransfer scene.
 */
using UnityEngine;

public class MoreGames : MonoBehaviour {
 
	// GameObject初期化時のイベント
	private void Start()
    {

	}

	// iOSのバージョンを返す
	public float GetiOSVersion()
	{
		return -1;
	}

    /// <summary>
	/// データ引き継ぎ画面を開く
	/// </summary>
	public void ReviewButtonAction()
    {
        Application.LoadLevel("DataTransfer");
    }
	

}
