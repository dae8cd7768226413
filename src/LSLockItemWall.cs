/*
 * Animates a wall of child sprites flying off one after another. Awake collects the sprites and
 * sorts them by height. BreakApart gives each sprite a staggered vertical tween and stops its
 * SoarEffect just before the move. As each move starts, it plays a gate sound whose pitch rises
 * with every sprite.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;

public class LSLockItemWall : MonoBehaviour
{
	private SpriteRenderer[] _renderers;
	public float delayIncrement = 0.2f;
	public float animationTime = 0.8f;
	public bool flipPositions;

	private int _soundId = -1;
	private int _lastPlayedID;

	void Awake()
	{

		_renderers = this.GetComponentsInChildren<SpriteRenderer>();
		// Sorted lowest first; unless flipPositions is set, the array is reversed so the highest
		// sprite moves first, and flipPositions also makes the sprites move down instead of up.
		_renderers = _renderers.OrderBy(renderer => renderer.transform.position.y).ToArray();
		if (!flipPositions)
		{
			Array.Reverse(_renderers);
		}
	}

	public void BreakApart()
	{
		var distance = new Vector3(0f, 7f, 0f);
		if (flipPositions)
		{
			distance.y *= -1;
		}
		var i = 0;
		foreach (var renderer in _renderers)
		{
			// The delay grows by delayIncrement per sprite plus up to 0.7 s of jitter; e.g. with
			// the default 0.2, the third sprite (i = 2) waits 0.4 to 1.1 s.
			var duration = (i * delayIncrement) + UnityEngine.Random.Range(0f, 0.7f);
			this.StartCoroutine(StopFloat(renderer.GetComponent<SoarEffect>(), duration - 0.1f));

			renderer.transform.DOBlendableMoveBy(distance, animationTime).SetEase(Ease.OutQuad).SetDelay(duration).OnStart(PlaySound);
			i++;
		}
	}

	private void PlaySound()
	{
		// Each started tween raises the pitch by 0.02, so the first sound plays at 1.02.
		_soundId++;
		SoundEffects.script.play(GetSoundId(), -1, false, 1f + _soundId * 0.02f);
	}

	public string GetSoundId()
	{
		// Picks one of three variants and never repeats the previous pick; _lastPlayedID starts at
		// 0, so the first call chooses from all three.
		var possibilities = new List<int> {1,2,3};
		if(_lastPlayedID != -1)
		{
			possibilities.Remove(_lastPlayedID);
		}
		var index = UnityEngine.Random.Range(0, possibilities.Count);
		_lastPlayedID = possibilities[index];
		return "gate-"+_lastPlayedID;
	}

	private static IEnumerator StopFloat(SoarEffect effect, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		effect.Stop();
	}
}
