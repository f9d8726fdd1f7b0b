using System.Collections.Generic;
using Xunit;
using THINQGameID = OBROVIO.Common.OBROVIOGameID;

// Hole progress as it is kept in PlayerPrefs and read from the server.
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
}
