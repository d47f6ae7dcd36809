// The game's scenes, built as the editor would have wired them: each builder creates the objects
// that the scripts' fields point at and fills those fields. Art is a blank placeholder: a Sprite
// with a name.
using System.Linq;
using System.Reflection;
using Gartera;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>
    /// Program loads this scene first.
    /// </summary>
    public const string First = "Loading";

    public static void Register()
    {
        // Keys are the names Engine.LoadScene looks up. An unregistered name leaves an empty world
        // and a log line.
        Engine.RegisterScene(First, Loading);
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterScene("preference", Preference);
        Engine.RegisterScene("Main", MainScene);
    }

    /// <summary>
    /// The object joins the world at once. SetActive(true) calls Engine.Wake, but during a load
    /// Wake returns early, so Awake runs only after the whole builder has filled every field.
    /// Inactive objects stay asleep until activated.
    /// </summary>
    static GameObject Object(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        // A child is active in the hierarchy only while its parent is. So a label under an
        // inactive panel stays off the screen until the panel is activated.
        if (parent != null) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent = null, bool active = true)
    {
        return Object(name, parent, active).AddComponent<Text>();
    }

    static SpriteRenderer Picture(GameObject g, string sprite)
    {
        SpriteRenderer r = g.AddComponent<SpriteRenderer>();
        // A sprite is just a name; Commands.Screen prints that name.
        r.sprite = new Sprite(sprite);
        return r;
    }

    static Sprite[] Sprites(params string[] names) { return names.Select(n => new Sprite(n)).ToArray(); }

    /// <summary>Sets a private [SerializeField] field, as the editor does.</summary>
    static void Serialized(object script, string field, object value)
    {
        // This finds only non-public instance fields; public ones are assigned directly in the
        // builders. A misspelt field name makes GetField return null, and SetValue then throws
        // NullReferenceException.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    static void Loading()
    {
        GameObject google = Object("google");
        google.tag = "google";
        google.AddComponent<glob>();
        // Thresholds 1, 5, 10 and 25 become four achievements, "level1" with target 1 up to
        // "level25" with target 25.
        Serialized(google.AddComponent<GoogleAchievements>(), "_achievements", new[] {
            new GoogleAchievementSequence { name = "score", achievements = new[] { 1, 5, 10, 25 }
                .Select(t => new GoogleAchievement { id = "level" + t, target = t }).ToArray() } });
        // d runs 0 to 3 and gives boards Score0/board0 through Score3/board3.
        Serialized(google.AddComponent<GoogleLeaderboards>(), "_leaderboards", Enumerable.Range(0, 4)
            .Select(d => new GoogleLeaderboard { name = "Score" + d, id = "board" + d }).ToArray());
    }

    static void Menu()
    {
        MenuControll menu = Object("menu").AddComponent<MenuControll>();
        menu.text = Label("title");
        menu.logosprites = Sprites("logo latin", "logo cyrillic");
        // These flags are in the same order as the language toggles in Preference: ru, uk, en, de.
        menu.flagsprites = Sprites("flag ru", "flag uk", "flag en", "flag de");
        menu.logo = Object("logo");
        // An empty sprite name keeps the logo and flag out of the printed screen until a script
        // assigns them sprites.
        Picture(menu.logo, "");
        menu.flag = Object("flag");
        Picture(menu.flag, "");
        // The help panel starts inactive, so it is neither woken nor printed.
        menu.helppanel = Object("helppanel", null, false);
        Picture(menu.helppanel, "daily hints");
    }

    static void Preference()
    {
        preferencecontrol p = Object("preference").AddComponent<preferencecontrol>();
        p.mastoggleflag = new[] { "ru", "uk", "en", "de" }.Select(n => Object("flag " + n).AddComponent<Toggle>()).ToArray();
        // Gives "5x5" up to "20x20", all starting inactive.
        p.mastoggledifficult = new[] { 5, 10, 15, 20 }.Select(n => Object(n + "x" + n, null, false).AddComponent<Toggle>()).ToArray();
        // The labels start with empty text, so Commands.Screen lists each one only once its text
        // is set.
        p.interfacetext = new[] { "difficulty", "languages", "easy", "normal", "hard", "very hard" }.Select(n => Label(n)).ToArray();
    }

    static void MainScene()
    {
        GameController game = Object("game").AddComponent<GameController>();
        // A prefab is outside the world, so it is never found by tag, woken or printed.
        // Instantiate copies it in under "block(Clone)" and remaps references, so each copy's
        // blocktext and blocksprite point at that copy's own components.
        game.block = Engine.Prefab("block");
        // Copies keep this tag; Commands.Screen finds the grid's blocks by it.
        game.block.tag = "block";
        blockcontroll block = game.block.AddComponent<blockcontroll>();
        block.blocktext = game.block.AddComponent<Text>();
        block.blocksprite = Picture(game.block, "block");
        // Both drag and Screen convert between grid cells and positions with this 0.1 step.
        game.blocksize = new Vector2(0.1f, 0.1f);
        // None of these colours equals white or the grey in Commands.Screen, so a block drawn in
        // any of them prints in brackets.
        game.colormas = new[] { new Color(1, 0.6f, 0.6f, 1), new Color(0.6f, 1, 0.6f, 1), new Color(0.6f, 0.6f, 1, 1), new Color(1, 1, 0.5f, 1) };
        game.leveltext = Label("level");
        game.text = Label("words");
        game.endwordtext = Label("found");
        game.diftext = Label("difficulty");
        game.timetext = Label("timer", null, false);
        game.helpscount = Label("hints", null, false);
        // These arrays hold the same label objects created above, not copies.
        game.mainobject = new[] { game.timetext.gameObject, game.helpscount.gameObject };
        game.multiplayerobject = new[] { game.leveltext.gameObject, game.diftext.gameObject };
        game.endgame = Object("endgame", null, false);
        game.endgametext = Label("endgametext", game.endgame);
        // Success and timeout are inactive themselves and sit under the inactive endgame, so both
        // must be activated before they show.
        game.Success = Object("Success", game.endgame, false);
        Picture(game.Success, "next level");
        game.timeout = Object("timeout", game.endgame, false);
        Picture(game.timeout, "try again");
        errormassage error = Object("ERROR", null, false).AddComponent<errormassage>();
        // The message label is a child of ERROR, so it shows only while ERROR is active.
        error.asd = Label("message", error.gameObject);
        game.ERROR = error.gameObject;
        endmultigamescript end = Object("endgame_multiobject", null, false).AddComponent<endmultigamescript>();
        end.toptext = Label("result", end.gameObject);
        end.bottomtext = Label("score", end.gameObject);
        end.color = new[] { new Color(0, 0.8f, 0, 1), new Color(0.8f, 0, 0, 1) };
        game.endgame_multiobject = end.gameObject;
        game.serch = Object("serch", null, false);
        Picture(game.serch, "searching");
        // The spinner is active itself but stays hidden and asleep until its inactive parent is
        // activated.
        rotate spinner = Object("spinner", game.serch).AddComponent<rotate>();
        spinner.k = 1;
        spinner.b = 9;
        Picture(spinner.gameObject, "spinner");
    }
}
