/*
 * Each frame sets the slider to the profile's lucky-meter value, so the slider's min and max must
 * match that value's scale.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

public class UISliderLuckyMeter : MonoBehaviour {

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
        slider.value = MyProfile.Instance.GetLuckyMeter();
    }
}
