namespace Shadow_Thief
{
#if WINDOWS || XBOX
    static class Program
    {
        static void Main(string[] args)
        {
            using (ShadowThiefGame game = new ShadowThiefGame())
            {
                game.Run();
            }
        }
    }
#endif
}
