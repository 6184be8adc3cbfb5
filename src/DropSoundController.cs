using UnityEngine;

/// <summary>
/// Holds the seHiyokoDrop clip, assigned in the inspector.
/// </summary>
public class DropSoundController : MonoBehaviour
{

    public AudioClip seHiyokoDrop;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
