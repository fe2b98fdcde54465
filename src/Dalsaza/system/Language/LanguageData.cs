/*
 * Asset for one language: its TextMeshPro font, a list of materials and word lists grouped into
 * categories, which LanguageMainData reads by position.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Dalsaza.system.Language
{
    [CreateAssetMenu(fileName = "Language_",menuName ="Dalsaza/Language/Data")]
    public class LanguageData : ScriptableObject
    {
      public TMP_FontAsset font;
      public List<Font> materials;
      /// <summary>
      /// Order matters, since a word is addressed by its category index and word index, not by
      /// name.
      /// </summary>
      public List<Category> categories;
        
        [System.Serializable]public class Category{
            public string name;
            [NonReorderable] public List<Data> words;
        }
        [System.Serializable]
        public class Font{
            [HideInInspector] public string name;
            public Material material;
        }
    }
    [System.Serializable]
    public class Data{
        [HideInInspector]public string name;
        public string value;
    }
}
