/*
 * Removes the Intro object once Sure seconds of intro have passed. When VideoController supplies a
 * player, the time is measured on that player's timeline, and otherwise it is a plain scaled-time
 * wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Video;

public class IntroScript : MonoBehaviour
{
    public GameObject Intro;
    public GameObject Ses;
    public float Sure;

    void Start()
    {
        StartCoroutine(Sayac());
    }

    IEnumerator Sayac()
    {
        VideoPlayer timelinePlayer = VideoController.Instance != null ? VideoController.Instance.videoPlayer : null;
        if (timelinePlayer == null)
        {
            yield return new WaitForSeconds(Sure);
            Destroy(Intro);
            yield break;
        }

        // Polls every frame until the player is prepared, and only then starts it.
        while (!timelinePlayer.isPrepared)
        {
            yield return null;
        }

        if (!timelinePlayer.isPlaying)
        {
            timelinePlayer.Play();
        }

        // Counts video playback time rather than wall time, so a paused video also delays the
        // removal.
        while (timelinePlayer.time < Sure)
        {
            yield return null;
        }

        Destroy(Intro);
    }
}
