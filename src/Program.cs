namespace Pelravo
{
#if WINDOWS || XBOX
    static class Program
    {
        static void Main(string[] args)
        {
            YourGame.StartGame();
        }
    }
#endif
}
