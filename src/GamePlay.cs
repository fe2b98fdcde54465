/*
 * Runs one letter-swap grid puzzle. LoadLevel parses a level's XML into a flat list of cells and
 * lays out pooled PlaceController tiles row by row, with borders on the grid edge and next to type
 * b cells. It then either scrambles the misplaced letters or restores the previous arrangement
 * from PlayerPrefs. MouseDown and MouseUp turn taps into selecting one tile and swapping it with a
 * second, charging swapFee when neither tile ends on its answer. After each swap or hint the
 * arrangement is saved, and ChekEnd calls Win once every letter cell is correct. The static
 * isplaying flag gates input between LoadLevel and Win.
 */
using Dalsaza.Client.Sound;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using Dalsaza.Tool.ObjectPool;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using static CameraT;
using static Dalsaza.SpecialData;
using Newtonsoft.Json;

public class GamePlay : StateBase
{
    //------>[Settings]
    [Header("-> Camera")]
    public CameraT camera;
    [Header("-> Level")]
    public TextAsset levelData;
    /// <summary>
    /// Passed to GameManager.Win when the puzzle is solved; LoadLevel sets it for each level.
    /// </summary>
    private CurrencyManager.CurrencyNeeded reward;
    /// <summary>
    /// These are only defaults: LoadPuzzle overwrites both from the XML's rows and cols attributes
    /// before any tiles are laid out.
    /// </summary>
    public int row = 4;
    public int colum = 4;
    /// <summary>
    /// A clue cell holding two clues, each with its own direction. LoadPuzzle fills it by reading
    /// the same attribute names directly, not through XmlSerializer.
    /// </summary>
    [System.Serializable]
    [XmlRoot(ElementName = "q2")]
    public class Q2
    {
        [XmlAttribute(AttributeName = "topQ")]
        public string TopQ;
        [XmlAttribute(AttributeName = "topDir")]
        public string TopDir;
        [XmlAttribute(AttributeName = "bottomQ")]
        public string BottomQ;
        [XmlAttribute(AttributeName = "bottomDir")]
        public string BottomDir;
    }

    /// <summary>
    /// A clue cell holding a single clue text and its direction.
    /// </summary>
    [System.Serializable]
    [XmlRoot(ElementName = "q1")]
    public class Q1
    {
        [XmlAttribute(AttributeName = "q")]
        public string Q;
        [XmlAttribute(AttributeName = "dir")]
        public string Dir;
    }

    [System.Serializable]
    public class SavedClas
    {
        public List<string> words;
    }

    public enum Arrow
    {
        left,
        down,
    }

    /// <summary>
    /// Each cell's kind comes from its XML element name. Only type a cells hold a letter that is
    /// shuffled, saved and checked, and a tile next to a type b cell gets a border on that side.
    /// </summary>
    public enum Type
    {
        q1,
        q2,
        a,
        b,
    }

    /// <summary>
    /// Which field is filled depends on type: Letter for a, q1 or q2 for those clue kinds, and none
    /// for b.
    /// </summary>
    [System.Serializable]
    public class Cell
    {
        public Type type;
        public string Letter;
        public Q1 q1;
        public Q2 q2;
    }

