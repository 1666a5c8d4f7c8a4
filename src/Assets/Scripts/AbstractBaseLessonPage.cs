/// <summary>
/// An empty BasePage subclass with no members of its own.
/// </summary>
public abstract class AbstractBaseLessonPage : BasePage
{
}
