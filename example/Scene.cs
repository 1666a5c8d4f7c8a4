// Builds the scene that Unity would load: the app's objects, their scripts with their fields set and
// the buttons' events wired, and the server URLs pointed at the LoginServer stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scene
{
    /// <summary>
    /// One shared server whose Url is the base that Local puts every rewritten script URL on.
    /// </summary>
    public static readonly LoginServer LoginServer = new LoginServer();
    /// <summary>
    /// Parentless objects in creation order; Program's show prints the tree below each one.
    /// </summary>
    public static readonly List<GameObject> Roots = new List<GameObject>();

    public static void Build()
    {
        Engine.Reset();
        // Cleared so that a second Build lists only the objects it makes.
        Roots.Clear();
        // The canvas's CanvasGroup is what Button.IsInteractable checks, so its interactable flag
        // gates the buttons below it.
        GameObject canvas = Add(null, "Canvas", typeof(CanvasGroup));
        GameObject emailLogin = Add(canvas, "EmailLogin", typeof(Server));
        GameObject codeLogin = Add(canvas, "CodeLogin", typeof(PasswordLogin));
        GameObject welcome = Add(canvas, "Welcome");
        // Starts inactive, so lookups by name and show miss it until something activates it.
        welcome.SetActive(false);

        Server server = emailLogin.GetComponent<Server>();
        // Set takes name and value pairs; the script URL keeps its path but points at the login
        // server.
        Set(server, "phpScriptURL", Local(server.phpScriptURL), "welcomePanel", welcome, "loginPanel", emailLogin,
            "username", Add<TMP_InputField>(emailLogin, "Email"), "password", Add<TMP_InputField>(emailLogin, "Password"),
            "rememberMeToggle", Add<Toggle>(emailLogin, "RememberEmail"),
            "loginButton", Click(Add(emailLogin, "EmailLoginButton"), server.OnLoginButtonClicked),
            "errorMessages", Add<TextMeshProUGUI>(emailLogin, "EmailError"));

        PasswordLogin passwordLogin = codeLogin.GetComponent<PasswordLogin>();
        // This login has a code field only, with no username.
        Set(passwordLogin, "phpScriptURL", Local(passwordLogin.phpScriptURL), "welcomePanel", welcome, "loginPanel", codeLogin,
            "password", Add<TMP_InputField>(codeLogin, "Code"), "rememberMeToggle", Add<Toggle>(codeLogin, "RememberCode"),
            "loginButton", Click(Add(codeLogin, "CodeLoginButton"), passwordLogin.OnLoginButtonClicked),
            "errorMessages", Add<TextMeshProUGUI>(codeLogin, "CodeError"));

        GameObject gamePage = Add(canvas, "GamePage", typeof(GamePage));
        string[] answers = { "I&#39;m late", "It&amp;#39;s me", "We#39;re here" };
        for (int i = 0; i < answers.Length; i++)
        {
            // Each answer carries its own button, script and text; only Answer2 is marked correct.
            GameObject answer = Add(gamePage, "Answer" + (i + 1), typeof(Button), typeof(MultipleChoiceAnswer), typeof(TextMeshProUGUI));
            Set(answer.GetComponent<MultipleChoiceAnswer>(), "answerString", answers[i], "isCorrect", i == 1,
                "answerTextArea", answer.GetComponent<TextMeshProUGUI>());
        }
        HorizontalLayoutGroup row = Add<HorizontalLayoutGroup>(gamePage, "DragRow");
        // The row's position and spacing decide the children's places once the row is enabled.
        row.transform.position = new Vector3(0, -300, 0);
        row.spacing = 300;
        for (int i = 1; i <= 2; i++)
            Set(Add(row.gameObject, "Drag" + i, typeof(DragAnswer), typeof(TextMeshProUGUI)).GetComponent<DragAnswer>(), "isCorrect", i == 1);
        // Setting enabled after both children exist is what places them: Drag1 at (0, -300), Drag2
        // at (300, -300).
        row.enabled = true;

        GameObject loadingBar = Add(canvas, "LoadingBar");
        Image loadingImage = Add<Image>(loadingBar, "LoadingImage");
        // The bar starts inactive; LoadingManager gets both the bar and its image.
        loadingBar.SetActive(false);

        Toggle soundButton = Add<Toggle>(canvas, "SoundButton");
        // The toggle also carries the Image that is passed to VolumeOnOff as soundButtonImage.
        Image soundImage = soundButton.gameObject.AddComponent<Image>();
        VideoResume resume = Add<VideoResume>(canvas, "ResumeButton");
        // Click adds the Button, so these objects can be clicked by name from the command line.
        Click(resume.gameObject, resume.OnVideoResumeClick);
        QuitScript quit = Add<QuitScript>(canvas, "QuitButton");
        Click(quit.gameObject, quit.doExitGame);
        urlbutton link = Add<urlbutton>(canvas, "LinkButton");
        link.url = "https://app.example/";
        Click(link.gameObject, link.OpenURL);
        ButtonDestroy hide = Add<ButtonDestroy>(canvas, "HideButton");
        hide.Button = hide.gameObject;
        Click(hide.gameObject, hide.DestroyButton);

        IntroScript intro = Add<IntroScript>(canvas, "Intro");
        intro.Intro = intro.gameObject;
        intro.Sure = 3;
        Transform[] points = { Add(canvas, "EntryPoint").transform, Add(canvas, "MidPoint").transform, Add(canvas, "ExitPoint").transform };
        points[0].position.x = -1000;
        // EntryPoint sits at x -1000, MidPoint at 0 and ExitPoint at 1000.
        points[2].position.x = 1000;
        GameObject degrees = Add(canvas, "Degrees", typeof(DegreePage));

        GameObject congrats = Add(null, "Congrats", typeof(CongratsScript));
        // The inactive Congrats root is the prefab that OnCorrectAnswer copies under the canvas
        // and then activates.
        congrats.SetActive(false);

        Set(Add<Prefabs>(null, "Prefabs"), "canvas", canvas.transform, "congratsPrefab", congrats);
        Set(Add<MovementManager>(null, "MovementManager"), "entryPoint", points[0], "midPoint", points[1], "exitPoint", points[2],
            "degreeParentTransform", degrees.transform);
        Set(Add<LoadingManager>(null, "LoadingManager"), "loadingBar", loadingBar, "loadingImage", loadingImage);
        GameObject video = Add(null, "VideoController", typeof(VideoPlayer), typeof(AudioSource), typeof(VideoController));
        Set(video.GetComponent<VideoController>(), "videoPlayer", video.GetComponent<VideoPlayer>(), "backgroundMusic", video.GetComponent<AudioSource>());
        GameObject volume = Add(null, "VolumeOnOff", typeof(AudioSource), typeof(Sounds), typeof(VolumeOnOff));
        foreach (string name in new[] { "correct", "wrong" })
            volume.GetComponent<Sounds>().SoundList.Add(new AllSounds { name = name, audioclip = AudioClip.Create(name, 8000, 1, 8000, false) });
        Set(volume.GetComponent<VolumeOnOff>(), "BGMusic", volume.GetComponent<AudioSource>(), "VolumeToggle", soundButton,
            "Sound", volume.GetComponent<Sounds>(), "soundOnSprite", new Sprite { name = "SoundOn" },
            "soundOffSprite", new Sprite { name = "SoundOff" }, "soundButtonImage", soundImage);
        UserDataManager userData = Add<UserDataManager>(null, "UserDataManager");
        // Rewritten like the login URLs, so completed games are fetched from the login server.
        userData.completedScriptURL = Local(userData.completedScriptURL);
        Texture2D image = new Texture2D();
        image.LoadRawTextureData(new byte[] { 255, 128, 0, 255 });
        Set(Add<TextureFiller>(null, "TextureFiller"), "sourceImage", image, "targetTexture", new RenderTexture(1, 1, 0, RenderTextureFormat.ARGB32));

        // One frame runs before Build returns, so the first command meets a scene already stepped
        // once.
        Engine.Step(Program.Frame);
    }

    static GameObject Add(GameObject parent, string name, params Type[] components)
    {
        GameObject gameObject = new GameObject(name, components);
        // Only parentless objects become roots; children are attached with worldPositionStays
        // false.
        if (parent == null)
            Roots.Add(gameObject);
        else
            gameObject.transform.SetParent(parent.transform, false);
        return gameObject;
    }

    /// <summary>
    /// Shortcut for an object with one component, returning that component.
    /// </summary>
    static T Add<T>(GameObject parent, string name) where T : Component => Add(parent, name, typeof(T)).GetComponent<T>();

    /// <summary>
    /// Returns the button so Set can store it in a script's field, as with loginButton.
    /// </summary>
    static Button Click(GameObject target, Action call)
    {
        Button button = target.AddComponent<Button>();
        button.onClick.AddListener(call);
        return button;
    }

    // Sets fields, private ones too, as Unity sets them from the scene file.
    static void Set(object target, params object[] fields)
    {
        // Fields come in name and value pairs, looked up on the runtime type; private fields
        // declared in a base class are not found.
        for (int i = 0; i < fields.Length; i += 2)
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
    }

    /// <summary>
    /// Keeps only the path without its leading slash and appends it to LoginServer.Url, e.g.
    /// '/components/completedgames.php' gives Url + 'components/completedgames.php'.
    /// </summary>
    static string Local(string url) => LoginServer.Url + new Uri(url).AbsolutePath.TrimStart('/');
}
