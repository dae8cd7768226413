/*
 * When life is below 20% at start, rolls a 10% chance to offer the increase-energy overlay. The
 * offer appears at most once per 36000 seconds, tracked by a persistent timer.
 */
using UnityEngine;

public class OverlayChanceManager : MonoBehaviour
{
    public void Start ()
    {
        if (LifeManager.script.IsUnderPercent(0.2f))
        {
            qualifiesForStaminaRefillChance();
        }
    }

    private void qualifiesForStaminaRefillChance()
    {
        // Random.value above 0.1 returns, so about one in ten qualifying starts continue.
        if (Random.value > 0.1f) return;

        float age = 36000f;
        if (PersitantTimers.getPassedSeconds("OverlayChangeLightningsForAd") > age)
        {
            PersitantTimers.resetCounter("OverlayChangeLightningsForAd");
            OverlayManager.script.AddOverlay(OverlayManager.script.GetOverlay<OverlayIncreaseEnergy>(), false);
        }
    }
}
