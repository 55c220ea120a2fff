/*
 * Level constants.
 */
public static class LInfo
{
    public static class SPater
    {
        // Ability index of the pack that opens the levels from 4 on.
        public const int OPEN_ABI_LEVELS = 3;
    }
}
