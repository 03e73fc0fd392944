using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelsTests
{
    [Fact]
    public void LevelsUnlocksAndBonuses()
    {
        Assert.Equal(2, FCLevels.getLevelFromExp(FCLevels.getMinExp(2)));
        Assert.Equal(1, FCLevels.getLevelFromExp(FCLevels.getMinExp(2) - 1));
        Assert.Equal(170, FCLevels.getMinExp(2));
        Assert.Equal(new[] { "luckyclovers" }, FCLevels.getNewCardsAvailableAtLevel(2));
        Assert.Empty(FCLevels.getNewCardsAvailableAtLevel(7));
        Assert.Equal(50, FCLevels.getBonusRefillCoins(3));
        Assert.Equal(100, FCLevels.getBonusLevelCoins(3));
    }
}
