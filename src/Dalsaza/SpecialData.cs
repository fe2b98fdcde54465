namespace Dalsaza
{
    public class SpecialData
    {

        public static readonly int GameID = 2;
        public static readonly string keyGame = "YOUR_GAME_KEY";
        public static readonly string ads = "[{|name|:|Main|,|key|:|YOUR_AD_PLACEMENT_ID|}]";
        public static readonly string keyAds = "YOUR_ADS_KEY";
        public static readonly string GameName = "test";





        public enum Ads
        {
            Main,

        }
        public enum MaterialLanguage
        {
            Normal,
            OutLineBlack_Shadow,
            Normal_black
        }
        public enum Achivment
        {
            Test_01,

        }


        public enum Particle
        {
            FillBottle
        }

        public enum NameCurrency
        {
            Coin,
            P1_ShowPlace,
            P1_ShowRandomPlace,
            Heart
        }
        public enum Reason
        {
            Ads,
            IAP
        }
        public enum Tutorial
        {
            Starter,
            MouseDown,
            MouseUp,
            WaitFasle,
            False,
            End
        }

        /// <summary>
        /// Each text category uses its own numeric range (Default from 0, StageName from 1000,
        /// Soldiers from 2000, Cards from 3000), so ids never collide across categories.
        /// </summary>
        public class Language
        {
            public enum Category
            {
                Default,
                StageName,
                Soldiers,
                Cards
            }
            public enum Default
            {
                Play = 0000,
                Battle = 1,
                Defeat_Enemy = 2,
                Spawn_First_Soldier = 3,
                Spawn_Second_Soldier = 4,
                Spawn_Third_Soldier = 5,
                Spawn_Units = 6,
                Watch_Ads = 7,
                Daily = 8,
                Card = 9,
                Cards = 10,
                Shop = 11,
                Loading = 12,
                Upgrades = 13,
                Evolution = 14,
                Evolve = 15,
                Timeline = 16,
                Food_Production = 17,
                Base_Health = 18,
                Level = 19,
                Evolve_to_unlock_better_units = 20,
                Evolving_will_reset_your_progress = 21,
                Coins_collected = 22,
                Upgrade = 23,
                All_Unit_Damage = 24,
                All_Unit_HP = 25,
                Name_Money = 26,
                Lose = 27,
                Win = 28,
                Collect_reward = 29,
                Collect = 30,
                Travel_To_Next_Timeline = 31,
                GO = 32,
                Pause = 33,
                Mainmenu = 34,
                Continu = 35,
                Setting = 36,
                Sound = 37,
                Contact_US = 38,
                Telegram = 39,
                Ieita = 40,
                Detail_Travel = 41,
                Make = 42
            }
            /// <summary>
            /// Values count up from 1000 in declaration order, so T02_S01 is 1006. Inserting or
            /// reordering members shifts every later id.
            /// </summary>
            public enum StageName
            {
                T01_S01 = 1000,
                T01_S02,
                T01_S03,
                T01_S04,
                T01_S05,
                T01_S06,

                T02_S01,
                T02_S02,
                T02_S03,
                T02_S04,
                T02_S05,
                T02_S06
            }
            /// <summary>
            /// Three soldiers per stage starting at 2000, so T02_S01_S1 is 2018 and T02_S06_S3 is
            /// 2035. S1 to S3 follow at 2036 to 2038.
            /// </summary>
            public enum Soldiers
            {
                T01_S01_S1 = 2000,
                T01_S01_S2,
                T01_S01_S3,

                T01_S02_S1,
                T01_S02_S2,
                T01_S02_S3,

                T01_S03_S1,
                T01_S03_S2,
                T01_S03_S3,

                T01_S04_S1,
                T01_S04_S2,
                T01_S04_S3,

                T01_S05_S1,
                T01_S05_S2,
                T01_S05_S3,

                T01_S06_S1,
                T01_S06_S2,
                T01_S06_S3,

                T02_S01_S1,
                T02_S01_S2,
                T02_S01_S3,

                T02_S02_S1,
                T02_S02_S2,
                T02_S02_S3,

                T02_S03_S1,
                T02_S03_S2,
                T02_S03_S3,

                T02_S04_S1,
                T02_S04_S2,
                T02_S04_S3,

                T02_S05_S1,
                T02_S05_S2,
                T02_S05_S3,

                T02_S06_S1,
                T02_S06_S2,
                T02_S06_S3,
                S1,
                S2,
                S3
            }


            /// <summary>
            /// Counts up from 3000, so Rapid_Bow is 3011. New cards belong at the end so existing
            /// ids keep their values.
            /// </summary>
            public enum Cards
            {
                Wooden_Shield = 3000,
                Viking_Helmet,
                Health_Potion,
                Metal_Armor,
                Battle_Axe,
                War_Axe,
                Hammer,
                Sword,
                Justice_Shield,
                Samurai_Helmet,
                Mega_Sword,
                Rapid_Bow
                
            }



        }


        public class Sound
        {
            public enum Category
            {
                Music,
                Sfx
            }
            public enum Music
            {
                none,
                Matn
            }


            /// <summary>
            /// Sfx starts at 1000 while Music starts at 0, so the two sound enums never share a
            /// value.
            /// </summary>
            public enum Sfx
            {
                none = 1000,

                Click,
                Star,
                Lose,
                Coin_Drop,
                Coin_Gain,
                Start_Level,
                Tap,
                True,
                False,
                Win,
                Win_2,
                Rolling,
                GiveRewardRolling
            }

        }
    }
}
