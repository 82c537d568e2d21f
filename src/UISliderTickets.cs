/*
 * Each frame shows tickets held as a fraction of Const.MaxTickets. For example, 3 of 10 gives 0.3.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

public class UISliderTickets : MonoBehaviour
{
    #region Private Fields
    private Slider slider;
    #endregion
    
    void Awake()
    {
        slider = GetComponent<Slider>();
    }

    void Update()
    {
        UpdateSliderValue();
    }

    void UpdateSliderValue()
    {
        // The float cast avoids integer division, which would give 0 for any count below the
        // maximum.
        slider.value = MyProfile.Instance.GetTicketsCount() / (float)Const.MaxTickets;
    }
}
