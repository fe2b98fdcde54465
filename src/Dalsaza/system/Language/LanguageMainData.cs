/*
 * Configuration asset that chooses the current LanguageData from datas by index.value and turns
 * enum keys into words. Init must run first so that index holds its value.
 */
using System;
using Dalsaza.Tool.Number;
using UnityEngine;

namespace Dalsaza.system.Language
{
    [CreateAssetMenu(fileName = "Language_Config",menuName ="Dalsaza/Language/Main Data")]
    public class LanguageMainData : ScriptableObject
    {
        public string[] materials;
        public LanguageData[] datas;
        public Category[] categories;
        public Number.SaveNumber index;

        public LanguageData nowData{
                get{
                    return datas[(int)index.value];
                }
        }
        /// <summary>
        /// Scratch fields shared by GetString and SetString; they only keep the last lookup.
        /// </summary>
        int value,indexCategory,indexItem;

        #region Init
        public void Init(){ 
            index.Init("Language");
        }
        #endregion


        public string GetString(Enum _data)
        {
            value = _data.GetHashCode();
            // A key encodes category * 1000 + word: 2005 gives category 2 and word 5, so a
            // category can address at most 1000 words.
            indexCategory = (value / 1000);
            indexItem = (value % 1000);
            // Underscores in the stored text are shown as spaces.
            return nowData.categories[indexCategory].words[indexItem].value.Replace('_',' ');
        }

        public void SetString(Enum _data, string _value)
        {
            value = _data.GetHashCode();
            indexCategory = (value / 1000);
            indexItem = (value % 1000);
            nowData.categories[indexCategory].words[indexItem].value = _value;
        }

        [System.Serializable]public class Category{
            public string name;
            [NonReorderable]public string[] words;
        }
    }
}
