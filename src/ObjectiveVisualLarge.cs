/*
 * startStateAnimation scales the card from zero to one over 0.4 s after a delay of 0.2 s per
 * animationNumber. It then plays the indicator's animation and raises onAnimationDone 1.5 s later,
 * so card 2 finishes at 0.4 + 0.4 + 1.5 = 2.3 s. Skip kills the tween and the pending Invoke and
 * sets full scale, so after it onAnimationDone does not fire.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// End-screen card of one completed objective: scales in (later cards wait longer), holds, then
/// raises onAnimationDone.
/// </summary>
[RequireComponent(typeof(Canvas))]
public class ObjectiveVisualLarge : MonoBehaviour
{
	public delegate void AnimationDone ();
	public event AnimationDone onAnimationDone;

	public int animationNumber;
	public Objective objective;
	public ObjectiveLargeIndicator indicator;
	public Text titleText;
	public Text rewardText;

	private const float ShowDuration = 0.4f;
	private const float DelayPerNumber = 0.2f;
	private const float HoldDuration = 1.5f;

	public void SetTitle (string title)
	{
		titleText.text = title;
	}

	public void SetReward (int reward)
	{
		rewardText.text = "+" + reward;
	}

	public void setIndicator (ObjectiveLargeIndicator indicator)
	{
		this.indicator = indicator;
	}

	public void incSortingOrder (int amount)
	{
		// Adds to the current order, so two calls with 1 raise it by 2.
		GetComponent<Canvas> ().sortingOrder += amount;
	}

	public void startStateAnimation ()
	{
		transform.localScale = Vector3.zero;
		transform.DOScale (1f, ShowDuration).SetDelay (DelayPerNumber * animationNumber).SetEase (Ease.OutBack).OnComplete (onShown);
	}

	public void Skip ()
	{
		DOTween.Kill (transform);
		CancelInvoke ();
		transform.localScale = Vector3.one;
	}

	private void onShown ()
	{
		// indicator must be set through setIndicator first; RequireComponent guarantees it has an
		// Animation.
		indicator.GetComponent<Animation> ().Play ();
		Invoke ("animationDone", HoldDuration);
	}

	private void animationDone ()
	{
		if (onAnimationDone != null) {
			onAnimationDone ();
		}
	}
}
