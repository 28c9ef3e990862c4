namespace adrift
{
    /// <summary>
    /// Outcome of a special weapon touching a vessel: whether it hit, which user gets the credit
    /// (-1 for none) and how much damage was done.
    /// </summary>
    public struct HitByUser
    {
        public bool hit;
        public int userIndex;
        public float damage;
        public bool killed;

        public HitByUser(bool Hit, int UserIndex, float Damage, bool Killed)
        {
            hit = Hit;
            userIndex = UserIndex;
            damage = Damage;
            killed = Killed;
        }
    }
}
