/*
 * Gates entry on a code typed into the password field. On click it posts the code, the app version
 * and the device identifier to a PHP endpoint, then either shows the server's error text or swaps
 * the login panel for the welcome panel and hands the returned ID to UserDataManager. Start
 * restores a remembered code from PlayerPrefs, and every non-404 reply rewrites or clears that
 * stored code according to the toggle. The login button stays disabled for the length of one
 * request, so clicks cannot start overlapping coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;
using System;

public class PasswordLogin : MonoBehaviour
{
    [SerializeField]
    private GameObject welcomePanel;
    [SerializeField]
    private GameObject loginPanel;
    [Space]
    [SerializeField]
    private TMP_InputField password;
    [SerializeField]
    private TMP_Text errorMessages;
    [SerializeField]
    private Button loginButton;
    [SerializeField]
    private Toggle rememberMeToggle;

    public string phpScriptURL = "https://zenriren.com/components/loginscript.php";

    void Start()
    {
        // Load saved login data if available
        LoadLoginData();
    }

    void LoadLoginData()
    {
        if (PlayerPrefs.HasKey("savedPassword"))
        {
            // The toggle mirrors whether a code was stored, so leaving it on keeps the code after
            // the next reply.
            password.text = PlayerPrefs.GetString("savedPassword");
           
            // Automatically check the "Remember Me" checkbox
            rememberMeToggle.isOn = true;
        }
        else
        {
            rememberMeToggle.isOn = false;
        }
    }

    public void OnLoginButtonClicked()
    {
        // Empty input is rejected locally, so no request is sent and the button stays enabled.
        if (string.IsNullOrEmpty(password.text)) 
        {
            DisplayErrorMessage("Şifre gereklidir!");
            return;
        }
        loginButton.interactable = false;
        StartCoroutine(Login());
    }

    private IEnumerator Login()
    {
        WWWForm form = new WWWForm();
        // The typed text is sent as "activationcode", alongside Application.version and
        // SystemInfo.deviceUniqueIdentifier.
        form.AddField("activationcode", password.text);
        string appVersion = Application.version;
        form.AddField("version", appVersion);
        string deviceId = SystemInfo.deviceUniqueIdentifier;
        form.AddField("device_id", deviceId);

        using (UnityWebRequest www = UnityWebRequest.Post(phpScriptURL, form))
        {
            yield return www.SendWebRequest();
            // On a transport failure the code shows Unity's error string and skips both response
            // handling and the PlayerPrefs update.
            if (www.result != UnityWebRequest.Result.Success)
            {
                DisplayErrorMessage("Network Error: " + www.error);

            }
            else
            {
                if (www.responseCode == 404)
                {
                    DisplayErrorMessage("404 Not Found!");
                    
                }
                else
                {
                    // Every reply that reaches this point goes to HandleLoginResponse, and the
                    // remember-me step below runs whether or not that reply carried an error.
                    Debug.Log("Server Response: " + www.downloadHandler.text);
                    HandleLoginResponse(www.downloadHandler.text);


                    // If the "Remember Me" checkbox is checked, save the login data
                    if (rememberMeToggle.isOn)
                    {
                        PlayerPrefs.SetString("savedPassword", password.text);
                    }
                    else
                    {
                        PlayerPrefs.DeleteKey("savedPassword");
                    }

                    PlayerPrefs.Save();
                }
            }
            // This runs on every outcome inside the using block, so the button becomes usable
            // again after errors too.
            loginButton.interactable = true;
        }
    }

    /// <summary>
    /// Because this method is async void and the caller does not await it, Login goes on to save
    /// PlayerPrefs and re-enable the button while LoadCompletedInfo may still be running.
    /// </summary>
    private async void HandleLoginResponse(string responseText)
    {
        // Check if the responseText is an error response
        if (responseText.Contains("error"))
        {
            // Any body containing the substring "error" is parsed as JSON with an "error" field;
            // for example, {"error":"expired"} displays "expired".
            ErrorResponse errorResponse = JsonUtility.FromJson<ErrorResponse>(responseText);
            DisplayErrorMessage(errorResponse.error);
        }
        else
        {
            // Login success response is the ID
            string userId = responseText.Trim();
            loginPanel.SetActive(false);
            welcomePanel.SetActive(true);

            // set user id and load completed info
            UserDataManager.Instance.SetUserID(userId);
            await UserDataManager.Instance.LoadCompletedInfo();
        }
    }

    private void DisplayErrorMessage(string message)
    {
        errorMessages.text = message;
        // Each message goes both to the on-screen text and to the Unity console as an error.
        Debug.LogError(message);
    }

    /// <summary>
    /// JsonUtility fills this class from an error reply, matching the field name to the JSON key
    /// "error".
    /// </summary>
    [System.Serializable]
    public class ErrorResponse
    {
        public string error;
    }
}
