/*
 * A single music on/off controller. Its toggle mutes or unmutes the music source, passes the same
 * mute state to the video controller and swaps the button sprite. It also plays one-shot clips
 * through the same source, either a clip given directly or one looked up by name in Sounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeOnOff : MonoBehaviour
{
    // BGME girilen ses ile hep ilgileniyor
    public static VolumeOnOff instance;
    public AudioSource BGMusic;
    public Toggle VolumeToggle;

    // Sounds scriptini sağlıyor
    public Sounds Sound;

    [SerializeField] private Sprite soundOnSprite;
    [SerializeField] private Sprite soundOffSprite;
    [SerializeField] private Image soundButtonImage;
    

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        VolumeToggle.onValueChanged.AddListener((bool value) => { BGMOnOff(value);});
    }

    private void Start()
    {
       
       // Applies the toggle's starting state once, because the listener fires only on later
       // changes.
       BGMOnOff(VolumeToggle.isOn);
    }

    public void PlaySound(string ClipName)
    {
        // Sounds Scriptinden list yolluyoruz
       AudioClip _audioclip = Sound.GetAudioClip(ClipName);
       // An unknown name gives null from the lookup and is ignored.
       if (_audioclip == null)
           return;
        BGMusic.PlayOneShot(_audioclip);
    }

    public void PlaySound(AudioClip audioClip)
    {
        BGMusic.PlayOneShot(audioClip);
    }
    
    public void StopSound()
    {
        BGMusic.Stop();
    }

    public void BGMOnOff(bool shouldplay)
    {
        BGMusic.mute = !shouldplay;
        VideoController.Instance?.SetMusicMuted(!shouldplay);

        if (shouldplay)
        {
           soundButtonImage.sprite = soundOnSprite;
        }   else 
        
        {
            soundButtonImage.sprite = soundOffSprite;
        }
    }
}
