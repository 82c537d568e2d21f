/*
 * Shows how many spins remain before the video watch count, reading the profile's session spin
 * count, coloring the number green while spins remain and red at zero.
 */
using UnityEngine;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;

public class SpinsLeft : MonoBehaviour {

    private TextMeshPro tmp;

    void Awake()
    {
        tmp = GetComponent<TextMeshPro>();
    }

    // Update is called once per frame
    void Update ()
    {
        UpdateText();
    }

    void UpdateText()
    {
        // Updates only in Idle or Reward, so the number holds its last value while a spin is
        // running.
        if ((RouletteMgr.Instance.State == RouletteState.Idle) || (RouletteMgr.Instance.State == RouletteState.Reward))
        {
            int numSpinsLeft = Const.NumSpinsForVideoWatch - MyProfile.Instance.GetSpinsCountInSession();
            // For example, with NumSpinsForVideoWatch at 5 and 7 spins made, 5 - 7 = -2 is clamped
            // and shown as a red 0.
            if (numSpinsLeft < 0)
            {
                numSpinsLeft = 0;
            }

            tmp.text = numSpinsLeft.ToString();

            if (numSpinsLeft > 0)
            {
                tmp.color = Color.green;
            }
            else
            {
                tmp.color = Color.red;
            }
        }
    }
}
