public class UnitPage : BasePage
{
}
