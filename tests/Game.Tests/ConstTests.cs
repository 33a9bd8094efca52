/*
 * Sweeps InitProperty over three difficulties and eight tracks, checks that gold beats silver
 * beats bronze above zero, then checks that each cup rises strictly with difficulty and with
 * track.
 */
using Xunit;

public class ConstTests : World
{
	[Fact]
	public void CupPointsAreOrderedAndRiseWithDifficultyAndTrack()
	{
		int[,,] cups = new int[3, 8, 3];
		for (int diff = 0; diff < 3; diff++)
			for (int track = 0; track < 8; track++) {
				CONST.InitProperty(diff, track);
				Assert.True(CONST.GOLDEN_CUP_PTS > CONST.SILVER_CUP_PTS && CONST.SILVER_CUP_PTS > CONST.BRONZE_CUP_PTS && CONST.BRONZE_CUP_PTS > 0,
					"cups out of order on difficulty " + diff + ", track " + track);
				cups[diff, track, 0] = CONST.GOLDEN_CUP_PTS;
				cups[diff, track, 1] = CONST.SILVER_CUP_PTS;
				cups[diff, track, 2] = CONST.BRONZE_CUP_PTS;
			}
		for (int diff = 0; diff < 3; diff++)
			for (int track = 0; track < 8; track++)
				for (int cup = 0; cup < 3; cup++) {
					// Each value is compared only with its neighbour below; strict steps chain
					// into a full ordering.
					if (diff > 0) Assert.True(cups[diff, track, cup] > cups[diff - 1, track, cup], "difficulty " + diff + ", track " + track);
					if (track > 0) Assert.True(cups[diff, track, cup] > cups[diff, track - 1, cup], "difficulty " + diff + ", track " + track);
				}
	}
}
