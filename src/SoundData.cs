/*
 * Holds sound categories and a play limit that the inspector keeps between 1 and 1000. The Save
 * context menu runs Init on each category in turn.
 */
using Dalsaza.Client.Sound;
using UnityEngine;

[CreateAssetMenu(fileName = "Data_Sound", menuName = "ScriptableObjects/SoundData", order = 1)]
public class SoundData : ScriptableObject
{
    [RangeAttribute(1, 1000)]
    public int maxPlay = 20;
    [NonReorderable]
    public SoundController.SoundCategory[] categories;

    [ContextMenu("Save")]
    public void SaveData()
    {
        for (int i = 0, _lenght = categories.Length; i < _lenght; i++)
        {
            categories[i].Init();
        }
    }

    public class Sound2
    {
        public enum Sound
        {
            reza,
            ali
        }
    }
}
