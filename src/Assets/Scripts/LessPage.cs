public class LessPage : BasePage
{
}
