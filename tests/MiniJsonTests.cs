using System.Collections.Generic;
using ObneTix.MiniJSON;
using Xunit;

namespace Tests
{
	public class MiniJsonTests
	{
		// A sync-style reply: the shapes ServerDataHandler, HoleProgress and LeaderboardManager read.
		const string SyncReply =
			"{\"success\":true," +
			"\"playerData\":{\"playerID\":42,\"username\":\"ann\",\"qScore\":81.5,\"premium\":false,\"avatar\":null}," +
			"\"courseData\":{\"AT1\":{\"1\":{\"courseID\":\"AT1\",\"holeNumber\":1,\"gameID\":\"1\",\"score\":\"72.5\",\"completed\":\"1\",\"passed\":false}}}," +
			"\"leaderboardEntries\":[{\"rank\":\"1\",\"name\":\"bob\",\"score\":99},{\"rank\":\"2\",\"name\":\"ann\",\"score\":81.5}]}";

		[Fact]
		public void Deserialize_ReadsNestedObjectsArraysAndScalarsInMiniJsonShapes()
		{
			var reply = Json.Deserialize(SyncReply) as Dictionary<string, object>;

			Assert.NotNull(reply);
			Assert.True((bool)reply["success"]);

			var player = Assert.IsType<Dictionary<string, object>>(reply["playerData"]);
			Assert.IsType<long>(player["playerID"]);
			Assert.Equal(42L, player["playerID"]);
			Assert.IsType<double>(player["qScore"]);
			Assert.Equal(81.5, player["qScore"]);
			Assert.False((bool)player["premium"]);
			Assert.True(player.ContainsKey("avatar"));
			Assert.Null(player["avatar"]);

			var courses = Assert.IsType<Dictionary<string, object>>(reply["courseData"]);
			var hole = (Dictionary<string, object>)((Dictionary<string, object>)courses["AT1"])["1"];
			Assert.Equal("AT1", hole["courseID"]);

			var entries = Assert.IsType<List<object>>(reply["leaderboardEntries"]);
			Assert.Equal(2, entries.Count);
			Assert.Equal(99L, ((Dictionary<string, object>)entries[0])["score"]);
			Assert.Equal("ann", ((Dictionary<string, object>)entries[1])["name"]);
		}

		[Fact]
		public void ConvertedJSONValue_ConvertsTheValuesTheCallersRead()
		{
			var reply = (Dictionary<string, object>)Json.Deserialize(SyncReply);
			var player = (Dictionary<string, object>)reply["playerData"];
			var hole = (Dictionary<string, object>)((Dictionary<string, object>)((Dictionary<string, object>)reply["courseData"])["AT1"])["1"];

			// Called both as a static method and as an extension method.
			Assert.True(reply["success"].ConvertedJSONValue<bool>());
			Assert.Equal(42, Json.ConvertedJSONValue<int>(player["playerID"]));
			Assert.Equal(81.5f, Json.ConvertedJSONValue<float>(player["qScore"]));
			Assert.Equal("42", Json.ConvertedJSONValue<string>(player["playerID"]));
			Assert.Equal(1, Json.ConvertedJSONValue<int>(hole["gameID"]));
			Assert.Equal(72.5f, Json.ConvertedJSONValue<float>(hole["score"]));
			Assert.True(Json.ConvertedJSONValue<bool>(hole["completed"]));
			Assert.False(Json.ConvertedJSONValue<bool>(hole["passed"]));
			Assert.Null(Json.ConvertedJSONValue<string>(player["avatar"]));
			Assert.Equal(0, Json.ConvertedJSONValue<int>(player["avatar"]));
		}

		[Fact]
		public void Deserialize_GivesNullForTextThatIsNotJson()
		{
			Assert.Null(Json.Deserialize("timed out"));
			Assert.Null(Json.Deserialize(null));
		}

		[Fact]
		public void Serialize_WritesWhatDeserializeReadsBack()
		{
			var dict = new Dictionary<string, object>();
			dict["courseID"] = "AT1";
			dict["holeNumber"] = 3;
			dict["score"] = 72.5f;
			dict["completed"] = true;
			dict["list"] = new List<object> { 1, "a\"b", null };

			var back = (Dictionary<string, object>)Json.Deserialize(Json.Serialize(dict));

			Assert.Equal("AT1", back["courseID"]);
			Assert.Equal(3L, back["holeNumber"]);
			Assert.Equal(72.5, back["score"]);
			Assert.True((bool)back["completed"]);
			Assert.Equal(new List<object> { 1L, "a\"b", null }, (List<object>)back["list"]);
		}
	}
}
