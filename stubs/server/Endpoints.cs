// Stands in for the game's web server: the replies of the /ancillary/*.php endpoints, each computed from
// the one JSON data file (accounts, uploaded game records, hole progress, competition registrations)
// and the settings file (miscSettings, competitions). Shapes as ServerDataHandler, GameManager,
// LeaderboardManager, LeaderboardEntry, HoleProgress, QScoreComponent and CompetitionDetails parse them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class Endpoints
{
	// Indexed by the game id (Attention = 1 ... Adaptability = 5, Enums.cs).
	static readonly string[] GAME_NAMES = { "Meta", "Attention", "Awareness", "Synchronicity", "Intention", "Adaptability" };
	static readonly string[] COURSE_IDS = { "", "AT1", "AW1", "SY1", "IN1", "AD1" };
	static readonly string[] QSCORE_KEYS = { "", "AT", "AW", "SY", "IN", "AD" };
	const int HOLES_PER_COURSE = 18;
	const int LEADERBOARD_SIZE = 10;

	static readonly JsonSerializerOptions REPLY_OPTIONS = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly JsonSerializerOptions FILE_OPTIONS = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };
	static readonly CultureInfo INV = CultureInfo.InvariantCulture;

	string dataPath;
	JsonObject data;
	JsonObject settings;

	public Endpoints(string dataPath, string settingsPath)
	{
		this.dataPath = dataPath;
		settings = ReadJson(settingsPath);
		data = File.Exists(dataPath) ? ReadJson(dataPath) : new JsonObject();
		foreach (string list in new string[] { "accounts", "games", "holeProgress", "registrations" })
		{
			if (data[list] == null)
			{
				data[list] = new JsonArray();
			}
		}
		Save();
	}

	public string Answer(string path, Dictionary<string, string> form)
	{
		switch (path)
		{
			case "/ancillary/SyncAboutIt.php": return SyncAboutIt(form);
			case "/ancillary/WriteGameData.php": return WriteGameData(form);
			case "/ancillary/RegisterForCompetition.php": return RegisterForCompetition(form);
			case "/ancillary/GetMembershipLevel.php": return GetMembershipLevel(form);
			case "/ancillary/GetLeaderboards.php": return GetLeaderboards(form);
			case "/ancillary/GetCompetitionLeaderboards.php": return GetCompetitionLeaderboards(form);
			case "/ancillary/GetRankingForWalkthrough.php": return GetRankingForWalkthrough(form);
			case "/ancillary/wpMobileCreateNewAccount.php": return CreateNewAccount(form);
		}
		return null;
	}

	// --- endpoints

	// playerID, or username + password; timestamp. Base64 JSON; sections in the order the game needs
	// (playerData before courseData).
	string SyncAboutIt(Dictionary<string, string> form)
	{
		JsonObject account;
		if (form.ContainsKey("username"))
		{
			account = FindAccount(Field(form, "username"));
			if (account == null || Str(account["password"]) != Field(form, "password"))
			{
				return Base64(Failure("playerData", "Invalid username or password."));
			}
		}
		else
		{
			account = FindAccount(Int(Field(form, "playerID")));
			if (account == null)
			{
				return Base64(Failure("playerData", "Unknown player."));
			}
		}

		// lastSyncDate is the previous sync's timestamp (the first time, this one), in the game's own
		// format (ThinQUtility.MySQLDateFormatString, which a premium account's NewDay check parses).
		string timestamp = Field(form, "timestamp");
		string lastSyncDate = Str(account["lastSyncDate"]);
		if (lastSyncDate.Length == 0)
		{
			lastSyncDate = timestamp.Length > 0 ? timestamp : DateTime.Now.Date.ToString("yyyy-MM-dd HH:mm:ss", INV);
		}
		if (timestamp.Length > 0)
		{
			account["lastSyncDate"] = timestamp;
			Save();
		}

		int pid = Int(account["playerID"]);
		JsonObject reply = new JsonObject();
		reply["success"] = true;
		reply["playerData"] = PlayerData(account, lastSyncDate);
		if (settings["miscSettings"] is JsonObject && settings["miscSettings"].AsObject().Count > 0)
		{
			reply["miscSettings"] = settings["miscSettings"].DeepClone();
		}
		reply["courseData"] = CourseData(pid);
		reply["qScoreComponents"] = QScoreComponents(pid);
		if (Competitions().Count > 0)
		{
			reply["competitions"] = CompetitionsSection(pid);
		}
		return Base64(reply);
	}

	// playerID, gameData (base64 of the score record's JSON). Keeps the record and updates the hole
	// progress as the game does locally: score = (old + new) / 2, trophies only rise, completed once a trophy.
	string WriteGameData(Dictionary<string, string> form)
	{
		int pid = Int(Field(form, "playerID"));
		JsonObject record = null;
		try
		{
			// A '+' that reached us unescaped reads as a space.
			byte[] bytes = Convert.FromBase64String(Field(form, "gameData").Replace(' ', '+'));
			record = JsonNode.Parse(Encoding.UTF8.GetString(bytes)) as JsonObject;
		}
		catch (Exception)
		{
			record = null;
		}
		if (FindAccount(pid) == null || record == null)
		{
			return Base64(Success(false));
		}

		JsonObject game = new JsonObject();
		game["playerID"] = pid;
		game["received"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", INV);
		game["record"] = record;
		data["games"].AsArray().Add(game);

		int gameID = GameID(record["gameID"]);
		string courseID = Str(record["courseID"]);
		if (courseID.Length == 0 && gameID >= 1 && gameID <= 5)
		{
			courseID = COURSE_IDS[gameID];
		}
		int hole = Int(record["holeNumber"]);
		if (courseID.Length > 0 && hole > 0)
		{
			JsonObject row = FindRow(pid, courseID, hole);
			if (row == null)
			{
				row = new JsonObject();
				row["playerID"] = pid;
				row["courseID"] = courseID;
				row["holeNumber"] = hole;
				row["gameID"] = gameID;
				row["gameHoleNumber"] = record["gameHoleNumber"] != null ? Int(record["gameHoleNumber"]) : hole;
				row["trophyCount"] = 0;
				row["score"] = Num(0);
				row["completed"] = false;
				data["holeProgress"].AsArray().Add(row);
			}
			int trophies = Math.Max(Int(row["trophyCount"]), Int(record["trophyCount"]));
			row["score"] = Num((Dbl(row["score"]) + Dbl(record["score"])) * 0.5);
			row["trophyCount"] = trophies;
			row["completed"] = trophies > 0;
		}
		Save();
		return Base64(Success(true));
	}

	// playerID, courseID (the competition id without its 2-character prefix).
	string RegisterForCompetition(Dictionary<string, string> form)
	{
		int pid = Int(Field(form, "playerID"));
		int number = Int(Field(form, "courseID"));
		bool known = false;
		foreach (KeyValuePair<string, JsonNode> competition in Competitions())
		{
			known = known || CompetitionNumber(competition.Key) == number;
		}
		if (FindAccount(pid) == null || !known)
		{
			return Base64(Success(false));
		}
		if (!IsRegistered(pid, number))
		{
			JsonObject registration = new JsonObject();
			registration["playerID"] = pid;
			registration["courseID"] = number;
			data["registrations"].AsArray().Add(registration);
			Save();
		}
		return Base64(Success(true));
	}

	// playerID. The game only looks for "standard" in the text.
	string GetMembershipLevel(Dictionary<string, string> form)
	{
		JsonObject account = FindAccount(Int(Field(form, "playerID")));
		return (account != null && Str(account["membershipLevel"]) == "standard") ? "standard" : "inactive";
	}

	// playerID. Plain JSON: boards "0" (sum of the five Q scores), "1".."5" (each game's Q score) and
	// "6" (the Q handicap), each with the player's rank and ten entries (empty names fill the rest: the
	// game takes a board of fewer than ten as no data, and shows an empty name as "---").
	string GetLeaderboards(Dictionary<string, string> form)
	{
		int pid = Int(Field(form, "playerID"));
		JsonObject reply = new JsonObject();
		for (int board = 0; board <= 6; board++)
		{
			List<KeyValuePair<JsonObject, double>> ranked = new List<KeyValuePair<JsonObject, double>>();
			foreach (JsonObject account in Accounts())
			{
				int id = Int(account["playerID"]);
				if ((board >= 1 && board <= 5) ? ProgressRows(id, COURSE_IDS[board]).Count > 0 : HasAnyProgress(id))
				{
					double value = board == 0 ? QScoreSum(id) : (board == 6 ? Handicap(id) : QScore(id, board));
					ranked.Add(new KeyValuePair<JsonObject, double>(account, value));
				}
			}
			Rank(ranked);

			string rank = string.Empty;
			JsonArray entries = new JsonArray();
			for (int i = 0; i < ranked.Count; i++)
			{
				int id = Int(ranked[i].Key["playerID"]);
				if (id == pid)
				{
					rank = (i + 1).ToString(INV);
				}
				if (i < LEADERBOARD_SIZE)
				{
					string score = board == 6 ? HandicapText(ranked[i].Value) : ScoreText(ranked[i].Value);
					entries.Add(BoardEntry(i + 1, Str(ranked[i].Key["username"]), id.ToString(INV), score));
				}
			}
			for (int i = entries.Count; i < LEADERBOARD_SIZE; i++)
			{
				entries.Add(BoardEntry(i + 1, string.Empty, "-1", string.Empty));
			}

			JsonObject slot = new JsonObject();
			slot["rank"] = rank;
			slot["leaderboardEntries"] = entries;
			reply[board.ToString(INV)] = slot;
		}
		return reply.ToJsonString(REPLY_OPTIONS);
	}

	// playerID. Base64 JSON: the closest running competition's top ten by the sum of the hole scores,
	// and the asking player's own line.
	string GetCompetitionLeaderboards(Dictionary<string, string> form)
	{
		int pid = Int(Field(form, "playerID"));
		string courseID = ClosestCompetition();

		List<KeyValuePair<JsonObject, double>> ranked = new List<KeyValuePair<JsonObject, double>>();
		foreach (JsonObject account in Accounts())
		{
			List<JsonObject> rows = courseID == null ? new List<JsonObject>() : ProgressRows(Int(account["playerID"]), courseID);
			if (rows.Count > 0)
			{
				double total = 0;
				foreach (JsonObject row in rows)
				{
					total += Dbl(row["score"]);
				}
				ranked.Add(new KeyValuePair<JsonObject, double>(account, total));
			}
		}
		Rank(ranked);

		JsonObject board = new JsonObject();
		JsonObject details = null;
		for (int i = 0; i < ranked.Count; i++)
		{
			if (i < LEADERBOARD_SIZE)
			{
				board[(i + 1).ToString(INV)] = CompetitionEntry(ranked[i].Key, (i + 1).ToString(INV), ScoreText(ranked[i].Value), courseID);
			}
			if (Int(ranked[i].Key["playerID"]) == pid)
			{
				details = CompetitionEntry(ranked[i].Key, (i + 1).ToString(INV), ScoreText(ranked[i].Value), courseID);
			}
		}
		if (details == null)
		{
			JsonObject account = FindAccount(pid);
			details = CompetitionEntry(account != null ? account : new JsonObject(), string.Empty, "--", courseID);
			details["playerID"] = pid;
		}

		JsonObject reply = new JsonObject();
		reply["competitionLeaderboard"] = board;
		reply["playerDetails"] = details;
		return Base64(reply);
	}

	// gameID, score. Plain JSON: where this score would rank among every player's best uploaded score in
	// that game, and the top ten (rank as a string, as the game casts it); only the players there are.
	string GetRankingForWalkthrough(Dictionary<string, string> form)
	{
		int gameID = Int(Field(form, "gameID"));
		double score;
		if (!double.TryParse(Field(form, "score"), NumberStyles.Float, INV, out score))
		{
			double.TryParse(Field(form, "score"), out score);
		}

		List<KeyValuePair<JsonObject, double>> ranked = new List<KeyValuePair<JsonObject, double>>();
		foreach (JsonObject account in Accounts())
		{
			int id = Int(account["playerID"]);
			bool played = false;
			double best = 0;
			foreach (JsonNode node in data["games"].AsArray())
			{
				JsonObject record = node["record"] as JsonObject;
				if (Int(node["playerID"]) == id && record != null && GameID(record["gameID"]) == gameID)
				{
					best = played ? Math.Max(best, Dbl(record["score"])) : Dbl(record["score"]);
					played = true;
				}
			}
			if (played)
			{
				ranked.Add(new KeyValuePair<JsonObject, double>(account, best));
			}
		}
		Rank(ranked);

		int rank = 1;
		JsonArray entries = new JsonArray();
		for (int i = 0; i < ranked.Count; i++)
		{
			if (ranked[i].Value > score)
			{
				rank++;
			}
			if (i < LEADERBOARD_SIZE)
			{
				entries.Add(BoardEntry(i + 1, Str(ranked[i].Key["username"]), null, ScoreText(ranked[i].Value)));
			}
		}

		JsonObject reply = new JsonObject();
		reply["rank"] = rank.ToString(INV);
		reply["leaderboardEntries"] = entries;
		return reply.ToJsonString(REPLY_OPTIONS);
	}

	// username, password, email. The game reads the id from the text after its 11th character
	// ("playerID":N); any other text is shown to the player.
	string CreateNewAccount(Dictionary<string, string> form)
	{
		string username = Field(form, "username");
		string password = Field(form, "password");
		string email = Field(form, "email");
		if (username.Length == 0 || password.Length == 0 || email.Length == 0)
		{
			return "All fields must be completed";
		}
		if (FindAccount(username) != null)
		{
			return "Username already exists";
		}

		int pid = 1;
		foreach (JsonObject other in Accounts())
		{
			pid = Math.Max(pid, Int(other["playerID"]) + 1);
		}
		JsonObject account = new JsonObject();
		account["playerID"] = pid;
		account["username"] = username;
		account["password"] = password;
		account["email"] = email;
		account["membershipLevel"] = "inactive";
		data["accounts"].AsArray().Add(account);
		Save();
		return "\"playerID\":" + pid.ToString(INV);
	}

	// --- sync sections

	JsonObject PlayerData(JsonObject account, string lastSyncDate)
	{
		int pid = Int(account["playerID"]);
		int progressTotal = 0;
		JsonObject player = new JsonObject();
		player["playerID"] = pid;
		player["playerName"] = Str(account["username"]);
		player["membershipLevel"] = Str(account["membershipLevel"]);
		player["dailyTrainingSummary"] = DailyTrainingSummary(pid);
		for (int game = 1; game <= 5; game++)
		{
			int open = CourseRows(pid, game).Count;
			progressTotal += open;
			player[GAME_NAMES[game] + "QScore"] = Num(QScore(pid, game));
			player[GAME_NAMES[game] + "QScoreProgress"] = Math.Min(5, open);
			player[GAME_NAMES[game] + "LeaderboardScore"] = Num(QScore(pid, game));
			player[GAME_NAMES[game] + "LeaderboardProgress"] = open;
		}
		player["handiQap"] = Num(Handicap(pid));
		player["handiQapProgress"] = progressTotal;
		player["experience"] = Experience(account);
		player["lastSyncDate"] = lastSyncDate;
		return player;
	}

	// { course: { hole: row } }: every hole of the five courses (the game locks each hole whose previous
	// one has no trophy, and reads a row for each of its 18 buttons), and every hole of each competition.
	JsonObject CourseData(int pid)
	{
		JsonObject courses = new JsonObject();
		for (int game = 1; game <= 5; game++)
		{
			JsonObject holes = new JsonObject();
			for (int hole = 1; hole <= HOLES_PER_COURSE; hole++)
			{
				holes[hole.ToString(INV)] = HoleRow(COURSE_IDS[game], hole, game, hole, FindRow(pid, COURSE_IDS[game], hole));
			}
			courses[COURSE_IDS[game]] = holes;
		}
		foreach (KeyValuePair<string, JsonNode> competition in Competitions())
		{
			JsonObject holes = new JsonObject();
			JsonArray holeSpecs = competition.Value["holes"] as JsonArray;
			int count = Int(competition.Value["numberOfHoles"]);
			for (int hole = 1; hole <= count; hole++)
			{
				JsonNode spec = (holeSpecs != null && hole <= holeSpecs.Count) ? holeSpecs[hole - 1] : null;
				int game = spec != null ? GameID(spec["gameID"]) : 1;
				int gameHole = spec != null ? Int(spec["gameHoleNumber"]) : hole;
				holes[hole.ToString(INV)] = HoleRow(competition.Key, hole, game, gameHole, FindRow(pid, competition.Key, hole));
			}
			courses[competition.Key] = holes;
		}
		return courses;
	}

	// { "AT": [ { holeNumber, score (text), active } ], ... }: one component for each hole played.
	JsonObject QScoreComponents(int pid)
	{
		JsonObject components = new JsonObject();
		for (int game = 1; game <= 5; game++)
		{
			JsonArray list = new JsonArray();
			foreach (JsonObject row in ProgressRows(pid, COURSE_IDS[game]))
			{
				JsonObject component = new JsonObject();
				component["holeNumber"] = Int(row["holeNumber"]);
				component["score"] = ScoreText(Dbl(row["score"]));
				component["active"] = true;
				list.Add(component);
			}
			components[QSCORE_KEYS[game]] = list;
		}
		return components;
	}

	JsonObject CompetitionsSection(int pid)
	{
		JsonObject courses = new JsonObject();
		foreach (KeyValuePair<string, JsonNode> competition in Competitions())
		{
			JsonObject details = new JsonObject();
			foreach (KeyValuePair<string, JsonNode> field in competition.Value.AsObject())
			{
				if (field.Key != "holes")
				{
					details[field.Key] = field.Value == null ? null : field.Value.DeepClone();
				}
			}
			details["registered"] = IsRegistered(pid, CompetitionNumber(competition.Key));
			courses[competition.Key] = details;
		}
		JsonObject section = new JsonObject();
		section["competitionCount"] = courses.Count;
		section["courses"] = courses;
		return section;
	}

	// --- scores

	// The rows the sync sends for one of the five courses: hole 1, then each next hole once the one
	// before it is completed.
	List<JsonObject> CourseRows(int pid, int game)
	{
		List<JsonObject> rows = new List<JsonObject>();
		for (int hole = 1; hole <= HOLES_PER_COURSE; hole++)
		{
			JsonObject row = HoleRow(COURSE_IDS[game], hole, game, hole, FindRow(pid, COURSE_IDS[game], hole));
			rows.Add(row);
			if (!Bool(row["completed"]))
			{
				break;
			}
		}
		return rows;
	}

	JsonObject HoleRow(string courseID, int hole, int game, int gameHole, JsonObject stored)
	{
		JsonObject row = new JsonObject();
		row["courseID"] = courseID;
		row["holeNumber"] = hole;
		row["gameID"] = game;
		row["gameHoleNumber"] = gameHole;
		row["trophyCount"] = stored != null ? Int(stored["trophyCount"]) : 0;
		row["score"] = Num(stored != null ? Dbl(stored["score"]) : 0);
		row["completed"] = stored != null && Bool(stored["completed"]);
		return row;
	}

	// A game's Q score: the mean of the player's hole scores in its course.
	double QScore(int pid, int game)
	{
		List<JsonObject> rows = ProgressRows(pid, COURSE_IDS[game]);
		double total = 0;
		foreach (JsonObject row in rows)
		{
			total += Dbl(row["score"]);
		}
		return rows.Count > 0 ? Math.Round(total / rows.Count, 2) : 0;
	}

	double QScoreSum(int pid)
	{
		double total = 0;
		for (int game = 1; game <= 5; game++)
		{
			total += QScore(pid, game);
		}
		return total;
	}

	// The Q handicap: a mean Q of 100 is scratch (0), each 4 points below it one stroke (-1).
	double Handicap(int pid)
	{
		double total = 0;
		int games = 0;
		for (int game = 1; game <= 5; game++)
		{
			if (ProgressRows(pid, COURSE_IDS[game]).Count > 0)
			{
				total += QScore(pid, game);
				games++;
			}
		}
		return games > 0 ? Math.Round((total / games - 100) / 4, 1) : 0;
	}

	// Bits of the games played in Training mode today: 0x01 Attention ... 0x10 Adaptability.
	int DailyTrainingSummary(int pid)
	{
		int bits = 0;
		string today = DateTime.Now.ToString("yyyy-MM-dd", INV);
		foreach (JsonNode node in data["games"].AsArray())
		{
			JsonObject record = node["record"] as JsonObject;
			int game = record != null ? GameID(record["gameID"]) : 0;
			if (Int(node["playerID"]) == pid && Str(node["received"]).StartsWith(today) && game >= 1 && game <= 5
				&& (Str(record["gameMode"]) == "Training" || Str(record["gameMode"]) == "0"))
			{
				bits |= 1 << (game - 1);
			}
		}
		return bits;
	}

	// The game grants experience to premium players only.
	int Experience(JsonObject account)
	{
		int pid = Int(account["playerID"]);
		int total = 0;
		if (Str(account["membershipLevel"]) == "standard")
		{
			foreach (JsonNode node in data["games"].AsArray())
			{
				if (Int(node["playerID"]) == pid && node["record"] != null)
				{
					total += Int(node["record"]["experience"]);
				}
			}
		}
		return total;
	}

	static void Rank(List<KeyValuePair<JsonObject, double>> ranked)
	{
		ranked.Sort(delegate(KeyValuePair<JsonObject, double> a, KeyValuePair<JsonObject, double> b)
		{
			int byValue = b.Value.CompareTo(a.Value);
			return byValue != 0 ? byValue : Int(a.Key["playerID"]).CompareTo(Int(b.Key["playerID"]));
		});
	}

	static JsonObject BoardEntry(int rank, string name, string id, string score)
	{
		JsonObject entry = new JsonObject();
		entry["rank"] = rank.ToString(INV);
		entry["name"] = name;
		if (id != null)
		{
			entry["id"] = id;
		}
		entry["score"] = score;
		return entry;
	}

	JsonObject CompetitionEntry(JsonObject account, string rank, string score, string courseID)
	{
		int pid = Int(account["playerID"]);
		int completed = 0;
		if (courseID != null)
		{
			foreach (JsonObject row in ProgressRows(pid, courseID))
			{
				completed += Bool(row["completed"]) ? 1 : 0;
			}
		}
		JsonObject entry = new JsonObject();
		entry["name"] = Str(account["username"]);
		entry["rank"] = rank;
		entry["score"] = score;
		entry["playerID"] = pid;
		entry["imageURL"] = string.Empty;
		entry["holes_completed"] = completed.ToString(INV);
		return entry;
	}

	// As the game's ClosestCompetition: the running one that ends first, else the first listed.
	string ClosestCompetition()
	{
		string closest = null;
		string first = null;
		DateTime closestEnd = DateTime.MaxValue;
		foreach (KeyValuePair<string, JsonNode> competition in Competitions())
		{
			DateTime end;
			first = first != null ? first : competition.Key;
			if (DateTime.TryParse(Str(competition.Value["endDate"]), INV, DateTimeStyles.None, out end) && end > DateTime.UtcNow && end < closestEnd)
			{
				closest = competition.Key;
				closestEnd = end;
			}
		}
		return closest != null ? closest : first;
	}

	// --- data

	IEnumerable<JsonObject> Accounts()
	{
		foreach (JsonNode node in data["accounts"].AsArray())
		{
			yield return node.AsObject();
		}
	}

	JsonObject FindAccount(int pid)
	{
		foreach (JsonObject account in Accounts())
		{
			if (Int(account["playerID"]) == pid)
			{
				return account;
			}
		}
		return null;
	}

	JsonObject FindAccount(string username)
	{
		foreach (JsonObject account in Accounts())
		{
			if (username.Length > 0 && string.Equals(Str(account["username"]), username, StringComparison.OrdinalIgnoreCase))
			{
				return account;
			}
		}
		return null;
	}

	JsonObject FindRow(int pid, string courseID, int hole)
	{
		foreach (JsonNode row in data["holeProgress"].AsArray())
		{
			if (Int(row["playerID"]) == pid && Str(row["courseID"]) == courseID && Int(row["holeNumber"]) == hole)
			{
				return row.AsObject();
			}
		}
		return null;
	}

	// The player's stored progress rows of one course, by hole number.
	List<JsonObject> ProgressRows(int pid, string courseID)
	{
		List<JsonObject> rows = new List<JsonObject>();
		foreach (JsonNode row in data["holeProgress"].AsArray())
		{
			if (Int(row["playerID"]) == pid && Str(row["courseID"]) == courseID)
			{
				rows.Add(row.AsObject());
			}
		}
		rows.Sort(delegate(JsonObject a, JsonObject b) { return Int(a["holeNumber"]).CompareTo(Int(b["holeNumber"])); });
		return rows;
	}

	bool HasAnyProgress(int pid)
	{
		for (int game = 1; game <= 5; game++)
		{
			if (ProgressRows(pid, COURSE_IDS[game]).Count > 0)
			{
				return true;
			}
		}
		return false;
	}

	bool IsRegistered(int pid, int number)
	{
		foreach (JsonNode registration in data["registrations"].AsArray())
		{
			if (Int(registration["playerID"]) == pid && Int(registration["courseID"]) == number)
			{
				return true;
			}
		}
		return false;
	}

	JsonObject Competitions()
	{
		JsonObject competitions = settings["competitions"] as JsonObject;
		return competitions != null ? competitions : new JsonObject();
	}

	// As ScreenCompetitionTerms: the id without its first two characters.
	static int CompetitionNumber(string courseID)
	{
		int number;
		return (courseID.Length > 2 && int.TryParse(courseID.Substring(2), out number)) ? number : -1;
	}

	void Save()
	{
		string directory = Path.GetDirectoryName(Path.GetFullPath(dataPath));
		Directory.CreateDirectory(directory);
		string temp = dataPath + ".tmp";
		File.WriteAllText(temp, data.ToJsonString(FILE_OPTIONS));
		File.Move(temp, dataPath, true);
	}

	static JsonObject ReadJson(string path)
	{
		JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
		return JsonNode.Parse(File.ReadAllText(path), null, options).AsObject();
	}

	// --- replies and values

	static JsonObject Success(bool success)
	{
		JsonObject reply = new JsonObject();
		reply["success"] = success;
		return reply;
	}

	// The game shows "<section> : <errorString>".
	static JsonObject Failure(string section, string message)
	{
		JsonObject error = new JsonObject();
		error["errorString"] = message;
		JsonObject reply = Success(false);
		reply[section] = error;
		return reply;
	}

	static string Base64(JsonObject reply)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(reply.ToJsonString(REPLY_OPTIONS)));
	}

	static string Field(Dictionary<string, string> form, string key)
	{
		string value;
		return form.TryGetValue(key, out value) ? value : string.Empty;
	}

	// Always with a decimal point, so a reader that expects a float never meets an integer.
	static JsonNode Num(double value)
	{
		return JsonNode.Parse(Math.Round(value, 2).ToString("0.0#", INV));
	}

	static string ScoreText(double value)
	{
		return Math.Round(value, 2).ToString("0.##", INV);
	}

	// As GameManager.GetQHandicapString.
	static string HandicapText(double value)
	{
		return value < 0 ? (-value).ToString("N1", INV) : "+" + value.ToString("N1", INV);
	}

	static int Int(string text)
	{
		int value;
		return int.TryParse(text, NumberStyles.Integer, INV, out value) ? value : 0;
	}

	static int Int(JsonNode node)
	{
		JsonValue value = node as JsonValue;
		int i;
		double d;
		string s;
		if (value == null)
		{
			return 0;
		}
		if (value.TryGetValue<int>(out i))
		{
			return i;
		}
		if (value.TryGetValue<double>(out d))
		{
			return (int)d;
		}
		return value.TryGetValue<string>(out s) ? Int(s) : 0;
	}

	static double Dbl(JsonNode node)
	{
		JsonValue value = node as JsonValue;
		double d;
		string s;
		if (value == null)
		{
			return 0;
		}
		if (value.TryGetValue<double>(out d))
		{
			return d;
		}
		return (value.TryGetValue<string>(out s) && double.TryParse(s, NumberStyles.Float, INV, out d)) ? d : 0;
	}

	static bool Bool(JsonNode node)
	{
		JsonValue value = node as JsonValue;
		bool b;
		return value != null && (value.TryGetValue<bool>(out b) ? b : Int(node) != 0);
	}

	static string Str(JsonNode node)
	{
		JsonValue value = node as JsonValue;
		string s;
		if (value == null)
		{
			return string.Empty;
		}
		return value.TryGetValue<string>(out s) ? s : value.ToJsonString();
	}

	// A game id given as its number or its name (as HoleProgress accepts both).
	static int GameID(JsonNode node)
	{
		int index = Array.IndexOf(GAME_NAMES, Str(node));
		return index >= 0 ? index : Int(node);
	}
}
