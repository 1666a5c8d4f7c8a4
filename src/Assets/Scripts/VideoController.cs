/*
 * A persistent, single controller for the background video and music. On Awake it loads the intro
 * and loop clips from Resources when they exist. It also builds a second audio source for the
 * intro, copying the music source's mixer group, volume, pitch and mute. Start prepares the video
 * and starts it from zero with the music: the intro plays once, and the loop is scheduled on the
 * DSP clock for when the intro ends. Pause and resume track which of the two was playing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Video;

public class VideoController : MonoBehaviour
{
    private const string OpeningMusicResourcePath = "Sounds/iben_eng_intro_music";
    private const string BackgroundLoopResourcePath = "Sounds/iben_eng_background_loop";

    public static VideoController Instance;
    public VideoPlayer videoPlayer;
    public AudioSource backgroundMusic;
    public AudioClip openingMusicClip;

    private bool introWasPaused;
    private AudioSource openingMusic;
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Survives scene loads, so music continues across scenes; duplicates are destroyed.
            DontDestroyOnLoad(gameObject);

            if (videoPlayer != null)
                videoPlayer.isLooping = true;

            ConfigureOpeningMusic();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void ConfigureOpeningMusic()
    {
        AudioClip resourceOpeningMusic = Resources.Load<AudioClip>(OpeningMusicResourcePath);
        AudioClip resourceBackgroundMusic = Resources.Load<AudioClip>(BackgroundLoopResourcePath);

        // Resource clips override the inspector clips only when they are found.
        if (resourceOpeningMusic != null)
            openingMusicClip = resourceOpeningMusic;

        if (backgroundMusic != null && resourceBackgroundMusic != null)
            backgroundMusic.clip = resourceBackgroundMusic;

        // Without any intro clip no intro source is created, and the loop plays directly.
        if (openingMusicClip == null)
            return;

        openingMusic = gameObject.AddComponent<AudioSource>();
        openingMusic.clip = openingMusicClip;
        openingMusic.playOnAwake = false;
        openingMusic.loop = false;
        openingMusic.spatialBlend = 0f;

        if (backgroundMusic != null)
        {
            openingMusic.outputAudioMixerGroup = backgroundMusic.outputAudioMixerGroup;
            openingMusic.volume = backgroundMusic.volume;
            openingMusic.pitch = backgroundMusic.pitch;
            openingMusic.mute = backgroundMusic.mute;
        }
    }

    private IEnumerator Start()
    {
        // Only the kept instance that has a video player drives playback.
        if (Instance != this || videoPlayer == null)
            yield break;

        videoPlayer.playOnAwake = false;

        if (!videoPlayer.isPrepared)
        {
            videoPlayer.Prepare();

            while (!videoPlayer.isPrepared)
                yield return null;
        }

        StartPlaybackAt(0);
    }

    private void StartPlaybackAt(double time)
    {
        videoPlayer.time = time;
        StartMusicSequence();
        videoPlayer.Play();
    }

    private void StartMusicSequence()
    {
        if (backgroundMusic == null || backgroundMusic.clip == null)
            return;

        introWasPaused = false;
        // The loop is stopped and rewound first, so a restart never overlaps a loop that is
        // already running.
        backgroundMusic.Stop();
        backgroundMusic.loop = true;
        backgroundMusic.time = 0f;

        if (openingMusic == null || openingMusic.clip == null)
        {
            backgroundMusic.Play();
            return;
        }

        openingMusic.Stop();
        openingMusic.time = 0f;
        openingMusic.Play();
        ScheduleBackgroundAfterOpening();
    }
    
    private void ScheduleBackgroundAfterOpening()
    {
        if (openingMusic == null || openingMusic.clip == null || backgroundMusic == null)
            return;

        // Example: a 30 s intro played to 12 s leaves 18 s, so the loop is scheduled 18 s from now
        // on the DSP clock for a gapless handover.
        float remainingOpeningTime = Mathf.Max(0f, openingMusic.clip.length - openingMusic.time);
        // Stopping clears any earlier schedule before the new one is set.
        backgroundMusic.Stop();
        backgroundMusic.PlayScheduled(AudioSettings.dspTime + remainingOpeningTime);
    }

    public void SetMusicMuted(bool muted)
    {
        if (backgroundMusic != null)
            backgroundMusic.mute = muted;

        if (openingMusic != null)
            openingMusic.mute = muted;
    }

    public void PauseVideo()
    {
        if (videoPlayer != null && videoPlayer.isPlaying)
        {
            videoPlayer.Pause();
        }

        // While the intro plays, the scheduled loop is stopped too; otherwise it would start
        // during the pause. The flag records that the intro must be resumed.
        if (openingMusic != null && openingMusic.isPlaying)
        {
            openingMusic.Pause();
            backgroundMusic?.Stop();
            introWasPaused = true;
        }
        else if (backgroundMusic != null && backgroundMusic.isPlaying)
        {
            backgroundMusic.Pause();
            introWasPaused = false;
        }
    }
    
    public void PlayVideo()
    {
        if (videoPlayer == null)
            return;

        if (!videoPlayer.isPlaying)
            videoPlayer.Play();

        // Resuming the intro reschedules the loop from the remaining intro time, because the
        // earlier schedule was cancelled on pause.
        if (introWasPaused && openingMusic != null)
        {
            openingMusic.UnPause();
            ScheduleBackgroundAfterOpening();
            introWasPaused = false;
            return;
        }
        
        if (backgroundMusic != null && !backgroundMusic.isPlaying)
        {
            // UnPause resumes a paused loop; if the loop still isn't playing because it had been
            // stopped, Play starts it again.
            backgroundMusic.UnPause();

            if (!backgroundMusic.isPlaying)
                backgroundMusic.Play();
        }
    }
}
