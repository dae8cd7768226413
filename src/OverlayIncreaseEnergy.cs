/*
 * Overlay type with no behaviour beyond OverlayBox, looked up by type to show it.
 */
using UnityEngine;

public class OverlayIncreaseEnergy : OverlayBox {
}
