namespace Shadow_Thief
{
#if WINDOWS || XBOX
    static class Program
    {
        static void Main(string[] args)
        {
            using (ShadowThiefGame game = new ShadowThiefGame())
            {
                game.Components.Add(new Microsoft.Xna.Framework.Input.KeyboardGamePad(game));
                game.Run();
            }
        }
    }
#endif
}
