/*
 * Holds no state or behavior; its only constructor is empty.
 */
namespace Shadow_Thief.Managers
{
    class LevelManager
    {
        public LevelManager()
        {

        }
    }
}
