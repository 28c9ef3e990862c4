/*
 * A mutable value type, so assigning or passing a UserDead copies all five fields.
 */
namespace adrift
{
    public struct UserDead
    {
        public bool userDead;

        public int deadBoatIndex;
        public int groupIndex;
        public CommandType command;
        public float backInActionTimer;
    };
}
