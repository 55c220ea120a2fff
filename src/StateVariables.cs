/*
 * Values shared by the flying drone's state scripts. AttackTypes numbers the drone's attacks: ONE
 * faces the player from side to side, TWO flies a figure eight; MAX is the count, so
 * Random.Range(ONE, MAX) picks one of the two.
 */
public static class StateVariables
{
    public enum AttackTypes
    {
        ONE = 0,
        TWO = 1,
        MAX = 2
    }
}
