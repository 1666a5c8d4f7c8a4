using System;
using System.IO;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the example's scene as a user would, with the LoginServer stand-in on loopback.
public class JobTests
{
    readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        Console.SetOut(log);
        PlayerPrefs.DeleteAll();
        Scene.Build();
    }

    static void Run(params string[] commands) => Array.ForEach(commands, Program.Run);

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static string LastSound() => Get<AudioSource>("VolumeOnOff").lastOneShot?.name;

    static string StoppedServerUrl()
    {
        using (LoginServer stopped = new LoginServer())
            return stopped.Url;
    }

    [Theory]
    [InlineData("It&#39;s &quot;fine&quot;", "It's \"fine\"")]
    [InlineData("Tom &amp;amp; Jerry", "Tom & Jerry")]
    [InlineData("Don#39;t", "Don't")]
    [InlineData("â€œHiâ€\u009D â€“ itâ€™s", "“Hi” – it’s")]
    [InlineData("", "")]
    public void DecodesDatabaseText(string raw, string expected)
    {
        Assert.Equal(expected, DatabaseTextDecoder.Decode(raw));
    }

    [Fact]
    public void CodeLoginIsRefusedAndTheCodeIsKeptOnlyWhenRemembered()
    {
        Run("type Code ABC123", "toggle RememberCode", "click CodeLoginButton", "wait 1");
        Assert.Equal("Activation code is not valid.", Get<TMP_Text>("CodeError").text);
        Assert.True(Get<Button>("CodeLoginButton").IsInteractable());
        Assert.Null(GameObject.Find("Welcome"));

        Scene.Build();
        Assert.Equal("ABC123", Get<TMP_InputField>("Code").text);
        Run("toggle RememberCode", "click CodeLoginButton", "wait 1");
        Scene.Build();
        Assert.Equal("", Get<TMP_InputField>("Code").text);

        Run("click CodeLoginButton");
        Assert.Equal("Şifre gereklidir!", Get<TMP_Text>("CodeError").text);
    }

    [Fact]
    public void EmailLoginOfAKnownAccountShowsWelcomeAndLoadsCompletedGames()
    {
        Run("type Email student@example.com", "type Password lesson123", "toggle RememberEmail", "click EmailLoginButton", "wait 1");
        Assert.NotNull(GameObject.Find("Welcome"));
        Assert.Null(GameObject.Find("EmailLogin"));
        Assert.Equal(new[] { "3", "7" }, UserDataManager.Instance.completedGames);
        Assert.Contains("Completed games loaded: 2", log.ToString());

        // Remember-me keeps the e-mail but never the password.
        Scene.Build();
        Assert.Equal("student@example.com", Get<TMP_InputField>("Email").text);
        Assert.True(Get<Toggle>("RememberEmail").isOn);
        Assert.Equal("", Get<TMP_InputField>("Password").text);
    }

    [Theory]
    [InlineData("wrong", null, "Wrong e-mail or password.")]
    [InlineData("", null, "Kullanıcı adı ve şifre gereklidir!")]
    [InlineData("lesson123", "missing.php", "404 Not Found!")]
    [InlineData("lesson123", "stopped", "Network Error: ")]
    public void EmailLoginErrorsAreShown(string password, string path, string error)
    {
        Server server = Get<Server>("EmailLogin");
        if (path != null)
            server.phpScriptURL = path == "stopped" ? StoppedServerUrl() : Scene.LoginServer.Url + path;
        Run("type Email student@example.com", "type Password " + password, "click EmailLoginButton", "wait 1");
        Assert.StartsWith(error, Get<TMP_Text>("EmailError").text);
        Assert.Null(GameObject.Find("Welcome"));
    }

    [Fact]
    public async Task CompletedGamesAreNotLoadedWhenTheServerIsDown()
    {
        UserDataManager.Instance.completedScriptURL = StoppedServerUrl();
        UserDataManager.Instance.SetUserID("42");
        await UserDataManager.Instance.LoadCompletedInfo();
        Assert.Empty(UserDataManager.Instance.completedGames);
        Assert.Contains("Error: Completed games could not be loaded", log.ToString());
    }

    [Fact]
    public void MultipleChoiceAnswerCongratulatesOrSoundsWrong()
    {
        Assert.Equal("It's me", Get<TMP_Text>("Answer2").text);
        Run("click Answer2", "wait 4.5");
        Assert.Equal(GameObject.Find("Canvas").transform, GameObject.Find("Congrats(Clone)").transform.parent);
        Assert.Equal("correct", LastSound());
        Run("wait 0.6");
        Assert.Null(GameObject.Find("Congrats(Clone)"));

        Run("click Answer1");
        Assert.Equal("wrong", LastSound());
        Assert.Null(GameObject.Find("Congrats(Clone)"));
    }

    [Fact]
    public void DragAnswerFollowsThePointerAndGoesBackWhenWrong()
    {
        Transform drag = GameObject.Find("Drag2").transform;
        Get<DragAnswer>("Drag2").OnDrag(new PointerEventData { position = new Vector2(500, 400) });
        Assert.Equal(new Vector3(500, 400, 0), drag.position);

        Run("drag Drag2 500 400");
        Assert.Equal(new Vector3(300, -300, 0), drag.position);
        Assert.Equal("wrong", LastSound());
        Run("drag Drag1 500 400");
        Assert.NotNull(GameObject.Find("Congrats(Clone)"));
    }

    [Fact]
    public void LoadingScreenOpensFillsAndClosesAfterCompletion()
    {
        Run("call LoadingManager OpenLoadingPage", "call LoadingManager FillImage 5 10", "wait 0.5");
        Assert.Equal(0.5f, Get<Image>("LoadingImage").fillAmount);
        Assert.True(Get<VideoPlayer>("LoadingManager").isPlaying);

        Run("call LoadingManager FillImage 10 10", "wait 1.3");
        Assert.NotNull(GameObject.Find("LoadingBar"));
        Run("wait 0.4");
        Assert.Null(GameObject.Find("LoadingBar"));
    }

    [Fact]
    public void PagesMoveBetweenPointsWhileButtonsWait()
    {
        Run("call MovementManager MoveToExitPoint Degrees", "wait 1.5");
        Assert.Equal(1000, GameObject.Find("Degrees").transform.position.x);
        Run("call MovementManager MoveToMidPoint Degrees", "wait 1.5");
        Assert.Equal(0, GameObject.Find("Degrees").transform.position.x);
        Run("call MovementManager MoveToEntryPoint Degrees true", "wait 0.9");
        Assert.NotNull(GameObject.Find("Degrees"));
        Run("wait 0.2");
        Assert.Null(GameObject.Find("Degrees"));

        Run("call MovementManager DisableButtonsTemporarily 1", "click HideButton");
        Assert.NotNull(GameObject.Find("HideButton"));
        Run("wait 1", "click HideButton");
        Assert.Null(GameObject.Find("HideButton"));
    }

    [Fact]
    public void VideoPlaysWithOpeningMusicThenTheLoopAndPausesAndResumes()
    {
        VideoPlayer video = Get<VideoPlayer>("VideoController");
        AudioSource[] music = GameObject.Find("VideoController").GetComponents<AudioSource>();
        Run("wait 1");
        Assert.True(video.isPlaying && music[1].isPlaying && !music[0].isPlaying);

        Run("call VideoController PauseVideo", "wait 3");
        Assert.False(video.isPlaying || music[1].isPlaying || music[0].isPlaying);
        Run("click ResumeButton");
        Assert.True(video.isPlaying && music[1].isPlaying);
        Run("wait 3");
        Assert.True(!music[1].isPlaying && music[0].isPlaying);

        Run("call VideoController PauseVideo");
        Assert.False(music[0].isPlaying);
        Run("click ResumeButton");
        Assert.True(music[0].isPlaying);
    }

    [Fact]
    public void SoundSwitchMutesBothMusicsAndPlaysOnlyKnownSounds()
    {
        Run("toggle SoundButton");
        Assert.All(GameObject.Find("VideoController").GetComponents<AudioSource>(), music => Assert.True(music.mute));
        Assert.Equal("SoundOff", Get<Image>("SoundButton").sprite.name);

        VolumeOnOff.instance.PlaySound("correct");
        VolumeOnOff.instance.PlaySound("unknown");
        Assert.Equal("correct", LastSound());
    }

    [Fact]
    public void IntroIsGoneAfterSureSeconds()
    {
        Run("wait 2.9");
        Assert.NotNull(GameObject.Find("Intro"));
        Run("wait 0.3");
        Assert.Null(GameObject.Find("Intro"));
    }

    [Fact]
    public void HideQuitAndLinkButtonsDoTheirJobs()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Run("click HideButton", "click LinkButton", "click QuitButton");
        Assert.Null(GameObject.Find("HideButton"));
        Assert.Contains("Open URL (no browser here): https://app.example/", log.ToString());
        Assert.True(quit);
    }

    [Fact]
    public void TextureFillerFillsTheRenderTexture()
    {
        TextureFiller filler = Get<TextureFiller>("TextureFiller");
        Assert.Equal(new byte[] { 255, 128, 0, 255 }, filler.targetTexture.GetRawTextureData());
    }
}
