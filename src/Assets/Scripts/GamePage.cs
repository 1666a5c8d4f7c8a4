/// <summary>
/// Concrete game page; all its behaviour comes from AbstractBaseGamePage.
/// </summary>
public class GamePage : AbstractBaseGamePage
{
}
