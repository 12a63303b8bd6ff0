namespace Example
{
    public static class Gameplay
    {
        public static void Register()
        {
        }
    }
}
