/*
 * Receives the outcome of a rewarded video shown by IronSourceAdManager.
 */
public interface AdStatusCallback
{
    void onVideoAdWatched(VideoResult result);
    void onVideoFailed();
}
