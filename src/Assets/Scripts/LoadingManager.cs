/*
 * Drives the loading overlay: a fill bar tweened toward a progress ratio and, when a clip is found
 * in Resources, a looping video drawn into a render texture on a full-size child of the overlay.
 * OpenLoadingPage shows the overlay and starts the loop. FillImage updates progress and, once
 * current reaches max, CompleteLoading plays the clip once from a fixed offset and closes the
 * overlay after a fixed real-time delay. Without a prepared video the overlay closes at once.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
    private const string LoadingVideoResourcePath = "Videos/iben_loading_vid";
    private const double CompletionVideoStartTime = 8.45;
    private const float CompletionDisplayDuration = 1.5f;

    public static LoadingManager Instance;

    public GameObject loadingBar;
    public Image loadingImage;

    private VideoPlayer loadingVideoPlayer;
    private RawImage loadingVideoImage;
    private RenderTexture loadingVideoTexture;
    private Coroutine prepareCoroutine;
    private Coroutine finishCoroutine;
    /// <summary>
    /// Guards against completing twice, since several fill calls can end with current at or above
    /// max.
    /// </summary>
    private bool loadingComplete;
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Only the kept instance builds the video layer, so a duplicate allocates no texture
            // or player.
            CreateVideoLayer();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void CreateVideoLayer()
    {
        if (loadingBar == null)
            return;

        VideoClip loadingVideo = Resources.Load<VideoClip>(LoadingVideoResourcePath);
        if (loadingVideo == null)
        {
            Debug.LogWarning("LoadingManager: Loading video could not be found. Using the existing loading screen.");
            return;
        }

        GameObject videoObject = new GameObject(
            "LoadingVideo",
            typeof(RectTransform),
            typeof(CanvasRenderer),
            typeof(RawImage));
        videoObject.layer = loadingBar.layer;
        videoObject.transform.SetParent(loadingBar.transform, false);

        RectTransform videoRect = videoObject.GetComponent<RectTransform>();
        videoRect.anchorMin = Vector2.zero;
        videoRect.anchorMax = Vector2.one;
        videoRect.offsetMin = Vector2.zero;
        videoRect.offsetMax = Vector2.zero;
        videoRect.localScale = Vector3.one;

        loadingVideoImage = videoObject.GetComponent<RawImage>();
        loadingVideoImage.raycastTarget = false;

        loadingVideoTexture = new RenderTexture(1280, 720, 0, RenderTextureFormat.ARGB32)
        {
            name = "LoadingVideoTexture"
        };
        loadingVideoTexture.filterMode = FilterMode.Bilinear;
        loadingVideoTexture.wrapMode = TextureWrapMode.Clamp;
        loadingVideoTexture.Create();
        loadingVideoImage.texture = loadingVideoTexture;

        // The player sits on this object, not on the video child. It loops silently into the
        // render texture and is prepared ahead of time, so the first open can start at once.
        loadingVideoPlayer = gameObject.AddComponent<VideoPlayer>();
        loadingVideoPlayer.playOnAwake = false;
        loadingVideoPlayer.waitForFirstFrame = true;
        loadingVideoPlayer.skipOnDrop = true;
        loadingVideoPlayer.isLooping = true;
        loadingVideoPlayer.audioOutputMode = VideoAudioOutputMode.None;
        loadingVideoPlayer.renderMode = VideoRenderMode.RenderTexture;
        loadingVideoPlayer.targetTexture = loadingVideoTexture;
        loadingVideoPlayer.clip = loadingVideo;
        loadingVideoPlayer.errorReceived += HandleVideoError;
        loadingVideoPlayer.Prepare();
    }

    private void HandleVideoError(VideoPlayer player, string message)
    {
        Debug.LogWarning("LoadingManager: Loading video playback failed. " + message);

        // On a playback error the video image is hidden, leaving the plain loading screen visible.
        if (loadingVideoImage != null)
            loadingVideoImage.enabled = false;
    }
    
    public void FillImage(float current, float max)
    {
        // A max of zero or less is ignored, which avoids a division by zero.
        if (loadingImage == null || max <= 0)
            return;

        // Example: current 30 and max 120 give 0.25; values above max clamp to 1.
        float targetFill = Mathf.Clamp01(current / max);
        loadingImage.DOFillAmount(targetFill, 0.1f).OnComplete(
            () =>
            {
                // Completion is checked after the 0.1 s tween ends, so the bar visibly reaches
                // full first.
                if (current >= max && !loadingComplete)
                    CompleteLoading();
            }
            );
    }
    
    public void OpenLoadingPage()
    {
        // Opening while already visible is ignored, so progress and video are not reset in the
        // middle of a load.
        if (loadingBar == null || loadingBar.activeInHierarchy)
            return;

        loadingComplete = false;
        // A pending close from an earlier load is cancelled; otherwise it would hide this new
        // overlay.
        if (finishCoroutine != null)
        {
            StopCoroutine(finishCoroutine);
            finishCoroutine = null;
        }

        loadingBar.SetActive(true);

        if (loadingImage != null)
            loadingImage.fillAmount = 0f;

        // Moved to the last sibling of the canvas so it draws above every other page.
        loadingBar.transform.SetSiblingIndex(Prefabs.Instance.canvas.childCount - 1);

        PlayLoadingVideo();
    }

    private void PlayLoadingVideo()
    {
        if (loadingVideoPlayer == null)
            return;

        loadingVideoPlayer.isLooping = true;

        if (loadingVideoPlayer.isPrepared)
        {
            loadingVideoPlayer.time = 0;
            loadingVideoPlayer.Play();
        }
        else
        {
            // If the video is not yet prepared, it is prepared again and a coroutine waits for it.
            // Any earlier waiter is replaced, so only one starts playback.
            loadingVideoPlayer.Prepare();

            if (prepareCoroutine != null)
                StopCoroutine(prepareCoroutine);

            prepareCoroutine = StartCoroutine(PlayWhenPrepared());
        }
    }

    private IEnumerator PlayWhenPrepared()
    {
        while (loadingVideoPlayer != null && !loadingVideoPlayer.isPrepared)
            yield return null;

        prepareCoroutine = null;

        // The overlay may have closed while the video was preparing, so playback starts only if
        // the overlay is still shown.
        if (loadingVideoPlayer != null && loadingBar != null && loadingBar.activeInHierarchy)
        {
            loadingVideoPlayer.time = 0;
            loadingVideoPlayer.Play();
        }
    }

    private void CompleteLoading()
    {
        loadingComplete = true;

        // Without a prepared video there is nothing to show, so the overlay closes immediately.
        if (loadingVideoPlayer == null || !loadingVideoPlayer.isPrepared)
        {
            CloseLoadingPage();
            return;
        }

        loadingVideoPlayer.isLooping = false;
        // Jumps to the completion offset, clamped to the clip length for shorter clips, and plays
        // once without looping.
        loadingVideoPlayer.time = Mathf.Min(
            (float)CompletionVideoStartTime,
            (float)loadingVideoPlayer.length);
        loadingVideoPlayer.Play();
        finishCoroutine = StartCoroutine(CloseAfterCompletion());
    }

    private IEnumerator CloseAfterCompletion()
    {
        yield return new WaitForSecondsRealtime(CompletionDisplayDuration);
        finishCoroutine = null;
        CloseLoadingPage();
    }

    private void CloseLoadingPage()
    {
        if (loadingVideoPlayer != null)
            loadingVideoPlayer.Stop();

        if (loadingBar != null)
            loadingBar.SetActive(false);
    }

    private void OnDestroy()
    {
        if (loadingVideoPlayer != null)
        {
            loadingVideoPlayer.errorReceived -= HandleVideoError;
            loadingVideoPlayer.Stop();
        }

        if (loadingVideoTexture != null)
        {
            loadingVideoTexture.Release();
            Destroy(loadingVideoTexture);
        }

        // Clears the static reference only if it points to this instance, so a destroyed duplicate
        // leaves it intact.
        if (Instance == this)
            Instance = null;
    }
}
