using System.Collections.Generic;
using Xunit;
using THINQGameID = OBROVIO.Common.OBROVIOGameID;

// Hole progress as it is kept in PlayerPrefs and read from the server, and the locks a course derives from it.
public class CourseDataTests
{
	[Fact]
	public void HoleProgressReadsBackItsOwnJsonAndTheServersForms()
	{
		HoleProgress saved = new HoleProgress("AT1", 3, null);
		saved.game = THINQGameID.Attention;
		saved.gameHoleNumber = 3;
		saved.trophyCount = 2;
		saved.score = 61.5f;
		saved.completed = true;

		HoleProgress read = new HoleProgress("AT1", 3, saved.ToJSON());
		Assert.Equal(THINQGameID.Attention, read.game);
		Assert.Equal(2, read.trophyCount);
		Assert.Equal(61.5f, read.score);
		Assert.True(read.completed);

		// the server may name the game instead of its number, and send the legacy "passed"
		HoleProgress server = new HoleProgress("AW1", 1, "{\"gameID\":\"Awareness\",\"passed\":true,\"score\":\"40\"}");
		Assert.Equal(THINQGameID.Awareness, server.game);
		Assert.False(server.locked);
		Assert.True(server.completed);
		Assert.Equal(40f, server.score);
	}

	[Fact]
	public void CompetitionHolesUnlockInOrderOfCompletion()
	{
		CourseData course = new CourseData("CP1");
		for (int i = 1; i <= 3; i++)
			course.holeData.Add(new HoleProgress("CP1", i, null));
		course.holeData[0].completed = true;

		course.UpdateCompetitionLocks();

		Assert.False(course.holeData[0].locked);
		Assert.False(course.holeData[1].locked);
		Assert.True(course.holeData[2].locked);
	}

	[Fact]
	public void PremiumHolesUnlockAfterATrophyOnTheOneBefore()
	{
		CourseData course = new CourseData("SY1");
		for (int i = 1; i <= 3; i++)
			course.holeData.Add(new HoleProgress("SY1", i, null));
		course.holeData[0].trophyCount = 1;

		course.UpdateStandardLocks(false);

		Assert.False(course.holeData[0].locked);
		Assert.False(course.holeData[1].locked);
		Assert.True(course.holeData[2].locked);
	}
}
