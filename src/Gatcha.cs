/*
 * Runs the machine's two actions as timed coroutines that move RouletteMgr through its states. A
 * spin is accepted only from Idle or Reward; it enters SpinningRoulette, and after spinTime the
 * drawn prize becomes the profile's current reward. Double or nothing is accepted only from Reward
 * with a positive reward, and it returns to Reward after donTime. The state checks keep a second
 * press made during a wait from starting another coroutine.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The gatcha machine: a spin draws a prize from the prize table, double or nothing flips the
/// reward; RouletteMgr's states carry the buttons, sounds and the coin flip.
/// </summary>
public class Gatcha : MonoBehaviour
{
	public static Gatcha Instance = null;

	#region Inspector
	[SerializeField, Header("Animation")]
	private Animator donAnimator;

	[SerializeField, Header("Timing")]
	private float spinTime = 2f;
	[SerializeField]
	private float donTime = 1f;
	#endregion

	void Awake()
	{
		Instance = this;
	}

	#region Public API
	/// <summary>
	/// Nothing happens while a screen blocks spins.
	/// </summary>
	public void PressHandle(SpinType spinType)
	{
		if (!UIListener.Instance.CanSpin())
			return;

		switch (spinType)
		{
			case SpinType.Spin:
				Spin();
				break;
			case SpinType.DoubleOrNothing:
				DoubleOrNothing();
				break;
		}
	}

	public void ShowDONAnimation()
	{
		donAnimator.SetTrigger("ShowDON");
	}
	#endregion

	#region Spin
	private void Spin()
	{
		RouletteState state = RouletteMgr.Instance.State;
		if (state != RouletteState.Idle && state != RouletteState.Reward)
			return;

		RouletteMgr.Instance.SetState(RouletteState.SpinningRoulette);
		SfxMgr.Instance.OnPlaySfx(SfxType.GatchaActivate);
		StartCoroutine(EndSpin());
	}

	private IEnumerator EndSpin()
	{
		yield return new WaitForSeconds(spinTime);

		// The drawn value is scaled by RouletteMgr's multiplier. For example, a draw of 50 with a
		// multiplier of 2 gives 100. Before the prize table has loaded, RandomValuesMgr returns 0,
		// so the prize is 0.
		double prize = RandomValuesMgr.Instance.GetRandomValue() * RouletteMgr.Instance.GetFrenzyMultiplier();
		// This replaces the current reward rather than adding to it, so a new spin discards any
		// unclaimed reward.
		MyProfile.Instance.SetCurrency(prize);
		SfxMgr.Instance.OnPlaySfx(SfxType.CapsuleOpen);
		SfxMgr.Instance.OnPlaySfx(SfxType.PrizeYey);
		RouletteMgr.Instance.SetState(RouletteState.Reward);
		Analytics.Log(AnalyticEvents.OnEndSpinRoulette, "Reward:" + prize);
	}
	#endregion

	#region Double or nothing
	private void DoubleOrNothing()
	{
		// A reward of zero or less blocks the flip, so double or nothing cannot be played again
		// once the reward is 0.
		if (RouletteMgr.Instance.State != RouletteState.Reward || MyProfile.Instance.GetCurrency() <= 0)
			return;

		RouletteMgr.Instance.SetState(RouletteState.SpinningDoubleOrNothing);
		StartCoroutine(EndDoubleOrNothing());
	}

	private IEnumerator EndDoubleOrNothing()
	{
		yield return new WaitForSeconds(donTime);

		// This coroutine only waits and then returns to Reward. The log reports whatever current
		// reward the profile holds when the wait ends.
		RouletteMgr.Instance.SetState(RouletteState.Reward);
		Analytics.Log(AnalyticEvents.OnEndSpinDON, "Reward:" + MyProfile.Instance.GetCurrency());
	}
	#endregion
}
