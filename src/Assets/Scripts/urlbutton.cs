/*
 * Opens the address stored in the public url field whenever OpenURL is called.
 */
using UnityEngine;

public class urlbutton : MonoBehaviour
{
    public string url;

    public void OpenURL()
    {
        Application.OpenURL(url);
    }
}
