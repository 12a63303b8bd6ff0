namespace Example
{
    public static class Characters
    {
        public static void Register()
        {
        }
    }
}
