/*
 * Checks the game's data layer through full launches: the episode list that XMLManager builds from
 * the streaming assets, reading those files through a web request when the path is a URI, and the
 * round trip of SaveLoadData.Save and Load. GameTest gives each test an empty save folder, so a
 * Load with nothing saved yields the defaults.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void XmlManagerCreatesTheEpisodesAndParsesEachOpenOneOnceAndParseRereadsOne()
    {
        Home();
        Assert.Equal(Constants.EPISODE_NUMBER, Data.episode_List.Count);
        // On a fresh start only episode 1 is unlocked.
        Assert.Equal(new[] { 1 }, Data.episode_List.Where(e => !e.episode_Locked).Select(e => e.episode_ID));
        Episodes first = Data.episode_List[0];
        Assert.Equal(1, first.episode_Version);
        Assert.Equal(new[] { "alex", "milan" }, first.path_List.Select(p => p.path_Name));
        Iterations iteration = first.path_List[0].iteration_List[0];
        // The four IDs of the first iteration of the first path are compared as one tuple.
        Assert.Equal(("chooser", "cafe", 1, "glad"), (iteration.animation_ID, iteration.background_ID, iteration.character_ID, iteration.character_State_ID));
        // The dialogue list holds the English line first, then the Serbian one.
        Assert.Equal(new[] { "Alex waves", "Aleks maše" }, iteration.dialogue_List);
        Decisions decision = first.decision_List.Single();
        Assert.Equal((1, 1), (decision.path_ID, decision.path_Iteration));
        Assert.Equal(new[] { 1, 2 }, decision.path_List);
        Assert.Equal(new[] { "Stay", "Go" }, decision.headings_List_EN);
        Assert.Equal(new[] { "Ostani", "Idi" }, decision.headings_List_SR);
        Assert.Equal(new[] { 2, 1 }, decision.iteration_List);
        // Loading the save after the parse leaves episode 1 with its two paths, not a second copy
        // of them.
        SaveLoadData.Load();
        Assert.Equal(2, Data.episode_List[0].path_List.Count);

        Data.episode_List[0].path_List.Clear();
        // An episode already parsed is not parsed again: with its paths cleared, restarting the
        // parse coroutine leaves the list empty. StartCoroutine in the host steps the routine up
        // to its first yield before returning.
        UI.StartCoroutine(XMLManager.instance.ParseXmlForCurrentEpisode(Data.episode_List[0]));
        Assert.Empty(Data.episode_List[0].path_List);

        // UI.Parse rereads every episode, locked or not; the list is indexed by ID minus one.
        for (int id = 1; id <= Constants.EPISODE_NUMBER; id++)
        {
            UI.Parse(id);
            Episodes episode = Data.episode_List[id - 1];
            Assert.NotEmpty(episode.path_List.SelectMany(p => p.iteration_List));
            // Each decision has one English heading per path it can lead to.
            Assert.All(episode.decision_List, d => Assert.Equal(d.path_List.Count, d.headings_List_EN.Count));
        }
        // Episode 5, at index 4, has a first decision that leads only to path 2.
        Assert.Equal(new[] { 2 }, Data.episode_List[4].decision_List[0].path_List);
    }

    [Fact]
    public void FilesAreReadThroughAWebRequestWhenTheStreamingAssetsPathIsAnAddress()
    {
        Application.streamingAssetsPath = new Uri(Application.streamingAssetsPath).AbsoluteUri;
        Home();
        Assert.Equal("Exit", LocalizationManager.instance.localizedText["exit"]);
        Assert.Equal(2, Data.episode_List[0].path_List.Count);
    }

    [Fact]
    public void TheSavedGameLoadsBackAndNoFileGivesAFreshStorage()
    {
        // With no save file in the fresh folder, Load gives a first run with sound and music on
        // and no episodes.
        SaveLoadData.Load();
        Assert.True(Data.first_Run && Data.sound_Settings && Data.music_Settings);
        Assert.Empty(Data.episode_List);
        DateTime end = DateTime.Now.AddMinutes(15);
        Data.first_Run = Data.music_Settings = false;
        Data.language = Language.Serbian;
        Data.player_Name = "Ana";
        Data.episode_List.Add(new Episodes(2, 1) { countdown_Timer = end, coutdown_Started = true });
        SaveLoadData.Save();
        // Clearing the instance makes the next Load rebuild it from the file instead of keeping
        // the object in memory.
        DataStorage.instance = null;
        SaveLoadData.Load();
        Assert.False(Data.first_Run || Data.music_Settings);
        Assert.True(Data.sound_Settings);
        Assert.Equal((Language.Serbian, "Ana"), (Data.language, Data.player_Name));
        Episodes episode = Data.episode_List.Single();
        // The episode comes back with its exact end time and still locked.
        Assert.Equal((2, 1, end, true, true), (episode.episode_ID, episode.episode_Version, episode.countdown_Timer, episode.coutdown_Started, episode.episode_Locked));
    }
}
