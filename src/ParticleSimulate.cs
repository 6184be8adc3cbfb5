/*
 * Keeps the attached ParticleSystem playing while the game is paused by stepping it manually every
 * frame, then destroys its own object once the system's start delay plus start lifetime have
 * passed in real time. Start fetches the system and launches the timer, and the wait counts
 * unscaled frame time so a zero time scale cannot stall it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ポーズ中でもParicleを再生し続ける
/// </summary>
public class ParticleSimulate : MonoBehaviour
{
    /// <summary>
    /// ParicleSystem
    /// </summary>
    private ParticleSystem ps;

    void Start()
    {
        this.ps = this.gameObject.GetComponent<ParticleSystem>();
        // 指定時間経過したら破棄
        StartCoroutine(StartDestoryTimer());
    }

    IEnumerator StartDestoryTimer() {
        // For example, a start delay of 0.5 and a start lifetime of 2 give a 2.5 second wait.
        float t = this.ps.startDelay + this.ps.startLifetime;
        yield return StartCoroutine (this.WaitForUnscaledSeconds (t));

        GameObject.Destroy (this.gameObject);
    }

    // ポーズ中でもParticleを再生
    void Update()
    {
        // Below 0.01 counts as paused, so unscaled time is used to keep the particles moving.
        if (Time.timeScale < 0.01f) {
            this.ps.Simulate (Time.unscaledDeltaTime, true, false);
        } else {
            this.ps.Simulate (Time.deltaTime, true, false);
        }
    }

    IEnumerator WaitForUnscaledSeconds(float time) {
        // 指定時間経過待ち
        float ttl = 0f;
        while(time > ttl) {
            ttl += Time.unscaledDeltaTime;
            yield return null;
        }
    } 
}
