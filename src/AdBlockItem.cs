/*
 * Indices of the purchasable abilities stored through LaunchController.GetABI and SaveABI.
 */
public static class AdBlockItem
{
    // Shop pack 0: double health and a free revive.
    public const int double_hp = 0;
}
