/*
 * Login screen logic. It checks that both fields are filled, disables the button and posts the
 * credentials as a form together with the app version and device id. A transport failure or a 404
 * shows an error. Otherwise the response is handled and the remember-me choice is saved. A
 * response containing "error" is parsed as JSON for its message; any other response is taken as
 * the user id, switches to the welcome panel and starts loading completion info.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Server : MonoBehaviour
{
    public string phpScriptURL = "https://app.example/components/loginscript.php";
    
    [SerializeField] private GameObject welcomePanel;
    [SerializeField] private GameObject loginPanel;
    
    [Space]
    [SerializeField] private TMP_InputField username;
    [SerializeField] private TMP_InputField password;
    
    [SerializeField] private TMP_Text errorMessages;
    
    [SerializeField] private Button loginButton;
    [SerializeField] private Toggle rememberMeToggle;
    
    
    void Start()
    {
        // Prefills the username, and any stored password, and sets the toggle according to whether
        // a saved username exists.
        LoadLoginData();
    }

    void LoadLoginData()
    {
        if (PlayerPrefs.HasKey("savedUsername"))
        {
            username.text = PlayerPrefs.GetString("savedUsername");
            password.text = PlayerPrefs.GetString("savedPassword");
            rememberMeToggle.isOn = true;
        }
        else
        {
            rememberMeToggle.isOn = false;
        }
    }

    
    public void OnLoginButtonClicked()
    {
        if (string.IsNullOrEmpty(username.text) || string.IsNullOrEmpty(password.text))
        {
            DisplayErrorMessage("Kullanıcı adı ve şifre gereklidir!");
            return;
        }
        
        // Stays disabled until the request finishes, which prevents duplicate submissions; it is
        // re-enabled after every outcome.
        loginButton.interactable = false;
        StartCoroutine(Login());
    }

    IEnumerator Login()
    {
        WWWForm form = new WWWForm();
        
        // Formdaki key'ler PHP'deki key'lerle aynı olmalı
        form.AddField("email", username.text);
        form.AddField("password", password.text);

        form.AddField("version", Application.version);
        form.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
        
        using (UnityWebRequest www = UnityWebRequest.Post(phpScriptURL, form))
        {
            yield return www.SendWebRequest();

            // A non-success result shows Unity's error text and skips saving preferences.
            if (www.result != UnityWebRequest.Result.Success)
            {
                DisplayErrorMessage("Network Error: " + www.error);
            }
            else if (www.responseCode == 404)
            {
                DisplayErrorMessage("404 Not Found!");
            }
            else
            {
                Debug.Log("Server Response: " + www.downloadHandler.text);
                    
                // Serverdaki responsu handle ediyor
                HandleLoginResponse(www.downloadHandler.text);

                // Remember-me keeps only the username; the stored password key is removed either
                // way.
                if (rememberMeToggle.isOn)
                {
                    PlayerPrefs.SetString("savedUsername", username.text);
                    PlayerPrefs.DeleteKey("savedPassword");
                }
                else
                {
                    PlayerPrefs.DeleteKey("savedUsername");
                    PlayerPrefs.DeleteKey("savedPassword");
                }
                    
                PlayerPrefs.Save();
            }

            loginButton.interactable = true;
        }
    }

    private async void HandleLoginResponse(string responseText)
    {

        // Eğer server hata dönerse
        if (responseText.Contains("error"))
        {
            var errorResponse = JsonUtility.FromJson<ErrorResponse>(responseText);
            DisplayErrorMessage(errorResponse.error);
            return;
        }

        // Every other response is taken as the bare user id after trimming whitespace.
        string userId = responseText.Trim();
            
        loginPanel.SetActive(false);
        welcomePanel.SetActive(true);
           
        UserDataManager.Instance.SetUserID(userId);

        // This is awaited inside an async void method, so the calling coroutine carries on without
        // waiting for it.
        await UserDataManager.Instance.LoadCompletedInfo();
    }

    void DisplayErrorMessage(string message)
    {
        errorMessages.text = message;
        Debug.LogError(message);
    }

    [System.Serializable]
    public class ErrorResponse
    {
        public string error;
    }
}
