/*
 * Runs a word-search puzzle on an n by n letter grid. LoadLevel reads a level text resource,
 * builds the grid from copies of a block template, and stores the hidden words as ordered cell
 * paths. Update lets the player drag a path of adjacent cells, which findword checks against that
 * word list. Every found or revealed word passes through updateTEXT, which redraws the remaining
 * words and the counter and ends the round when none are left. Single-player rounds count down
 * through Timer, while multiplayer rounds share a level number and progress through 8-byte
 * real-time messages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System;
using ChartboostSDK;

public class GameController : MonoBehaviour
{
    public GameObject ERROR;
    public GameObject block;
    public GameObject endgame;
    public GameObject timeout;
    public GameObject Success;
    /// <summary>
    /// Grid components indexed [row, column], that is [y, x], filled by LoadLevel.
    /// </summary>
    blockcontroll[,] blockmas;
    public Vector2 start;
    public int n;//размер поля n*n
    public Vector2 blocksize;
    public Color[] colormas;
    int color;
    /// <summary>
    /// Parallel to blockmas; true means the cell is free to be added to a path, false means it is
    /// in the current drag or already belongs to a found word.
    /// </summary>
    bool[,] enable;
    /// <summary>
    /// Column and row of the cell under the pointer, written by Getblock and restored by Update
    /// when a move is rejected.
    /// </summary>
    int x, y;
    public int nword;
    /// <summary>
    /// Remaining words, each an ordered list of cells where Key is the column and Value is the row;
    /// found words are removed, so Count reaching zero ends the round.
    /// </summary>
    public List<List<KeyValuePair<int, int>>> masword;
    public Text leveltext;
    public Text text;
    public Text endwordtext;
    public Text helpscount;
    public Text timetext;
    public Text diftext;
    public Text endgametext;
    /// <summary>
    /// Cells of the current drag in order, with Key as the column and Value as the row.
    /// </summary>
    public List<KeyValuePair<int, int>> histor;
    int time;
    /// <summary>
    /// Holds blocksize and start as set in the Inspector, so each LoadLevel recomputes the layout
    /// from them instead of adding to the previous level's values.
    /// </summary>
    float[] bufferstartvalues;
    /// <summary>
    /// Seconds per difficulty index; the -1 entry makes Timer show "--:--" and stop, so that
    /// difficulty has no limit.
    /// </summary>
    int[] buffertime;
    public GameObject[] mainobject;
    public GameObject[] multiplayerobject;
    public int multilevel;
    public bool restartasked;
    MultiplayerListener vsListener;
    public GameObject endgame_multiobject;
    public GameObject serch;

    private static GameController _instance;
    public static GameController i
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// Sets the static instance read through i, activates the Play Games platform and keeps the
    /// screen awake during play.
    /// </summary>
    void Awake()
    {
        PlayGamesPlatform.Activate();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        vsListener = new MultiplayerListener();
        _instance = this;
    }

	// Use this for initialization
	void Start ()
    {
        histor = new List<KeyValuePair<int, int>>();
        bufferstartvalues = new float[4];
        buffertime = new int[4];
        // The extra second is consumed by the first Timer call, which runs at once and decrements
        // before displaying, so 61 shows as 01:00.
        buffertime[0]= 1 * 60+1;
        buffertime[1] = 4 * 60 + 1;
        buffertime[2] = 15 * 60 + 1;
        buffertime[3] = -1;
        bufferstartvalues[0] = blocksize.x;
        bufferstartvalues[1] = blocksize.y;
        bufferstartvalues[2] = start.x;
        bufferstartvalues[3] = start.y;
        color = UnityEngine.Random.Range(0, colormas.Length);
        if (!glob.i.multiplayer)
        {
            for (int i = 0; i < mainobject.Length; i++)
            {
                mainobject[i].SetActive(true);
            }
            // Language values above 1 select English texts; 0 and 1 select Russian, here and in
            // every other language check below.
            if (glob.i.language > 1)
                diftext.text = "Difficulty: ";
            else diftext.text = "Сложность: ";
            // Difficulty d shows a (d+1)*5 grid size, e.g. difficulty 1 gives "10x10".
            diftext.text += ((glob.i.difficulty + 1)*5).ToString() + "x" + ((glob.i.difficulty + 1) * 5).ToString();
            helpscount.text = glob.i.helps.ToString();
            Randomlevel();
        }
        else
        {
            serch.SetActive(true);
            for (int i = 0; i < multiplayerobject.Length; i++)
            {
                multiplayerobject[i].transform.position = new Vector2(0, multiplayerobject[i].transform.position.y);
            }
            if (Social.localUser.authenticated)
                PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1, 1, (uint)glob.i.language, vsListener);
        }
        glob.i.banner = 5;
	}

    /// <summary>
    /// Runs only when a help remains and a word is still hidden; it calls savehelp(-1), reveals a
    /// word and refreshes the counter.
    /// </summary>
    public void helpbutton()
    {
        if (glob.i.helps>0 && masword.Count>0)
        {
            glob.i.savehelp(-1);
            help();
            helpscount.text = glob.i.helps.ToString();
        }
    }
    public void chartboost()
    {
        Chartboost.showMoreApps(CBLocation.Default);
    }

    public void Randomlevel()
    {
        glob.i.trybigbanner();
        LoadLevel(glob.i.getlevel());
    }

    public void backbutton()
    {      
            if (glob.i.multiplayer)
                PlayGamesPlatform.Instance.RealTime.LeaveRoom();
            else
                exit();
    }

    public void exit()
    {
        Application.LoadLevel("Menu");
    }

    /// <summary>
    /// Reveals the first remaining word, which is random because LoadLevel shuffles the list, by
    /// colouring and locking its cells, then removes it and refreshes the display like a found
    /// word.
    /// </summary>
    bool help()
    {
        if (masword.Count > 0)
        {
            for (int j = 0; j < masword[0].Count; j++)
            {
                blockmas[masword[0][j].Value, masword[0][j].Key].Anable(colormas[color]);
                enable[masword[0][j].Value, masword[0][j].Key] = false;
            }
            masword.RemoveAt(0);
            updateTEXT();
            return true;
        }
        return false;
    }

    void Update()
    {
        // Input is ignored while an end panel or the opponent search panel is shown.
        if (!endgame.activeSelf && !endgame_multiobject.activeSelf && !serch.activeSelf)
        {
            if (Input.GetButtonDown("Fire1"))
            {

            }
            if (Input.GetButton("Fire1"))
            {
                int oldx = x;
                int oldy = y;
               Getblock(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                // A move is taken only inside the grid and only onto a cell sharing an edge with
                // the previous one (Manhattan distance 1), or onto any cell when no path has
                // started; otherwise x and y go back to the previous cell.
                if (x < n && x >= 0 && y < n && y >= 0)
                    if (Mathf.Abs(oldx - x) + Mathf.Abs(oldy - y) == 1 || histor.Count == 0)
                    {
                        if (enable[y, x])
                        {
                            histor.Add(new KeyValuePair<int, int>(x, y));
                            blockmas[y, x].Anable(colormas[color]);
                            enable[y, x] = false;
                        }
                        else
                        {
                            // Moving back onto the second-to-last path cell undoes the last step:
                            // that cell is uncoloured, freed and dropped from histor. Any other
                            // locked cell is refused.
                            if (histor.Count > 1 && histor[histor.Count - 2].Value == y && histor[histor.Count - 2].Key == x)
                                {
                                    x = histor[histor.Count - 2].Key;
                                    y = histor[histor.Count - 2].Value;
                                    blockmas[histor[histor.Count - 1].Value, histor[histor.Count - 1].Key].Disable();
                                    enable[histor[histor.Count - 1].Value, histor[histor.Count - 1].Key] = true;
                                    histor.RemoveAt(histor.Count - 1);
                                }
                                else { x = oldx; y = oldy; }
                        }
                    }
                    else { x = oldx; y = oldy; }
                else { x = oldx; y = oldy; }
            }
        
            if (Input.GetButtonUp("Fire1"))
            {
                // A released path that matches no word has all its cells uncoloured and freed; a
                // matching path keeps its colour and stays locked.
                if (!findword())
                {
                    for (int i = 0; i < histor.Count; i++)
                    {
                        blockmas[histor[i].Value, histor[i].Key].Disable();
                        enable[histor[i].Value, histor[i].Key] = true;
                    }
                }
                else {
                    updateTEXT();
                }
                histor.Clear();
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
                PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        }
    }

    /// <summary>
    /// Finds and removes the first remaining word whose cells equal the drag path in the same
    /// order, so dragging a word backwards does not match.
    /// </summary>
    bool findword()
    {
        if (histor.Count == 0) return false;
        for (int i = 0; i < masword.Count; i++)
        {
            if (IsEqual(masword[i], histor))
            {
                masword.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    bool IsEqual(List<KeyValuePair<int,int>> a, List<KeyValuePair<int, int>> b)
    {
        if (a.Count != b.Count) return false;
        for (int i = 0; i < a.Count; i++)
        {
            if (a[i].Key != b[i].Key || a[i].Value!=b[i].Value)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Converts a world point to grid indices, with start as the centre of cell (0,0). Example:
    /// width 1, start.x -2, point -1.4 gives floor(-1.4+0.5+2) = 1.
    /// </summary>
    void Getblock(Vector2 position)
    {
        x = Mathf.FloorToInt((position.x + blocksize.x / 2 - start.x) / blocksize.x);
        y = Mathf.FloorToInt((position.y + blocksize.y / 2 - start.y) / blocksize.y);
    }

    void LoadLevel(int level)
    {
        // Multiplayer always uses difficulty folder 1 and scale; single player uses the saved
        // difficulty.
        int dif = 1;
        // A new level clears any pending restart request from the opponent.
        restartasked = false;
        if (!glob.i.multiplayer)
        {
            endgame.SetActive(false);
            Success.SetActive(false);
            timeout.SetActive(false);
            CancelInvoke("Timer");
            time = buffertime[glob.i.difficulty];
            InvokeRepeating("Timer", 0, 1);
            if (glob.i.language>1)
                leveltext.text = "Level: ";
            else leveltext.text = "Уровень: ";
            leveltext.text += level.ToString();
            dif = glob.i.difficulty;
        }
        else
        { endgame_multiobject.SetActive(false); }
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("block");

        for (int i = 0; i < blocks.GetLength(0); i++)
        {
            Destroy(blocks[i]);
        }
        // Resource path is language/difficulty/levelN. Its tokens, split on spaces and newlines,
        // are n, then n*n letters row by row, then one token per word.
        TextAsset bindata = Resources.Load(glob.i.language.ToString() +"/"+ dif.ToString() + "/level" + level.ToString()) as TextAsset;
        string[] data = bindata.text.Split(new char[] { ' ', '\n' });
        n = int.Parse(data[0]);
        // Blocks shrink as difficulty grows, e.g. difficulty 1 gives scale 0.78.
        block.transform.localScale = new Vector3(1.56f / (dif + 1), 1.56f / (dif + 1), 1);
        enable = new bool[n, n];
        blockmas = new blockcontroll[n, n];
        histor.Clear();
        blocksize.x = bufferstartvalues[0];
        blocksize.y = bufferstartvalues[1];
        start.x = bufferstartvalues[2];
        start.y = bufferstartvalues[3];
        // Cell pitch is the Inspector gap plus the rendered block size at the new scale.
        blocksize += (Vector2)block.GetComponent<Renderer>().bounds.size; 
        // Centres the grid on the original start. Example: n 5, pitch 1, start.x 0 moves start.x
        // to -2, so the columns sit at -2 to 2.
        start.x -= (n-1) * blocksize.x / 2;
        start.y -= (n - 1) * blocksize.y / 2;
        for (int i=0;i<n;i++)
        {
            for (int j=0;j<n;j++)
            {
                enable[i, j] = true;
                // The one template object is moved and configured for each cell, and Instantiate
                // copies it in that state; disablecolor alternates in a checkerboard.
                block.transform.position = new Vector2(start.x+j*blocksize.x, start.y+i*blocksize.y);
                block.GetComponent<blockcontroll>().letter=data[i*n+j+1];
                if ((i%2 +j%2)==1)
                    block.GetComponent<blockcontroll>().disablecolor=true;
                else block.GetComponent<blockcontroll>().disablecolor = false;
                blockmas[i, j] = Instantiate(block).GetComponent<blockcontroll>();
            }
        }
        masword = new List<List<KeyValuePair<int, int>>>();
        // Reads the tokens after the letters but stops one token before the end of data, so the
        // final token is never parsed as a word.
        for (int i=0;i<data.Length-n*n-2; i++)
        {
            string buffer = data[n * n + 1 + i];
            masword.Add(new List<KeyValuePair<int, int>>());
            for (int j = 0; j < buffer.Length; j+=4)
            {
                // Each word token is groups of four digits, column then row, 1-based. Example:
                // "0302" becomes column 2, row 1.
                masword[i].Add(new KeyValuePair<int, int> (int.Parse(buffer.Substring(j, 2))-1, int.Parse(buffer.Substring(j + 2, 2))-1));
            }            
        }
        nword = masword.Count;
        // Fisher-Yates shuffle; Random.Range with ints excludes the upper bound, so j runs from i
        // to Count-1.
        for (int i = 0; i < masword.Count; ++i)
        {
            int j = UnityEngine.Random.Range(i, masword.Count);
            List<KeyValuePair<int, int>> tmp = masword[i];
            masword[i] = masword[j];
            masword[j] = tmp;
        }
        updateTEXT();
    }

    void updateTEXT()
    {
        // In multiplayer, every update sends the number of words found so far as message code 1.
        if (glob.i.multiplayer)
            SendMessage(1, nword-masword.Count);
        string buffer = string.Empty;
        for (int i=0; i<masword.Count; i++)
        {
            for (int j=0; j < masword[i].Count; j++)
            {
                // Rebuilds each remaining word from the letters on its cells, separated by spaces.
                buffer+=blockmas[masword[i][j].Value, masword[i][j].Key].letter;
            }
            buffer += " ";
        }
        text.text= buffer.ToUpper();
        if (glob.i.language>1)
            endwordtext.text = "WORDS\n";
        else endwordtext.text = "СЛОВА\n";
        endwordtext.text += (nword-masword.Count).ToString() + "/" + nword.ToString();
        // Moves to the next palette colour, wrapping to 0, so the next word gets a different
        // colour.
        color++;
        if (color==colormas.Length)
            color=0;
        if (masword.Count==0)
        {
            if (glob.i.multiplayer)
                endmultigame();
            else
            {
                CancelInvoke("Timer");
                endgame.SetActive(true);
                Success.SetActive(true);
                if (glob.i.language > 1)
                    endgametext.text = "Success!";
                else endgametext.text = "Отлично!";
                // The leaderboard id depends on difficulty, and the score is the current level
                // from glob.
                GameObject.FindGameObjectWithTag("google").GetComponent<Gartera.GoogleLeaderboards>().UpdateLeaderboard("Score" + glob.i.difficulty, glob.i.getlevel());
                GameObject.FindGameObjectWithTag("google").GetComponent<Gartera.GoogleAchievements>().UpdateAchievements("score", glob.i.getlevel());
                glob.i.savelevel();
                glob.i.savehelp(1);
                helpscount.text = glob.i.helps.ToString();
            }
        }
    }

    /// <summary>
    /// Called once a second while a single-player round runs; a negative time means no limit, and
    /// reaching 0 ends the round as a timeout.
    /// </summary>
    void Timer()
    {
        if (time < 0)
        {
            timetext.text = "--:--";
            CancelInvoke("Timer");
        }
        else
        {
            if (time> 0)
            {
                time--;
                timetext.text = (time / 60).ToString("D2") + ":" + (time % 60).ToString("D2");
            }
            else
            {
                CancelInvoke("Timer");
                timeout.SetActive(true);
                endgame.SetActive(true);
                if (glob.i.language > 1)
                    endgametext.text = "Time Out";
                else endgametext.text = "Время вышло";
            }
        }
    }
    /// <summary>
    /// Packs two ints into 8 bytes and sends them reliably to all peers. Codes: 0 is the level
    /// number, 1 is words found, 2 is round over, 3 is a restart request.
    /// </summary>
    public void SendMessage(int kod, int words)
    {
        byte[] message = new byte[8];
        int[] data = {kod, words};
        Buffer.BlockCopy(data, 0, message, 0, message.Length);
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, message);
    }

    /// <summary>
    /// Reads the two ints back in the same layout and acts on the code: 0 loads the given level, 1
    /// shows the opponent's found count, 2 ends the round, 3 records a restart request.
    /// </summary>
    public void GetMessage(byte[] data)
    {
        int[] mas = new int[2];
        for (int i = 0; i < 2; i++)
            mas[i] = BitConverter.ToInt32(data, i * 4);
        if (mas[0] == 0)
        { multilevel = mas[1]; LoadLevel(multilevel); }
        if (mas[0] == 1)
        { 
            if(glob.i.language>1)
                diftext.text = "WORDS: "; 
            else diftext.text = "СЛОВ: ";
            diftext.text += mas[1].ToString(); 
        }
        if (mas[0] == 2)
        { endmultigame(); }
        if (mas[0] == 3)
        { restartasked = true; }
    }

    public void StartMultiGame()
    {
        // Picks a level from 1 to 999 and sends it before loading, so both players get the same
        // grid.
        multilevel = UnityEngine.Random.Range(1, 1000);
        SendMessage(0, multilevel);
        LoadLevel(multilevel);
    }

    /// <summary>
    /// The second player to press restart starts the new game. The first only sends code 3, which
    /// sets restartasked on the other side.
    /// </summary>
    public void restartmultigame()
    {
        if (restartasked)
        {
            StartMultiGame();
        }
        else
        {
            SendMessage(3, 0);
        }
    }

    public void endmultigame()
    {
        endgame_multiobject.SetActive(true);
        // Only the player who cleared every word sends code 2; a player receiving it with words
        // left shows the panel without echoing it back.
        if (masword.Count == 0)
        {
            SendMessage(2, 0);
        }
    }

    /// <summary>
    /// Leaves the real-time room when the app resumes from a pause.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        }
    }
}