    /// <summary>
    /// Cells in XML order, read row-major, so index v = row * colum + column. This matches the
    /// tile's index in activePlace.
    /// </summary>
    public List<Cell> table = new List<Cell>();
    public List<PlaceController> activePlace = new List<PlaceController>();
    /// <summary>
    /// World spacing between tile centers. The tile at row i, column j sits at pivot + (size.x * j,
    /// size.y * i), so with 0.5 the tile at row 1, column 2 is at pivot + (1, 0.5).
    /// </summary>
    public Vector2 size = new Vector2(0.5f, 0.5f);
    public PlaceController selected;
    [Header("-> Shower")]
    public ObjectPool<PlaceController> poolPlace;
    public Vector2 pivot;
    /// <summary>
    /// Viewport position at the press, compared on release to tell a tap from a drag.
    /// </summary>
    private Vector2 cashClick;
    /// <summary>
    /// Tiles under the pointer at press and at release; a tap counts only when both are the same
    /// tile.
    /// </summary>
    private PlaceController cashSeleceted;
    private PlaceController cashSeleceted2;
    private Vector2 PosClick;
    /// <summary>
    /// Number of tiles the last LoadLevel laid out, equal to row * colum; most loops use this
    /// rather than activePlace.Count.
    /// </summary>
    private int activePlaceCount;
    private bool isEnd;
    /// <summary>
    /// Static, so every instance shares it. LoadLevel sets it, Win clears it, and the input
    /// handlers check it first.
    /// </summary>
    internal static bool isplaying;
    /// <summary>
    /// Stored per object name and read as true when never stored, so a level's first load shuffles.
    /// LoadLevel clears it after saving, and Win sets it again so the next load starts over.
    /// </summary>
    public bool resetCash { 
        get {
            return PlayerPrefs.GetInt("ResetCash" + name, 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("ResetCash" + name, value ? 1 : 0);
        }
    }

    public CurrencyManager.CurrencyNeeded swapFee;
    public bool selectPowerUp;

    /// <summary>
    /// Pointer position in world and viewport space, recomputed on every read.
    /// </summary>
    public Vector2 worldPos => Camera.main.ScreenToWorldPoint(Input.mousePosition);
    public Vector2 viewPos => Camera.main.ScreenToViewportPoint(Input.mousePosition);
    public Config config;
    public HUD hud;
    public void Awake()
    {
        poolPlace.Init();
        // Passing true lets this find a HUD whose object is inactive.
        hud = FindObjectOfType<HUD>(true);
    }

    private void Update()
    {
        if (!isplaying)
        {
            return;
        }
    }

    internal bool pause;
    //  --->[Load]
    public void LoadLevel(TextAsset _level,CurrencyManager.CurrencyNeeded _reward)
    {
        gameObject.SetActive(true);
        GameManager.gamePlay = this;

        // A reload while power-up 2 is armed disarms it and gives its price back.
        if (selectPowerUp)
        {
            ShowSelected_P2();
        }
        reward = _reward;
        isplaying = true;
        poolPlace.HideAll();
        activePlace.Clear();
        
        levelData = _level;
        // Must run before the loop: it replaces table and sets row and colum, and the loop assumes
        // table holds at least row * colum cells.
        LoadPuzzle();
        camera.ResetMinMax();
        int tableSize = table.Count;
        int v = 0;
        activePlaceCount = 0;
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < colum; j++)
            {
                activePlace.Add(poolPlace.EmptyObject);
                // Index v = i * colum + j keeps table[v] and activePlace[v] aligned. Each tile's
                // position also widens the camera bounds reset above.
                activePlace[v].Init(table[v], new Vector2(pivot.x + (size.x * j), pivot.y + (size.y * i)));
                camera.SetMinMax(activePlace[v].transform.position);

                // The first four checks border the outer edge. With colum 4 and 16 cells, v 4 gets
                // Left, v 7 gets Right, v 0 to 3 get Up, and v 12 to 15 get Down.
                if (v % colum == 0)
                {
                    activePlace[v].SetBorder(PlaceController.Arrow.Left);
                }

                if (v % colum == colum - 1)
                {
                    activePlace[v].SetBorder(PlaceController.Arrow.Right);
                }

                if (v < colum)
                {
                    activePlace[v].SetBorder(PlaceController.Arrow.Up);
                }

                if (v >= tableSize - colum)
                {
                    activePlace[v].SetBorder(PlaceController.Arrow.Down);
                }

                // The remaining checks border any side that faces a type b cell. With colum 4,
                // tile 5 looks at table[4], table[1], table[9] and table[6].
                if (v > 0 && table[v - 1].type == Type.b)
                {
                    activePlace[v].SetBorder(PlaceController.Arrow.Left);
                }

                if (v + 1 > colum)
                {
                    if (table[v - colum].type == Type.b)
                    {
                        activePlace[v].SetBorder(PlaceController.Arrow.Up);
                    }
                }
                if (v + colum < tableSize)
                {
                    if (table[v + colum].type == Type.b)
                    {
                        activePlace[v].SetBorder(PlaceController.Arrow.Down);
                    }
                }

                if(v + 1 < tableSize)
                {
                    if (table[v + 1].type == Type.b)
                    {
                        activePlace[v].SetBorder(PlaceController.Arrow.Right);
                    }
                }


                v++;
                activePlaceCount++;
            }
        }

