/*
 * Resume button handler: asks the shared video controller to resume video and music, and does
 * nothing if none exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoResume : MonoBehaviour
{
    public void OnVideoResumeClick()
    {
        ContinueBackgroundVideo();
    }

    

    void ContinueBackgroundVideo()
    {
        if (VideoController.Instance != null)
        {
            VideoController.Instance.PlayVideo();
        }
    }
}
