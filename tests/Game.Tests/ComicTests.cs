/*
 * Plays the intro comic with two pages of two panels each, one second apart. The test records what
 * is visible once a second, then waits for Level1 to load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The intro comic (scene Cinematic): each page, then its panels, one every m_TimeBetweenSlides seconds; then Level1.
public class ComicTests : LevelTest
{
    [Fact]
    public void SlidesShowOneByOneThenLevelOneLoads()
    {
        Game();
        RootUi.Build();
        LoadScene("Cinematic");
        var go = new GameObject("Comic", typeof(AudioSource), typeof(Animator));
        go.SetActive(false);
        ComicController comic = go.AddComponent<ComicController>();
        // Pages sit under the comic object and panels under their page, so a panel counts as
        // visible only while its page is active too.
        GameObject[] pages = Enumerable.Range(0, 2).Select(i => Node(go.transform, "Page" + i)).ToArray();
        GameObject[] panels = pages.SelectMany(p => Enumerable.Range(0, 2).Select(j => Node(p.transform, "Panel" + j))).ToArray();
        comic.m_Music = go.GetComponent<AudioSource>();
        // 441000 samples at 44100 Hz is a 10 s theme, longer than the whole show.
        comic.m_Music.clip = AudioClip.Create("theme", 441000, 1, 44100, false);
        comic.m_TimeBetweenSlides = 1f;
        comic.m_ComicImages = pages;
        comic.m_Comics = new[] { Ui<Text>(go.transform, "Caption0/Text").transform.parent.gameObject, Ui<Text>(go.transform, "Caption1/Text").transform.parent.gameObject };
        comic.texts = new[] { "The city fell.", "One soldier stayed." };
        go.SetActive(true);

        Assert.True(comic.m_Music.isPlaying);
        Assert.Equal("One soldier stayed.", comic.m_Comics[1].GetComponentInChildren<Text>().text);
        var shown = new System.Collections.Generic.List<string>();
        for (int second = 0; second < 7; second++)
        {
            // Each sample is a six-digit string in this order: Page0, Page1, Page0's two panels,
            // then Page1's two; "1" means visible. So 101000 is page 0 with its first panel, and
            // 000000 is everything hidden after the sixth second.
            shown.Add(string.Concat(pages.Concat(panels).Select(o => o.activeInHierarchy ? "1" : "0")));
            EngineHost.Run(1f);
        }
        Assert.Equal(new[] { "100000", "101000", "101100", "111100", "111110", "111111", "000000" }, shown);
        Assert.All(panels, p => Assert.False(p.activeSelf));
        Assert.True(EngineHost.RunUntil(() => ActiveScene == "Level1", 3f));
        Assert.Empty(EngineHost.Exceptions);
    }
}
