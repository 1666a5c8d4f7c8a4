/*
 * Keeps the user's id and the list of completed games, loaded as JSON from a script queried with
 * that id; the first instance to wake becomes Instance and later ones destroy their object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

public class UserDataManager : MonoBehaviour
{
    public static UserDataManager Instance;

    public string completedScriptURL = "https://app.example/components/completedgames.php";
    public List<string> completedGames = new List<string>();

    private string userId;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetUserID(string id)
    {
        userId = id;
    }

    public async Task LoadCompletedInfo()
    {
        // Without SetUserID first, the id is null and the query ends in '?user_id=' with nothing
        // after it.
        using (UnityWebRequest www = UnityWebRequest.Get(completedScriptURL + "?user_id=" + userId))
        {
            try
            {
                await www.SendWebRequestAsync();
                // The body must be an object such as {"completed":["a"]}; on a caught
                // UnityWebRequestException the previous list stays.
                completedGames = JsonUtility.FromJson<CompletedResponse>(www.downloadHandler.text).completed;
                Debug.Log("Completed games loaded: " + completedGames.Count);
            }
            catch (UnityWebRequestException e)
            {
                Debug.LogError("Completed games could not be loaded: " + e.Message);
            }
        }
    }

    [System.Serializable]
    public class CompletedResponse
    {
        public List<string> completed;
    }
}
