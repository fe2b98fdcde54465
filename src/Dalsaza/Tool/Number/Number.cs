/*
 * Keeps a float in an ObscuredFloat and persists it in PlayerPrefs under the key name + "_Value".
 * Init loads the stored value, or defaultValue when none is stored, and each assignment to value
 * writes it back.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Dalsaza.Tool.Number
{
    public class Number
    {
        [System.Serializable]
        public class SaveNumber
        {
            public string name;
            public ObscuredFloat defaultValue;
            public ObscuredFloat _value;
            public ObscuredFloat value
            {
                set
                {
                    _value = value;
                    // A name of "Coins" stores under "Coins_Value". Assigning _value directly
                    // skips this save.
                    PlayerPrefs.SetFloat(name + "_Value", _value);
                }
                get
                {
                    return _value;
                }
            }
            public ObscuredInt GetInt
            {
                get
                {
                    // The cast truncates, so 2.9 gives 2.
                    return (int)_value;
                }
            }
            public void Init(string _name)
            {
                name = _name;
                _value = PlayerPrefs.GetFloat(name + "_Value", defaultValue);
            }
        }
    }
}
