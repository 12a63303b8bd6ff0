namespace Example
{
    public static class Menu
    {
        public static void Register()
        {
        }
    }
}
