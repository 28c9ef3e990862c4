/*
 * Interjection kinds passed to the sound interface's interject calls.
 */
namespace adrift
{
    public enum InterjectTypes
    {
        capture,
        dead,
        drop,
        fire,
        flee,
        money,
        power,
        sw,
        wave,
        kill
    }
}
