namespace Example
{
    public static class Gifts
    {
        public static void Register()
        {
        }
    }
}
