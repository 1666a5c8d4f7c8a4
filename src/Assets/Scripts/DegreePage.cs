/// <summary>
/// A BasePage with no members of its own.
/// </summary>
public class DegreePage : BasePage
{
}
