namespace Nav
{
    public class Navigation
    {
    }
}
