/*
 * Tracks which puzzle level the player is on and turns game state changes into level actions. The
 * level index is read from PlayerPrefs in Awake. Entering GamePlay loads a level asset into
 * gamePlay with any boosters set beforehand, Win advances and saves the index, and the other
 * listed states hide the board. Levels past the starter list come from a random pick that is
 * stored, so the same level returns until it is won.
 */
using System.Xml.Serialization;
using UnityEngine;
using RTLTMPro;
using GameAnalyticsSDK;

public class LevelManager : StateBase
{
    public int indexLevel;
    public GamePlay gamePlay;
    public Config config;
    bool booster_01, booster_02;
    [XmlRoot("q2")]
    [System.Serializable]
    public class Q2
    {
        [XmlAttribute("topQ")]
        public string TopQ;
        [XmlAttribute("topDir")]
        public string TopDir;
        [XmlAttribute("bottomQ")]
        public string BottomQ;
        [XmlAttribute("bottomDir")]
        public string BottomDir;
    }

    [XmlRoot("q1")]
    [System.Serializable]
    public class Q1
    {
        [XmlAttribute("q")]
        public string Q;
        [XmlAttribute("dir")]
        public string Dir;
    }

    [System.Serializable]
    public class Cell
    {
        public Type type;
        public string Letter;
        public Q1 q1;
        public Q2 q2;
    }

    public enum Type
    {
        q1, q2, a
    }

    public enum Arrow {
        left,
        down
    }

    /// <summary>
    /// Display label made of the prefix text and the 1-based level number, so indexLevel 0 shows 1.
    /// </summary>
    internal string nameLevel { get => " مرحله " + (indexLevel + 1).ToString(); }

    /// <summary>
    /// States not listed in the switch leave the board as it is.
    /// </summary>
    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);
        switch (_state)
        {
            case GameManager.State.Init:
                Hide();
                break;
            case GameManager.State.Setting:
                Hide();
                break;
            case GameManager.State.GamePlay:
                LoadLevel();
                break;
            case GameManager.State.Pause:
                Hide();
                break;
            case GameManager.State.GameOver:
                Hide();
                break;
            case GameManager.State.Win:
                LevelUp();
                break;
            case GameManager.State.ExtraChanceTime:
                Hide();
                break;
            case GameManager.State.PreLevel:
                Hide();
                break;
            case GameManager.State.ExtraChanceBomb:
                Hide();
                break;
        }
    }

    public void Awake()
    {
        // Defaults to 0 on first run; LevelUp writes the same key, so progress survives restarts.
        indexLevel = PlayerPrefs.GetInt("IndexLevel", 0);
    }

    public void LoadLevel()
    {
        gamePlay.LoadLevel(FindLevel(), config.firstReward);
        gamePlay.swapFee = config.swapFee;
        // Boosters chosen on the pre-level page apply once, to the level that play loads.
        gamePlay.SetBooster(booster_01, booster_02);
        booster_01 = booster_02 = false;

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, indexLevel.ToString());
        GameAnalytics.NewDesignEvent("Play_"+indexLevel.ToString());
    }

    public TextAsset FindLevel()
    {
        if (indexLevel < config.starterLevel.Length)
        {
            return config.starterLevel[indexLevel];
        }
        else
        {
            // A stored -1 means no random level is cached. The first visit to a level past the
            // starter list picks one and stores its index, so replays before a win load the same
            // asset; LevelUp resets the key to -1. Example: with 5 starter levels, indexLevel 7
            // uses config.levels, and a pick of 3 is reused until that level is won.
            if (PlayerPrefs.GetInt("IndexLevelCash", -1) == -1)
            {
                int random = Random.Range(0, config.levels.Length);
                PlayerPrefs.SetInt("IndexLevelCash", random);
                return config.levels[random];
            }
            else
            {
                return config.levels[PlayerPrefs.GetInt("IndexLevelCash")];
            }
        }
    }

    public void Hide()
    {
        gamePlay.Hide();
    }

    public void LevelUp()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, indexLevel.ToString());
        // Complete is logged with the old index before the increment, so it matches the Start
        // event that LoadLevel sent for this level.
        indexLevel++;
        PlayerPrefs.SetInt("IndexLevelCash", -1);
        PlayerPrefs.SetInt("IndexLevel", indexLevel);
    }

    internal void Continue()
    {

    }

    internal void SetBooster(bool _booster_01, bool _booster_02)
    {
        booster_01 = _booster_01;
        booster_02 = _booster_02;
    }
}
