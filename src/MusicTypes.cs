/*
 * The two values that PlayMusic on the sound interface accepts.
 */
namespace adrift
{
    public enum MusicTypes
    {
        menu,
        game
    }
}
