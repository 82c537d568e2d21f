/*
 * Holds the three Text references that one leaderboard row displays.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankingsLBRow : MonoBehaviour
{
    public Text position;
    public Text username;
    public Text amount;
}
