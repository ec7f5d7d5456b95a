using Xunit;

public class ScoreTests
{
	[Fact]
	public void ScoresALevelAsTheWorkedExamplesSay()
	{
		NewScoreKeeper keeper = new NewScoreKeeper(false, 10, 0.3f);

		keeper.AddSliceScore(0.9f, 0.1f, 3);
		Assert.Equal(1664, keeper.score.sliceScore);
		Assert.Equal(499, keeper.score.comboExtraSliceScore);
		Assert.InRange(keeper.score.comboBaseScore, 599, 600);
		Assert.Equal(0, keeper.score.extraPercentageScore);

		// Past the target: the percentage extra, overwritten by each slice.
		keeper.AddSliceScore(0.2f, 0.1f, 0);
		Assert.Equal(8333, keeper.score.extraPercentageScore);
		keeper.AddSliceScore(0.1f, 0.1f, 0);
		Assert.Equal(12500, keeper.score.extraPercentageScore);

		keeper.AddBonusCaughtScore();
		keeper.AddBonusCaughtScore();
		Assert.Equal(2000, keeper.score.bonusCatchScore);
		NewScoreKeeper.NewScore s = keeper.score;
		Assert.Equal(s.sliceScore + s.comboExtraSliceScore + s.comboBaseScore + 2000 + 12500, s.totalScore);

		keeper.Reset();
		Assert.Equal(0, keeper.score.totalScore);
		Assert.Equal(0.3f, keeper._targetPercentage);
	}

	[Fact]
	public void NinjaModeCapsSliceCountsAndScoresMovesLeft()
	{
		NewScoreKeeper keeper = new NewScoreKeeper(true, 20, 0.3f);

		// A cut under 0.25% earns nothing, not even combo points.
		keeper.AddSliceScore(0.999f, 0.002f, 4);
		Assert.Equal(0, keeper.score.totalScore);

		// About 70 slices of this size are past Ninja's maximum of 10: combo base points only.
		keeper.AddSliceScore(0.99f, 0.01f, 1);
		Assert.Equal(0, keeper.score.sliceScore);
		Assert.Equal(0, keeper.score.comboExtraSliceScore);
		Assert.InRange(keeper.score.comboBaseScore, 19, 20);

		keeper.AddNinjaScoreFromExtraMoves(20, 3);
		Assert.Equal(1500, keeper.score.extraMoveScore);
		keeper.AddNinjaScoreFromExtraMoves(20, 1);
		Assert.Equal(500, keeper.score.extraMoveScore);
	}
}
