/*
 * The result of a rewarded video that was watched: the placement it was shown for.
 */
public class VideoResult
{
    public readonly string placement;

    public VideoResult(string placement)
    {
        this.placement = placement;
    }
}
