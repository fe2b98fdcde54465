/*
 * Shows the refill countdown from GameManager's energy system each frame, or a fixed label while
 * energy is full.
 */
using Dalsaza.Tool.Timer;
using RTLTMPro;
using TMPro;
using UnityEngine;

public class EnergySystemTimer : MonoBehaviour
{
    public RTLTextMeshPro timer_txt;

    private void Start()
    {

        Dalsaza.system.Currency.CurrencyManager.Instance.AddEvent(GameManager.energySystem.type.type, (value) =>
       {

       }, transform);

    }


    private void LateUpdate()
    {
        if (GameManager.energySystem.full)
        {
            timer_txt.text = ("پر");


        }
        else
        {
            // timeCash is in seconds and is counted down in ChekFill.
            timer_txt.text = TimeHelper.ConvertIntToTime(GameManager.energySystem.timeCash);
        }
    }
}
