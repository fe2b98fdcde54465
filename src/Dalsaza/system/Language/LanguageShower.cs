/*
 * Fills one or two right-to-left TextMeshPro labels with the text, font and material for a
 * language key. Outside play mode it finds LanguageController in the scene, and it uses the
 * singleton Instance only while playing. Start runs the same update at play time, and the context
 * menu refreshes it by hand in the editor.
 */
using RTLTMPro;
using TMPro;
using UnityEngine;

namespace Dalsaza.system.Language{
    public class LanguageShower : MonoBehaviour
    {
        public bool changeText = true;

        public SpecialData.Language.Default type;
        public SpecialData.MaterialLanguage material;
        
        public RTLTextMeshPro text;
        public RTLTextMeshPro3D text2;

        [ContextMenu("-> Update")]
        public void ShowValue(){
            if(!Application.isPlaying){
                LanguageController lc = FindAnyObjectByType<LanguageController>();
                if(text != null){
                    // With changeText off, only the font and material are set and the label keeps
                    // its own text.
                    if(changeText){
                        text.text = lc.GetString(type);
                    }
                    // GetFont ignores its key and returns the current language's font.
                    text.font = lc.GetFont(type);
                    text.fontMaterial = lc.GetMaterial(material);
                }
                if(text2 != null){
                    if(changeText){
                        text2.text = lc.GetString(type);
                    }
                    text2.font = lc.GetFont(type);
                    text2.fontMaterial = lc.GetMaterial(material);
                }
            }
            else{
                if(text != null){
                    if(changeText){
                        text.text = LanguageController.Instance.GetString(type);
                    }
                    text.font = LanguageController.Instance.GetFont(type);
                    text.fontMaterial = LanguageController.Instance.GetMaterial(material);
                }
                if(text2 != null){
                    if(changeText){
                        text2.text = LanguageController.Instance.GetString(type);
                    }
                    text2.font = LanguageController.Instance.GetFont(type);
                    text2.fontMaterial = LanguageController.Instance.GetMaterial(material);
                }
            }
        }
        private void Start()
        {
            ShowValue();
        }
        [ContextMenu("Print UniCode")]public void PrintUniCode(){
            for (int i = 0; i < text.text.Length; i++)
            {
                // Prints each character's code as four hex digits, so 'A' gives 0041. text must be
                // assigned.
                print(text.text + @"_\u" + ((int)text.text[i]).ToString("X4"));
            }
        }
    }
}
