/*
 * Holds a colour, a life value and a text string; Awake overrides life to 200 whatever value was
 * serialized.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class Mon : MonoBehaviour
{
    public Color startColor;
	public float life = 100;
	/// <summary>
	/// Keeps values serialized under the old field name when loading text.
	/// </summary>
	[FormerlySerializedAs("asdasdsa")]
	public string text = "placeholder";

	void Awake ()
	{
	life = 200;
	}

	public void SetText(string text)
	{
		this.text = text;
	}

	void Update ()
	{
	}
}
