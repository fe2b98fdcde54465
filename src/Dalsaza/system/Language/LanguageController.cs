/*
 * Exposes the current language's text, font and material as a singleton by passing each lookup to
 * its LanguageMainData asset; Awake runs the same data.Init as OnEnable, so the language index is
 * ready before the first lookup.
 */
using System;
using Dalsaza.Helper.Singleton;
using Dalsaza.Tool.Number;
using TMPro;
using UnityEngine;

namespace Dalsaza.system.Language{
    public class LanguageController:Singleton<LanguageController>{
        public LanguageMainData data;
        public new void Awake() {
            base.Awake();
            OnEnable();
        }
        public void OnEnable(){
            data.Init();
        }
        public string GetString(Enum _data){
            return data.GetString(_data);
        }
        
        public TMP_FontAsset GetFont(Enum _data){
            return data.nowData.font;
        }
        public Material GetMaterial(Enum _data){
            // An enum's hash code is its underlying value, so the materials list must follow the
            // enum's order.
            return data.nowData.materials[_data.GetHashCode()].material;
        }

        internal void SetString(Enum _data, string _value)
        {
            data.SetString(_data, _value);
        }
    }
}
