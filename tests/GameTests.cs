/*
 * Boots a fresh save, waits out the opening, wins level one with three swipes and checks the
 * finish text and that CurrentLevel and LevelReached both become 2.
 */
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void FreshSaveOpensLevelOneAndItsSwipesWinIt()
    {
        Boot();
        Assert.Contains("levelText: Glide | 1", Run("wait 5"));
        string screen = Run("swipe right", "swipe down", "swipe left");
        Assert.Contains("finishText: Glide 1 / Complete!", screen);
        Assert.Equal("Glide 1\nComplete!", UIManager.Instance.finishText.text);
        Assert.Equal(2, Pref("CurrentLevel"));
        Assert.Equal(2, Pref("LevelReached"));
    }
}
