using UnityEngine;

public class Mon : MonoBehaviour
{
    public Color startColor;
	public float life = 100;
	public string asdasdsa = "placeholder";

	void Awake ()
	{
	// Awake always sets life to 200, replacing any value set in the inspector.
	life = 200;
	}

	public void SetText(string text)
	{
		asdasdsa = text;
	}

	void Update ()
	{
	}
}
