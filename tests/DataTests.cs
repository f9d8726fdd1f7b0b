using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

/// <summary>
/// Runs the data and pool tests one after another, apart from the other tests: the data tests point the engine's
/// Resources folder (GAME_RESOURCES) at files of their own.
/// </summary>
[CollectionDefinition(DataAndPoolCollection.Name, DisableParallelization = true)]
public class DataAndPoolCollection
{
	public const string Name = "JsonManager and Pool";
}

/// <summary>
/// A Resources folder with three data files, made for the data tests and removed after them. JsonManager reads
/// its files once, so it is told to read them again, here and after the tests.
/// </summary>
public class DataFiles : IDisposable
{
	string folder;
	string previousFolder;

	public DataFiles()
	{
		folder = Path.Combine(Path.GetTempPath(), "DataTests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		Write("UIStateEntriesWrapper", @"{ 'data': { 'entries': [
			{ 'id': 658794261, 'displayName': 'Gameplay', 'screen': 'ScreenGameHUD', 'persistentScreens': [], 'backStack': [] },
			{ 'displayName': 'Training', 'screen': { 'name': 'ScreenTraining' } }
		] } }");
		Write("AwarenessShotEntriesWrapper", @"{ 'data': { 'entries': [
			{ 'shotName': 'AwarenessShot1', 'stateNumber': 3, 'numberOfFalseFlags': 2, 'outcomeState1': 'Shot B' },
			{ 'shotName': 'Shot B', 'outcomeState1': { 'id': 308970133 } }
		] } }");
		Write("AwarenessHoleEntriesWrapper", @"{ 'data': { 'entries': [
			{ 'holeName': 'Hole 1', 'holeNumber': 1, 'trophyThreshold4': 90.5, 'shotData': [ 308970133, 'Shot B' ] }
		] } }");
		previousFolder = Environment.GetEnvironmentVariable("GAME_RESOURCES");
		Environment.SetEnvironmentVariable("GAME_RESOURCES", folder);
		ReadAgain();
	}

	void Write(string wrapperName, string json)
	{
		File.WriteAllText(Path.Combine(folder, wrapperName + ".json"), json.Replace('\'', '"'));
	}

	static void ReadAgain()
	{
		typeof(JsonManager).GetField("loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_RESOURCES", previousFolder);
		ReadAgain();
		Directory.Delete(folder, true);
	}
}

[Collection(DataAndPoolCollection.Name)]
public class DataTests : IClassFixture<DataFiles>
{
	// the id of an entry named AwarenessShot1 (its shotName) that has no id in the file
	const int AwarenessShot1 = 308970133;

	[Fact]
	public void AWrapperFileIsReadIntoItsDataClass()
	{
		AwarenessHoleEntries holes = (AwarenessHoleEntries)JsonManager.GetJsonData(typeof(AwarenessHoleEntries));

		Assert.NotNull(holes);
		Assert.Single(holes.entries);
		AwarenessHoleEntry hole = holes.entries[0];
		Assert.Equal("Hole 1", hole.holeName);
		Assert.Equal("Hole 1", hole.displayName);
		Assert.Equal(1, hole.holeNumber);
		Assert.Equal(90.5f, hole.trophyThreshold4);
		Assert.Equal(AwarenessShot1, hole.shotData[0].id);
		Assert.Equal(((ManagedEntryRef)"Shot B").id, hole.shotData[1].id);
		Assert.Same(holes, JsonManager.JsonData[new RemoteSyncFolderRef("AwarenessHoleEntriesWrapper")]);
	}

	[Fact]
	public void AnEntryIsFoundByItsId()
	{
		AwarenessShotEntry shot = JsonManager.GetEntry<AwarenessShotEntry>(AwarenessShot1);

		Assert.NotNull(shot);
		Assert.Equal(3, shot.stateNumber);
		Assert.Equal(2, shot.numberOfFalseFlags);
		// left out of the file: the class's own default
		Assert.Equal(5f, shot.flagDisplayDuration);
		AwarenessShotEntry next = shot.outcomeState1.Get<AwarenessShotEntry>();
		Assert.Equal("Shot B", next.shotName);
		Assert.Same(shot, next.outcomeState1.Get<AwarenessShotEntry>());

		Dictionary<int, AwarenessHoleEntry> holes = JsonManager.GetManagedEntries<AwarenessHoleEntry>();
		AwarenessHoleEntry hole = Assert.Single(holes.Values);
		Assert.Same(shot, hole.shotData[0].Get<AwarenessShotEntry>());
		Assert.Same(hole, JsonManager.GetEntry<JsonToMonoEntry>(hole.id));
	}

	[Fact]
	public void AMissingIdOrFileGivesNull()
	{
		Assert.Null(JsonManager.GetEntry<AwarenessShotEntry>(123456));
		Assert.Null(JsonManager.GetEntry<AwarenessShotEntry>(0));
		// an entry of another class
		Assert.Null(JsonManager.GetEntry<AwarenessShotEntry>(658794261));
		Assert.Null(JsonManager.GetJsonData(typeof(DialogEntries)));
		Assert.Empty(JsonManager.ManagedEntriesDictionary[typeof(DialogEntry)]);
	}

	[Fact]
	public void ANameGivesTheIdThatTheEntryOfThatNameCarries()
	{
		ManagedEntryRef gameplay = "Gameplay";

		Assert.Equal(658794261, gameplay.id);
		UIStateEntry state = gameplay.Get<UIStateEntry>();
		Assert.NotNull(state);
		Assert.Equal("ScreenGameHUD", state.screen.name);
		Assert.Same(state, JsonManager.ManagedEntriesDictionary[typeof(UIStateEntry)][gameplay.id]);

		// an entry with a name and no id takes the id of its name
		ManagedEntryRef training = "Training";
		Assert.Equal("ScreenTraining", training.Get<UIStateEntry>().screen.name);
		Assert.True(ManagedEntryRef.nullRef == (ManagedEntryRef)"");
	}
}
