/*
 * Shows in its label the save ID kept by the last successful cloud save.
 */
using UnityEngine;

public class DataTransferID : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        UILabel idLabel = this.gameObject.GetComponent<UILabel>();
        idLabel.text = PlayerPrefs.GetString("UID");
    }
}
