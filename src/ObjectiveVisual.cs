using System;
using UnityEngine;

/// <summary>
/// The images of one objective id.
/// </summary>
[Serializable]
public class ObjectiveVisual
{
	public string id;
	public Sprite smallImage;
	public ObjectiveLargeIndicator largeIndicator;
}