        // A fresh start scrambles the wrong letters; otherwise the arrangement written by SaveData
        // is restored.
        if (resetCash)
        {
            Shuffle();
        }
        else
        {
            LoadData();
        }


        // If the shown letters are not a rearrangement of the answers, the wrong tiles are
        // refilled from their own answers. Shuffle always yields such a rearrangement, and the
        // result is saved either way.
        if (!CheckTrue())
        {
            Shuffle();
        }
        SaveData();

        // Cleared so the next load of this level restores the saved arrangement instead of
        // scrambling.
        resetCash = false;

        camera.SetPos();
        // This may call Win at once if every letter already sits on its answer.
        ChekEnd();
        selected = cashSeleceted = cashSeleceted2 = null;

        Singleton<TutorialManager>.Instance.Next(Tutorial.Starter);
        Singleton<SoundController>.Instance.Play(Sound.Sfx.Start_Level);
        GameManager.rate.Show();
    }




    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    [ContextMenu("Load")]
    private void LoadPuzzle()
    {
        table = new List<Cell>();
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(levelData.text);
        XmlNode root = doc.SelectSingleNode("p");
        colum = int.Parse(root.Attributes["cols"].Value);
        row = int.Parse(root.Attributes["rows"].Value);

        foreach (XmlNode _node in doc.DocumentElement.ChildNodes)
        {
            if (_node.Name == "a")
            {
                Cell c = new Cell();
                c.type = Type.a;
                // InnerText holds the answer; later code reads only its first character.
                c.Letter = _node.InnerText;
                table.Add(c);
            }

            if (_node.Name == "q1")
            {
                Cell c = new Cell();
                c.type = Type.q1;
                Q1 q1 = new Q1();
                q1.Q = _node.Attributes["q"].Value;
                q1.Dir = _node.Attributes["dir"].Value;
                c.q1 = q1;
                table.Add(c);
            }

            if (_node.Name == "q2")
            {
                Cell c = new Cell();
                c.type = Type.q2;
                Q2 q2 = new Q2();
                q2.TopQ = _node.Attributes["topQ"].Value;
                q2.TopDir = _node.Attributes["topDir"].Value;
                q2.BottomQ = _node.Attributes["bottomQ"].Value;
                q2.BottomDir = _node.Attributes["bottomDir"].Value;
                c.q2 = q2;
                table.Add(c);
            }

            if (_node.Name == "b")
            {
                Cell c = new Cell();
                c.type = Type.b;
                table.Add(c);
            }


        }
    }

    public void Shuffle()
    {
        List<PlaceController> wrongPlaces = new List<PlaceController>();
        List<PlaceController> letterPool = new List<PlaceController>();
        for (int i = 0; i < activePlace.Count; i++)
        {
            if (activePlace[i].cell.type == Type.a)
            {
                if (activePlace[i].cell.Letter != activePlace[i].nowchar)
                {
                    wrongPlaces.Add(activePlace[i]);
                    letterPool.Add(activePlace[i]);
                }
            }
        }

        for (int i = 0, count = wrongPlaces.Count; i < count; i++)
        {
            int index = Random.Range(0, letterPool.Count);
            wrongPlaces[i].SetNowValue(letterPool[index].cell.Letter, false);
            letterPool.RemoveAt(index);
        }

    }

    /// <summary>
    /// Reusable buffer holding one character per letter tile, in grid order.
    /// </summary>
    private List<char> savedCash = new List<char>();
    public void SaveData()
    {
        savedCash.Clear();
        for (int i = 0; i < activePlaceCount; i++)
        {
            if (activePlace[i].cell.type == Type.a)
            {
                savedCash.Add(activePlace[i].nowchar[0]);
            }
        }


        PlayerPrefs.SetString("SavedData" + name, JsonConvert.SerializeObject(savedCash));
    }

    public void LoadData()
    {
        savedCash.Clear();
        savedCash.AddRange(JsonConvert.DeserializeObject<List<char>>(PlayerPrefs.GetString("SavedData" + name)));
        int v = 0;
        for (int i = 0; i < activePlaceCount; i++)
        {
            if (activePlace[i].cell.type == Type.a)
            {
                activePlace[i].SetNowValue(savedCash[v].ToString(), false);
                v++;
            }
        }
    }

    internal void Continue()
    {

    }

    public void Win()
    {
        // Clearing isplaying stops further input until the next LoadLevel.
        isplaying = false;
        resetCash = true;
        GameManager.Win(reward);
        Singleton<TutorialManager>.Instance.End();
        Singleton<SoundController>.Instance.Play(Sound.Sfx.Win);
        Singleton<SoundController>.Instance.Play(Sound.Sfx.Win_2);
    }

    //------>[Ended]

    /// <summary>
    /// The boosters were paid on the pre-level page, so neither takes a power-up's price here.
    /// </summary>
    internal void SetBooster(bool booster_01, bool booster_02)
    {
        // Booster 1 fixes a random wrong tile at once, and booster 2 arms the tap-to-reveal mode.
        if (booster_01)
        {
            PowerUp_01();
        }
        if (booster_02)
        {
            selectPowerUp = true;
            hud.SetPowerUpObj(true);
        }
    }
    //  --->[Core]
    public bool CheckTrue()
    {
        List<char> nowLetters = new List<char>();
        List<char> answerLetters = new List<char>();
        for (int i = 0; i < activePlaceCount; i++)
        {
            if (activePlace[i].cell.type == Type.a)
            {
                nowLetters.Add(activePlace[i].nowchar[0]);
                answerLetters.Add(activePlace[i].cell.Letter[0]);
            }
        }


        for (int i = answerLetters.Count - 1; i > -1; i--)
        {
            for (int d = nowLetters.Count - 1; d > -1; d--)
            {
                if (answerLetters[i] == nowLetters[d])
                {
                    answerLetters.RemoveAt(i);
                    nowLetters.RemoveAt(d);
                    break;
                }
            }
        }

        if (nowLetters.Count == 0 && answerLetters.Count == 0)
        {
            print("------> Done");
            return true;
        }
        else
        {
            print("------> Missing Char");
            return false;
        }
    }

    public void MouseDown()
    {
        if (!isplaying)
        {
            return;
        }
        // Remembers which tile was under the pointer, and where, for MouseUp to compare.
        cashSeleceted = FindClick();
        cashClick = viewPos;
    }

    public void MouseUp()
    {
        if (!isplaying)
        {
            return;
        }

        if (cashSeleceted == null)
        {
            return;
        }
        cashSeleceted2 = FindClick();
        if (cashSeleceted != cashSeleceted2)
        {
            return;
        }

        // Viewport units run from 0 to 1 across the screen, so moving more than a tenth of it
        // cancels the tap.
        if (Vector2.Distance(cashClick, viewPos) > 0.1f)
        {
            cashSeleceted = null;
            return;
        }

        // The first tap selects a tile. If power-up 2 is armed, the tap instead reveals that
        // tile's answer and disarms the power-up, leaving nothing selected.
        if (selected == null)
        {
            selected = cashSeleceted;
            cashSeleceted = cashSeleceted2 = null;

            if (selectPowerUp)
            {
                ShowTruePlace(selected);
                selected = cashSeleceted = cashSeleceted2 = null;
                OffPowerUp_02();
            }
            else
            {
                selected.Select(true);
                Singleton<TutorialManager>.Instance.Next(Tutorial.MouseDown);
                Singleton<SoundController>.Instance.Play(Sound.Sfx.Tap);
            }
        }
        else if(selected == cashSeleceted)
        {
            selected.Select(false);
            selected = cashSeleceted = cashSeleceted2 = null;
            Singleton<SoundController>.Instance.Play(Sound.Sfx.Tap);
        }
        else if(swapFee.Available)
        {
            selected.Select(false);
            Swap(selected, cashSeleceted);
            if(!selected.isTrue && !cashSeleceted.isTrue) {
                swapFee.Use();
                Singleton<TutorialManager>.Instance.Next(Tutorial.WaitFasle);
                Singleton<SoundController>.Instance.Play(Sound.Sfx.False);
            }
            else
            {
                Singleton<TutorialManager>.Instance.Next(Tutorial.False);
                Singleton<SoundController>.Instance.Play(Sound.Sfx.True);
            }
            selected = cashSeleceted = cashSeleceted2 = null;
            // Saved after every swap so a reload restores the arrangement.
            SaveData();
            ChekEnd();
            Singleton<TutorialManager>.Instance.Next(Tutorial.MouseUp);
        }
        else
        {
            print("Nooo Money");
            // The message's confirm action opens the shop.
            MessageController.instance.Show("سکه کافی نداری!", GameManager.shop.Show, true, () => { });
        }
    }

    public PlaceController FindClick()
    {
        PosClick = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        for (int i = 0; i < activePlaceCount; i++)
        {
            if (activePlace[i].OverlabPoint(PosClick))
            {
                return activePlace[i];
            }
        }

        return null;
    }

    public void Swap(PlaceController _place01, PlaceController _Place02)
    {
        string buf = _place01.nowchar;
        _place01.SetNowValue(_Place02.nowchar);
        _Place02.SetNowValue(buf);
    }

    public void ChekEnd()
    {
        isEnd = true;
        for (int i = 0; i < activePlaceCount && isEnd; i++)
        {
            if (activePlace[i].cell.type == Type.a)
            {
                isEnd = activePlace[i].isTrue;
            }
        }

        if (isEnd)
        {
            Win();
            print("---------> End");
        }
    }

    public IEnumerator ShowPowerUp_01()
    {
        List<PlaceController> falsePalces = new List<PlaceController>();
        for (int i = 0; i < activePlaceCount; i++)
        {
            if (activePlace[i].cell.type == Type.a)
            {
                if (!activePlace[i].isTrue)
                {
                    falsePalces.Add(activePlace[i]);
                }
            }
        }

        if (falsePalces.Count <= 0)
        {
            yield break;
        }

        int index = Random.Range(0, falsePalces.Count);
        StartCoroutine(camera.WatchPos(falsePalces[index].transform.position, 0.3f));
        yield return new WaitForSeconds(0.5f);
        ShowTruePlace(falsePalces[index]);
    }

    public void ShowTruePlace(PlaceController _place)
    {
        int v = -1;
        for (int i = 0, count = activePlace.Count; i < count && v == -1; i++)
        {
            if (!activePlace[i].isTrue)
            {
                if (activePlace[i].nowchar == _place.cell.Letter)
                {
                    v = i;
                }
            }
        }

        if (v == -1)
        {
            return;
        }

        Swap(activePlace[v], _place);
        SaveData();
        ChekEnd();
    }


    public void PowerUp_01()
    {
        StartCoroutine(ShowPowerUp_01());
    }

    public void ShowSelected_P2()
    {
        if (selectPowerUp)
        {
            OffPowerUp_02();
            CurrencyManager.Instance.AddCurrency(config.pricePowerUp_02);
            return;
        }
        if (GameManager.level.config.pricePowerUp_02.Available)
        {
            if (selected)
            {
                selected.Select(false);
                ShowTruePlace(selected);
                selected = null;
                cashSeleceted = cashSeleceted2 = null;
            }
            else
            {
                selectPowerUp = true;
                hud.SetPowerUpObj(true);
            }
            GameManager.level.config.pricePowerUp_02.Use();
        }
        else
        {
            GameManager.buyPowerUpPage.Show(GameManager.level.config.GetItem(GameManager.level.config.pricePowerUp_02));
        }


    }

    public void OffPowerUp_02()
    {
        selectPowerUp = false;
        hud.SetPowerUpObj(selectPowerUp);
    }
}
