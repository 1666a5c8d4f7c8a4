/*
 * Exposes a public method that quits the running application.
 */
using UnityEngine;

public class QuitScript : MonoBehaviour
{
    public void doExitGame() 
    {
        // Uygulamaset dondürmek
        Application.Quit();
    }
}
