using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Named clip lookup; with duplicate names the first match wins.
/// </summary>
public class Sounds : MonoBehaviour
{
    public List<AllSounds> SoundList = new List<AllSounds>();
    /// <summary>
    /// Returns null for an unknown name or an empty list.
    /// </summary>
    public AudioClip GetAudioClip(string ClipName)
    {
        //we use System.Linq , to use Where and FirsOrDefault
        //otherwise we can use Foreach
        return SoundList.Where(x => x.name == ClipName).FirstOrDefault()?.audioclip;
    }
}


[System.Serializable]
public class AllSounds
{
    public string name;
    public AudioClip audioclip;
}
