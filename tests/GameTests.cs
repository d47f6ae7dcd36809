/*
 * Drives the game end to end through text commands. Engine loads scenes and advances time,
 * Commands.Run performs clicks, drags, keys, waits and opponent events, and Commands.Screen
 * renders the visible state as text for the tests to search. Results are also read from
 * PlayerPrefs, glob.i, the Play Games platform's recorded scores and progress, and the captured
 * console log. Expected letters and word cells are taken from the level files through Level, Word
 * and Drag. All of this is static state, which is why the constructor resets it before every test
 * and parallel runs are switched off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.Native;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game played through the scenes and commands of the start, from fresh PlayerPrefs and an empty world.
public class GameTests
{
    /// <summary>
    /// A new writer for each test, pointed to by Console in the constructor; the ad, send and link
    /// messages that tests look for arrive here.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every one; statics outlive
    /// the instance, and resetting them keeps one test's prefs, scene, platform or banner out of
    /// the next. English is the default, whose first level is read from 2/1/level1.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(log);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        PlayerPrefs.DeleteAll();
        Engine.Reset();
        PlayGamesPlatform.instance = null;
        AdmobVNTIS.bannerShown = false;
        Scenes.Register();
    }

    /// <summary>
    /// Loads the first scene and lets 0.1 s pass, enough for start-up to sign in and switch to
    /// Menu.
    /// </summary>
    static void Start()
    {
        Engine.LoadScene(Scenes.First);
        Engine.Wait(0.1f);
    }

    /// <summary>
    /// Runs the commands in order and returns only the screen after the last one.
    /// </summary>
    static string Run(params string[] commands)
    {
        foreach (string c in commands) Commands.Run(c);
        return Commands.Screen();
    }

    /// <summary>A level file's cells, column then row from 1, row 1 first, and its words' cells.</summary>
    static (string[] letters, List<int[][]> words) Level(string path)
    {
        // The file splits into the board size n, then n*n letters row by row, then word tokens;
        // for n = 10, t[1] to t[100] are letters and words start at t[101].
        string[] t = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt")).Split(' ', '\n');
        int n = int.Parse(t[0]);
        // Empty tokens are dropped from the words only; each cell takes four digits, column then
        // row, so 03050306 gives cells (3,5) and (3,6).
        return (t.Skip(1).Take(n * n).ToArray(), t.Skip(n * n + 1).Where(w => w != "").Select(w => Enumerable.Range(0, w.Length / 4)
            .Select(i => new[] { int.Parse(w.Substring(i * 4, 2)), int.Parse(w.Substring(i * 4 + 2, 2)) }).ToArray()).ToList());
    }

    /// <summary>
    /// Keeps the given order, as in drag 3,5 3,6, since the game accepts a word only in its own
    /// order.
    /// </summary>
    static string Drag(IEnumerable<int[]> cells) { return "drag " + string.Join(" ", cells.Select(c => c[0] + "," + c[1])); }

    static string Word(string[] letters, int[][] cells)
    {
        int n = (int)Math.Sqrt(letters.Length);
        // Letters run row by row, so cell (c, r) is at (r - 1) * n + c - 1; with n = 10, cell
        // (3,2) is index 12.
        return string.Concat(cells.Select(c => letters[(c[1] - 1) * n + c[0] - 1])).ToUpper();
    }

    /// <summary>
    /// Takes each '[' on the screen as one lit letter.
    /// </summary>
    static int Lit(string screen) { return screen.Count(ch => ch == '['); }

    [Fact]
    public void StartUpLoadsDefaultsSignsInAndOpensTheMenu()
    {
        // Set before the scene loads, because the language is taken at load. German gives language
        // 3, and difficulty 1 and 30 hints are in place before any frame runs.
        Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
        Engine.LoadScene(Scenes.First);
        Assert.Equal((3, 1, 30), (glob.i.language, glob.i.difficulty, glob.i.helps));
        Engine.Frame();
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void WithoutSignInTheMenuOpensAndKeepsThePlayerOutOfAMatch()
    {
        // With sign-in failing, the menu still opens, but multiplayer stays on it.
        PlayGamesPlatform.Instance.failSignIn = true;
        Start();
        Assert.Equal("Menu", Engine.scene);
        Run("click MenuControll.StartMultiplayer");
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void MenuShowsTheLanguagesArtAndDailyHintsOnceADay()
    {
        Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
        Start();
        string screen = Commands.Screen();
        Assert.Contains("logo: logo cyrillic\nflag: flag ru\nhelppanel: daily hints", screen);
        // The daily hints raise the default 30 to 36.
        Assert.Equal(36, PlayerPrefs.GetInt("helpscounter", 0));
        Assert.DoesNotContain("helppanel", Run("click MenuControll.OK"));
        // A second visit to the menu the same day shows no panel and adds nothing.
        screen = Run("click MenuControll.StartPreference", "click preferencecontrol.backbutton");
        Assert.DoesNotContain("helppanel", screen);
        Assert.Equal(36, glob.i.helps);
    }

    [Fact]
    public void PreferencesSaveLanguageAndDifficultyAndReturnToTheMenu()
    {
        Start();
        // Flag 0 switches to Russian at once: it saves Language 0 and changes the labels.
        string screen = Run("click MenuControll.StartPreference", "click preferencecontrol.flagbutton 0");
        Assert.Equal(0, PlayerPrefs.GetInt("Language", -1));
        Assert.Contains("difficulty: Сложность\nlanguages: Языки", screen);
        Run("click preferencecontrol.setdifficultbutton 3");
        Assert.Equal(3, PlayerPrefs.GetInt("Difficulty", -1));
        // The difficulty and language lists replace each other: sizes show only in the first list,
        // and flags only in the second.
        screen = Run("click preferencecontrol.difficultbutton");
        Assert.Contains("20x20:", screen);
        Assert.DoesNotContain("flag ru:", screen);
        screen = Run("click preferencecontrol.languagebutton");
        Assert.Contains("flag ru:", screen);
        Assert.DoesNotContain("20x20:", screen);
        Assert.Contains("logo: logo cyrillic\nflag: flag ru", Run("click preferencecontrol.backbutton"));
        Run("click MenuControll.StartPreference", "key escape");
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void ALevelOpensFromItsFile()
    {
        Start();
        string screen = Run("click MenuControll.StartGame");
        (string[] letters, List<int[][]> words) = Level("2/1/level1");
        Assert.Contains("level: Level: 1\n", screen);
        // The default difficulty is a 10x10 board with four minutes.
        Assert.Contains("difficulty: Difficulty: 10x10\ntimer: 04:00\n", screen);
        for (int row = 0; row < 10; row++)
            Assert.Contains((row + 1).ToString().PadLeft(3) + string.Concat(letters.Skip(row * 10).Take(10).Select(l => " " + l.ToUpper() + " ")), screen);
        foreach (int[][] word in words) Assert.Contains(Word(letters, word) + " ", screen);
    }

    [Fact]
    public void TracingFindsAWordOnlyInItsOwnOrder()
    {
        Start();
        Run("click MenuControll.StartGame");
        (string[] letters, List<int[][]> words) = Level("2/1/level1");
        int[][] first = words[0], second = words[1];
        // A word traced backwards lights nothing, and so does a trace one cell short.
        Assert.Equal(0, Lit(Run(Drag(first.Reverse()))));
        Assert.Equal(0, Lit(Run(Drag(first.Take(first.Length - 1)))));
        // A cell not next to the last one is passed over.
        int[] far = { first[0][0] > 2 ? first[0][0] - 2 : first[0][0] + 2, first[0][1] };
        string screen = Run(Drag(first.Take(1).Append(far).Concat(first.Skip(1))));
        // The word is still found: only its cells light, and it is no longer listed.
        Assert.Equal(first.Length, Lit(screen));
        Assert.Contains("found: WORDS 1/4", screen);
        Assert.DoesNotContain(Word(letters, first) + " ", screen);
        // Sliding back onto the cell before undoes the step to a stray neighbour.
        int[] stray = new[] { new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } }
            .Select(d => new[] { second[1][0] + d[0], second[1][1] + d[1] })
            .First(c => c.All(v => v >= 1 && v <= 10) && !words.Take(2).SelectMany(w => w).Any(w => w.SequenceEqual(c)));
        // The trace goes first cell, second cell, stray, back to the second, then the rest, and
        // the word is still found.
        screen = Run(Drag(second.Take(2).Append(stray).Concat(second.Skip(1))));
        Assert.Equal(first.Length + second.Length, Lit(screen));
        Assert.Contains("found: WORDS 2/4", screen);
        // Sliding from a first cell onto a found word's cell (5,10) and past it (6,10) leaves the trace at its first cell.
        glob.i.SetLanguage(3);
        Run("click GameController.Randomlevel");
        words = Level("3/1/level1").words;
        Run(Drag(words[2]));
        // Word 2 is found first, and 2/4 shows that word 3 is still found after the detour.
        screen = Run(Drag(words[3].Take(1).Append(words[2][0]).Append(new[] { 6, 10 }).Concat(words[3].Skip(1))));
        Assert.Contains("found: WORDS 2/4", screen);
    }

    [Fact]
    public void AHintSpendsOneAndRevealsAWord()
    {
        Start();
        Run("click MenuControll.StartGame");
        // One hint reveals and lights a word and spends one of the 36 hints.
        string screen = Run("click GameController.helpbutton");
        Assert.Contains("found: WORDS 1/4", screen);
        Assert.Contains("hints: 35", screen);
        Assert.True(Lit(screen) > 0);
        // With no hints left, nothing changes and the count stays at zero.
        glob.i.helps = 0;
        screen = Run("click GameController.helpbutton");
        Assert.Contains("found: WORDS 1/4", screen);
        Assert.Equal(0, glob.i.helps);
    }

    [Fact]
    public void FinishingALevelSavesProgressAndOpensTheNext()
    {
        Start();
        Run("click MenuControll.StartGame");
        string screen = Run(Enumerable.Repeat("click GameController.helpbutton", 4).ToArray());
        Assert.Contains("endgametext: Success!\nSuccess: next level", screen);
        // Finishing posts 1 to board1 and progress under level1.
        Assert.Equal(1, PlayGamesPlatform.Instance.scores["board1"]);
        Assert.Equal(new[] { "level1" }, PlayGamesPlatform.Instance.progress.Keys);
        Assert.Equal(1, PlayerPrefs.GetInt("Level21", 0));
        // 36 - 4 + 1 = 33: four hints are spent and one is given back for finishing.
        Assert.Equal(36 - 4 + 1, PlayerPrefs.GetInt("helpscounter", 0));
        screen = Run("click GameController.Randomlevel");
        Assert.Contains("level: Level: 2", screen);
        Assert.DoesNotContain("Success", screen);
        // After four level changes, an AdMob interstitial has shown but no Chartboost one; nine
        // changes bring Chartboost's.
        Run(Enumerable.Repeat("click GameController.Randomlevel", 3).ToArray());
        Assert.Contains("AdMob: interstitial", log.ToString());
        Assert.DoesNotContain("Chartboost: interstitial", log.ToString());
        Run(Enumerable.Repeat("click GameController.Randomlevel", 5).ToArray());
        Assert.Contains("Chartboost: interstitial at Default", log.ToString());
    }

    [Fact]
    public void TheLevelTimesOutExceptOnTheHardestDifficulty()
    {
        Start();
        Run("click MenuControll.StartPreference", "click preferencecontrol.setdifficultbutton 0", "click preferencecontrol.StartGame");
        // Difficulty 0 runs out after more than 59 s and by 61 s.
        Assert.DoesNotContain("Time Out", Run("wait 59"));
        Assert.Contains("endgametext: Time Out\ntimeout: try again", Run("wait 2"));
        // Difficulty 3 shows no clock and never times out.
        glob.i.SetDifficulty(3);
        string screen = Run("click GameController.Randomlevel", "wait 1000");
        Assert.Contains("timer: --:--", screen);
        Assert.DoesNotContain("Time Out", screen);
    }

    [Fact]
    public void TheBannerShowsInAGameAndHidesInTheMenu()
    {
        Start();
        Run("click MenuControll.StartGame");
        Assert.True(AdmobVNTIS.bannerShown);
        Run("click GameController.backbutton");
        Assert.False(AdmobVNTIS.bannerShown);
    }

    [Fact]
    public void AMatchIsWonAndRestartedWhenBothSidesAsk()
    {
        Start();
        string screen = Run("click MenuControll.StartMultiplayer");
        Assert.Contains("serch: searching", screen);
        // Opponent events arrive as 'opponent send code value'; code 1 carries a word count, shown
        // here as 3.
        Assert.Contains("level: Opponent", Run("opponent join"));
        Run("opponent send 0 1");
        Assert.Contains("difficulty: WORDS: 3", Run("opponent send 1 3"));
        List<int[][]> words = Level("2/1/level1").words;
        Run(Drag(words[0]));
        // Finding a word sends code 1 with this side's new count.
        Assert.Contains("sends code 1 value 1", log.ToString());
        screen = Run(words.Skip(1).Select(Drag).ToArray());
        // Finding the last word sends code 2 and wins the match.
        Assert.Contains("sends code 2 value 0", log.ToString());
        Assert.Contains("result: Win\nscore: WORDS: 4/4", screen);
        Run("click GameController.restartmultigame");
        // A restart from this side sends code 3 and keeps the result until the opponent also sends
        // code 3.
        Assert.Contains("sends code 3 value 0", log.ToString());
        Assert.Contains("result: Win", Commands.Screen());
        Run("opponent send 3 0");
        // Seeding Random fixes the restart's draw, so the code 0 sent carries 2, and the new board
        // starts with nothing found.
        UnityEngine.Random.InitState(971);
        screen = Run("click GameController.restartmultigame");
        Assert.Contains("sends code 0 value 2", log.ToString());
        Assert.Contains("found: WORDS 0/", screen);
        Assert.DoesNotContain("result:", screen);
    }

    [Fact]
    public void AMatchIsLostAndTheOtherLeaving()
    {
        Start();
        Run("click MenuControll.StartMultiplayer", "opponent join", "opponent send 0 1");
        // The opponent's code 2 ends the match as a loss.
        Assert.Contains("result: Lose\nscore: WORDS: 0/4", Run("opponent send 2 0"));
        Assert.Contains("message: Oponent leave room", Run("opponent leave"));
        Run("click GameController.backbutton");
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void PauseAndAFailedRoomLeaveTheMatchForTheMenu()
    {
        Start();
        // A pause in a match stays in Main; resuming leaves for the menu.
        Run("click MenuControll.StartMultiplayer", "opponent join", "pause");
        Assert.Equal("Main", Engine.scene);
        Run("resume");
        Assert.Equal("Menu", Engine.scene);
        // A failed room also returns to the menu.
        Run("click MenuControll.StartMultiplayer", "opponent fail");
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void MenuButtonsReachAchievementsLeaderboardsMoreAppsAndFacebook()
    {
        Start();
        Run("click MenuControll.Achievement", "click MenuControll.Leaderboard", "click MenuControll.chartboost", "click MenuControll.facebook");
        Assert.Contains("Achievements:", log.ToString());
        Assert.Contains("Leaderboards:", log.ToString());
        Assert.Contains("Chartboost: more apps at Default", log.ToString());
        Assert.Contains("Opens https://www.facebook.com/sample.studio", log.ToString());
    }

    [Fact]
    public void TheSearchSpinnerCirclesTheOriginAtItsRadius()
    {
        Start();
        Run("click MenuControll.StartMultiplayer", "wait 0.1");
        Transform spinner = Engine.Active().Single(g => g.name == "spinner").transform;
        Vector3 before = spinner.position;
        Run("wait 0.5");
        // The spinner must have moved in half a second, staying at distance 1 from the origin to
        // four decimals.
        Assert.NotEqual(before, spinner.position);
        foreach (Vector3 p in new[] { before, spinner.position })
            Assert.Equal(1, Math.Sqrt(p.x * p.x + p.y * p.y), 4);
    }

    [Fact]
    public void TheUnsupportedAppStateClientRejectsEachCallWithItsMessage()
    {
        UnsupportedAppStateClient client = new UnsupportedAppStateClient("no app state here");
        // Each call throws NotImplementedException with the constructor's message, and a null
        // message is refused.
        Assert.Equal("no app state here", Assert.Throws<NotImplementedException>(() => client.LoadState(0, null)).Message);
        Assert.Equal("no app state here", Assert.Throws<NotImplementedException>(() => client.UpdateState(0, new byte[0], null)).Message);
        Assert.Throws<ArgumentNullException>(() => new UnsupportedAppStateClient(null));
    }
}
