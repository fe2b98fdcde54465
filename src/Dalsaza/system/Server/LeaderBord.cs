/*
 * Sends scores to the game server and shows a leaderboard for the player's league. SendScore and
 * ShowLeaderBord each start a coroutine that calls the server with GameCenter.key; when the status
 * is "successful", the reply is stored in dataLeader. ShowLeaderBord also chooses the league from
 * the high score and keeps that score for display. ShowData then fills pooled LeaderBordShower
 * rows from dataLeader and fills a separate row for the player. Init, called from
 * GameCenter.Awake, must run before any row is taken from the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.system.Server;
using Dalsaza.Tool.ObjectPool;
using Dalsaza.Tool.Request;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Server
{
    public class LeaderBord : MonoBehaviour
    {
        [Serializable]
        public class DataLeaderBord
        {
            public List<LeagueLeaderBord> league;
            public DateTime updated_at;
            public int userRank;
        }

        [Serializable]
        public class LeagueLeaderBord
        {
            public UserLeaderBord user;
            public int score_1;
        }

        [Serializable]
        public class RootLeaderBord
        {
            public string status;
            public string message;
            public DataLeaderBord data;
        }

        [Serializable]
        public class UserLeaderBord
        {
            public int id;
            public string username;
            public string data;
        }
        [SerializeField]
        public class Score
        {
            public int game_id;
            public int score_1;
            public int score_2;
            public int score_3;
            public int score_4;
            public int score_5;
        }
        [SerializeField]
        public class LeaderBordData
        {
            public int game_id;
            public int count;
            public string order_by_key;
            public string league;
        }

        [Serializable]
        public class Data
        {
            public int id;
            public int user_id;
            public int game_id;
            public int score_1;
            public object score_2;
            public object score_3;
            public object score_4;
            public object score_5;
            public DateTime created_at;
            public DateTime updated_at;
        }

        [SerializeField]
        public class Root
        {
            public string status;
            public string message;
            public Data data;
        }

        /// <summary>
        /// One league tier set in the inspector; score.x is the minimum and score.y the bound.
        /// </summary>
        [Serializable]
        public class Leage
        {
            public string name;
            public Sprite icon;
            public Vector2Int score;
            public int multyplie = 1;
            /// <summary>
            /// The range is half-open: with score (100, 500), 100 and 499 match but 500 does not,
            /// so adjoining tiers can share a bound.
            /// </summary>
            public bool Chek(int _score)
            {
                return _score >= score.x && _score < score.y;
            }
        }
        public Data data;
        public Leage leage;

        public Leage[] leages;
        public LeaderBord.DataLeaderBord dataLeader;

        // minscore , maxscore , multyplay

        public enum ScoreType
        {
            score_1,
            score_2,
            score_3,
            score_4,
            score_5
        }
        public const string url_SendScore = "games/score";

        /// <summary>
        /// Placeholders, in order: game id, row count, the score type's enum name as sort key (for
        /// example score_1) and the league name.
        /// </summary>
        public const string url_LeaderBord = "games/leader-boards?game_id={0}&count={1}&order_by_key={2}&league={3}";
        public int countplayer = 10;

        /// <summary>
        /// High score kept for the player's own row in ShowData.
        /// </summary>
        public ObscuredInt score;
        [Header("-> UI")]
        public GameObject leaderBord_Panel;
        [Header("-> UI")]
        public GameObject loading_Panel;
        public Image leageIcon_img;
        public LeaderBordShower userShower;
        public ObjectPool<LeaderBordShower> poolShower;

        #region Init

        public void Init()
        {
            poolShower.Init();
        }
        #endregion
        #region Update
        /// <summary>
        /// Checks every tier without stopping, so when ranges overlap the last matching tier in
        /// array order wins. Returns null when no tier covers the score.
        /// </summary>
        public Leage FindLeage(int _score)
        {
            Leage result = null;
            for (int i = 0; i < leages.Length; i++)
            {
                if (leages[i].Chek(_score))
                {
                    result = leages[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Matches by name and returns the tier after it in array order, so leages must be sorted
        /// from low to high for this to be the next league. Returns null for the last tier or for
        /// an unknown name.
        /// </summary>
        internal Leage FindNextLeage(Leage leage)
        {
            for (int i = 0; i < leages.Length; i++)
            {
                if (leages[i].name == leage.name && (i + 1) < leages.Length)
                {
                    return leages[i + 1];
                }
            }
            return null;
        }

        [ContextMenu("Send Score ")]
        public void SendScoreTest()
        {
            // Test from the context menu: sends a random score_1 from 0 to 499, because the int
            // Range excludes its maximum.
            SendScore(UnityEngine.Random.Range(0, 500), LeaderBord.ScoreType.score_1);
        }
        public void SendScore(ObscuredInt _value, LeaderBord.ScoreType _type)
        {
            print("Score : " + _value);
            StartCoroutine(sendScore(_value, _type));
        }
        /// <summary>
        /// Only the field chosen by _type gets the value; the other score fields stay 0 in the JSON
        /// body sent through Put with the bearer token.
        /// </summary>
        IEnumerator sendScore(ObscuredInt _value, LeaderBord.ScoreType _type)
        {
            var score = new LeaderBord.Score();
            score.game_id = SpecialData.GameID;

            switch (_type)
            {
                case ScoreType.score_1:
                    score.score_1 = _value;

                    break;
                case ScoreType.score_2:
                    score.score_2 = _value;

                    break;
                case ScoreType.score_3:
                    score.score_3 = _value;

                    break;
                case ScoreType.score_4:
                    score.score_4 = _value;

                    break;
                case ScoreType.score_5:
                    score.score_5 = _value;

                    break;
            }
            var put = new Put();
            yield return put.Send(GameCenter.url_Main + url_SendScore, JsonConvert.SerializeObject(score), GameCenter.key);
            print(put.result);
            // An unreachable server or an error page leaves an empty or non-JSON result: no answer.
            RootLeaderBord root = null;
            try { root = JsonConvert.DeserializeObject<RootLeaderBord>(put.result); } catch (JsonException) { }
            if (root != null && root.status == "successful")
            {
                // A successful reply replaces the stored leaderboard data but does not redraw it.
                dataLeader = root.data;
            }
        }

        [ContextMenu("Show Leader Bord")]
        public void ShowLeaderBordTest()
        {
            leaderBord_Panel.SetActive(true);
            ShowLeaderBord(500, LeaderBord.ScoreType.score_1);
        }
        /// <summary>
        /// _highScore must fall inside a configured tier, because leadeBord reads leage.name for
        /// its query.
        /// </summary>
        public void ShowLeaderBord(ObscuredInt _highScore, LeaderBord.ScoreType _type)
        {
            leage = FindLeage(_highScore);
            score = _highScore;
            StartCoroutine(leadeBord(_type));
        }
        IEnumerator leadeBord(LeaderBord.ScoreType _type)
        {
            // The loading panel stays on during the request and is switched off afterwards
            // whatever the outcome.
            loading_Panel.SetActive(true);
            var get = new Get();
            yield return get.Send(string.Format(GameCenter.url_Main + url_LeaderBord, SpecialData.GameID, countplayer, _type, leage.name), GameCenter.key);
            // An unreachable server or an error page leaves an empty or non-JSON result: nothing
            // is shown and the loading panel closes.
            RootLeaderBord root = null;
            try { root = JsonConvert.DeserializeObject<RootLeaderBord>(get.result); } catch (JsonException) { }

            if (root != null && root.status == "successful")
            {
                dataLeader = root.data;
                ShowData();
            }
            loading_Panel.SetActive(false);
        }

        /// <summary>
        /// Hides all pooled rows first, so rows left from an earlier, longer list disappear. Each
        /// EmptyObject then supplies a free row with rank i + 1, so the first entry is rank 1. The
        /// player's row uses the stored score and the userRank the server reports.
        /// </summary>
        public void ShowData()
        {
            poolShower.HideAll();
            for (int i = 0; i < dataLeader.league.Count; i++)
            {
                poolShower.EmptyObject.Show(dataLeader.league[i], i + 1);
            }
            userShower.Show("ME", score, dataLeader.userRank);
        }
        #endregion

    }
}
