/*
 * Fills the rankings leaderboard rows, the four earnings captions and the player's position from a
 * RankingData. Awake puts loading placeholders in every field first. UpdateLBTexts then clears all
 * rows, writes up to MAX_ROWS nearby players, highlights the row whose position equals the
 * player's, and delegates the captions to UpdateBottomTexts.
 */
using UnityEngine;
using UnityEngine.UI;

// display Rankings' leaderboard texts
public class UIRankingsLB : MonoBehaviour {

    #region Public Fields
    /// <summary>
    /// Set in Awake; if more than one instance wakes, the last one is kept.
    /// </summary>
    public static UIRankingsLB Instance;

    /// <summary>
    /// Static and writable, so changing it affects every instance.
    /// </summary>
    public static int MAX_ROWS = 10;

    /// <summary>
    /// Background colour of the row that matches the player's own position.
    /// </summary>
    public Color colorYOU;
    #endregion

    #region SerializedFields    
    [SerializeField] private UIRankingsLBRow[] rows;
    [SerializeField] private Image[] lbBgImages;
    [SerializeField] private UIRankingsBottomTexts[] rankingBottomTexts;
    [SerializeField] private Text playerPositionText;
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        Instance = this;
        // Runs in Awake, so every serialized array and text must already be assigned in the
        // Inspector.
        UpdateFakeLBTexts();
    }
    #endregion

    /// <summary>
    /// Shows placeholder text in every row, caption and the position field until real data arrives.
    /// </summary>
    void UpdateFakeLBTexts()
    {
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].position.text = "---";
            rows[i].username.text = "LOADING";
            rows[i].amount.text = "---,--- SAT";
        }
        foreach(var bottomText in rankingBottomTexts)
        {
            bottomText.UpdateText("---");
        }
        playerPositionText.text = "---";
    }

    #region Public Methods
    public void UpdateLBTexts(RankingData rankingData)
    {
        // Reset every row first so the previous highlight of the player, or a player no longer
        // received, does not stay on a row.
        for (int i = 0; i < rows.Length; i++)
        {
            // lbBgImages is indexed by rows.Length here, so it needs at least as many entries as
            // rows.
            lbBgImages[i].color = Color.white;
            rows[i].position.text = rows[i].username.text = rows[i].amount.text = string.Empty;
        }

        for (int i = 0; i < rankingData.near_players.Count; i++)
        {
            // Rows beyond MAX_ROWS are never written; rows, lbBgImages and near_players entries
            // are indexed together, so rows and lbBgImages need at least min(count, MAX_ROWS)
            // entries. Rows past the received count stay empty.
            if(i >= MAX_ROWS)
            {
                break;
            }

            // Highlighting matches on position alone. For example, if player_position is 42, the
            // row showing position 42 gets colorYOU.
            if(rankingData.near_players[i].position == rankingData.player_position)
            {
                lbBgImages[i].color = colorYOU;
            }

            rows[i].position.text = Utils.GetFormattedNumber(rankingData.near_players[i].position, NumberType.Generic);
            // Each run of ten X characters in a username is shown as ten asterisks.
            rows[i].username.text = rankingData.near_players[i].username.Replace("XXXXXXXXXX", "**********");
            rows[i].amount.text = Utils.GetFormattedNumber(rankingData.near_players[i].amount, NumberType.BTC);
        }
        UpdateBottomTexts(rankingData);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Each caption gets the earnings field that matches its textType, formatted as BTC.
    /// </summary>
    private void UpdateBottomTexts(RankingData rankingData)
    {
        // This value carries over between captions. A caption whose textType matches no case
        // reuses the previous caption's amount, or "0" if it comes first.
        string amountStr = "0";
        foreach(var bottomText in rankingBottomTexts)
        {
            switch (bottomText.textType)
            {
                case RankingsTextType.EarnedToday:
                    amountStr = Utils.GetFormattedNumber(rankingData.earned_today, NumberType.BTC);
                break;
                case RankingsTextType.EarnedAllTime:
                    amountStr = Utils.GetFormattedNumber(rankingData.earned_all_time, NumberType.BTC);
                break;
                case RankingsTextType.EarnedByReferralToday:
                    amountStr = Utils.GetFormattedNumber(rankingData.earned_by_referrals_today, NumberType.BTC);
                break;
                case RankingsTextType.EarnedByReferralAllTime:
                    amountStr = Utils.GetFormattedNumber(rankingData.earned_by_referrals_all_time, NumberType.BTC);
                break;
            }
            bottomText.UpdateText(amountStr);
        }

        // The position is formatted as a generic number, not as BTC.
        playerPositionText.text = Utils.GetFormattedNumber(rankingData.player_position, NumberType.Generic);
    }
    #endregion
}
