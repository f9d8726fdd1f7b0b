using System;
using System.Collections.Generic;
using System.Text;
using ObneTix.MiniJSON;
using Xunit;
using THINQGameID = OBROVIO.Common.OBROVIOGameID;

// The score record, the player data and the date/score helpers, checked as the server and the
// sync code use them.
public class RecordTests
{
	static ThinQGameScoreRecord SampleRecord()
	{
		ThinQGameScoreRecord rec = new ThinQGameScoreRecord();
		rec.playerID = 42;
		rec.courseID = "AW1";
		rec.gameID = THINQGameID.Awareness;
		rec.gameMode = GameMode.AddressWeakness;
		rec.holeNumber = 3;
		rec.gameHoleNumber = 12;
		rec.score = 72.5f;
		rec.trophyCount = 2;
		rec.experience = 30;
		rec.timestamp = "2015-04-29 10:20:30";
		return rec;
	}

	[Fact]
	public void ScoreRecordBase64IsTheJsonTheServerDecodes()
	{
		string gameData = SampleRecord().ToBase64();

		// What WriteGameData.php does with the posted gameData.
		string json = Encoding.UTF8.GetString(Convert.FromBase64String(gameData));
		Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string, object>;

		Assert.NotNull(dict);
		Assert.Equal(42L, dict["playerID"]);
		Assert.Equal("AW1", dict["courseID"]);
		Assert.Equal((long)THINQGameID.Awareness, dict["gameID"]);
		Assert.Equal((long)GameMode.AddressWeakness, dict["gameMode"]);
		Assert.Equal(3L, dict["holeNumber"]);
		Assert.Equal(12L, dict["gameHoleNumber"]);
		Assert.Equal(72.5, Convert.ToDouble(dict["score"]), 3);
		Assert.Equal(2L, dict["trophyCount"]);
		Assert.Equal(30L, dict["experience"]);
		Assert.Equal("2015-04-29 10:20:30", dict["timestamp"]);

		ThinQGameScoreRecord back = new ThinQGameScoreRecord();
		back.FromJSON(json);
		Assert.Equal(42, back.playerID);
		Assert.Equal("AW1", back.courseID);
		Assert.Equal(THINQGameID.Awareness, back.gameID);
		Assert.Equal(GameMode.AddressWeakness, back.gameMode);
		Assert.Equal(3, back.holeNumber);
		Assert.Equal(12, back.gameHoleNumber);
		Assert.Equal(72.5f, back.score);
		Assert.Equal(2, back.trophyCount);
		Assert.Equal(30, back.experience);
		Assert.Equal(new DateTime(2015, 4, 29, 10, 20, 30), back.DatePlayed);
	}

	[Fact]
	public void ScoreRecordFromJsonKeepsFieldsTheStringLacksAndResetClearsThem()
	{
		// GameSaveableData.UpgradeSavedGameStrings reuses one record for the old strings.
		ThinQGameScoreRecord rec = SampleRecord();
		rec.FromJSON("{\"holeNumber\":5,\"gameID\":\"Attention\"}");
		Assert.Equal(5, rec.holeNumber);
		Assert.Equal(THINQGameID.Attention, rec.gameID);
		Assert.Equal("AW1", rec.courseID);

		rec.Reset();
		Assert.Equal(0, rec.holeNumber);
		Assert.Equal(THINQGameID.Invalid, rec.gameID);
		Assert.Equal(string.Empty, rec.courseID);
		Assert.Equal(0f, rec.score);
	}

	[Fact]
	public void PlayerDataReadsTheSyncReplyAndSurvivesPlayerPrefs()
	{
		// The playerData section as ServerDataHandler hands it over: parsed JSON, so whole
		// numbers are long and the others double.
		string reply = "{\"playerID\":7,\"playerName\":\"Ann\",\"membershipLevel\":\"standard\","
			+ "\"dailyTrainingSummary\":18,\"handiQap\":-2.5,\"handiQapProgress\":25,\"experience\":340,"
			+ "\"lastSyncDate\":\"2015-04-29 00:00:00\",\"AttentionQScore\":61.25,\"AttentionQScoreProgress\":5,"
			+ "\"AdaptabilityLeaderboardScore\":80,\"AdaptabilityLeaderboardProgress\":9}";
		Dictionary<string, object> dict = Json.Deserialize(reply) as Dictionary<string, object>;

		PlayerGeneralData data = new PlayerGeneralData();
		data.FromDict(dict);
		Assert.Equal(7, data.playerID);
		Assert.Equal("Ann", data.playerName);
		Assert.Equal("standard", data.membershipLevel);
		Assert.Equal(0x12, data.dailyTrainingSummary);
		Assert.Equal(-2.5f, data.handiQap);
		Assert.Equal(25, data.handiQapProgress);
		Assert.Equal(340, data.experience);
		Assert.Equal("2015-04-29 00:00:00", data.lastSyncDate);
		Assert.Equal(61.25f, data.AttentionQScore);
		Assert.Equal(5, data.AttentionQScoreProgress);
		Assert.Equal(80f, data.AdaptabilityLeaderboardScore);
		Assert.Equal(9, data.AdaptabilityLeaderboardProgress);
		Assert.Equal(0f, data.AwarenessQScore);

		// The copy in PlayerPrefs "player<pid>" reads back the same.
		PlayerGeneralData copy = new PlayerGeneralData();
		copy.FromJSON(data.ToJSON());
		Assert.Equal(data.ToJSON(), copy.ToJSON());
		Assert.Equal(7, copy.playerID);
		Assert.Equal(-2.5f, copy.handiQap);
		Assert.Equal(61.25f, copy.AttentionQScore);

		// Before any sync the saved string is empty: the id stays 0, which LoginSuccess rejects.
		PlayerGeneralData empty = new PlayerGeneralData();
		empty.FromJSON(string.Empty);
		Assert.Equal(0, empty.playerID);
	}

	[Fact]
	public void PercentageToScoreGivesTheHundredScale()
	{
		Assert.Equal(72f, ThinQUtility.PercentageToScore(0.72f), 4);
		Assert.Equal(100f, ThinQUtility.PercentageToScore(1f));
		Assert.Equal(0f, ThinQUtility.PercentageToScore(0f));
	}

	[Fact]
	public void DateIsTodayLooksAtTheDayOnly()
	{
		Assert.True(ThinQUtility.DateIsToday(DateTime.Now));
		Assert.True(ThinQUtility.DateIsToday(DateTime.Now.Date));
		Assert.True(ThinQUtility.DateIsToday(DateTime.Now.Date.AddDays(1).AddTicks(-1)));
		Assert.False(ThinQUtility.DateIsToday(DateTime.Now.Date.AddTicks(-1)));
		Assert.False(ThinQUtility.DateIsToday(DateTime.Now.AddDays(1)));
		Assert.False(ThinQUtility.DateIsToday(DateTime.MinValue));
	}
}
