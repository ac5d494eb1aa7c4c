/*
 * Pops the object from 1.75 times its size down to normal in 0.25 s, then fades its CanvasGroup
 * from opaque to clear over 0.5 s. A CanvasGroup must be on the same object.
 */
using UnityEngine;
using Pixelplacement;

public class EffectDamage : MonoBehaviour
{
	private void Awake()
	{
		Tween.LocalScale(transform, Vector3.one + new Vector3(0.75f, 0.75f, 0.75f), Vector3.one, 0.25f, 0f, Tween.EaseInBack);
		Invoke("Fade", 0.25f);
	}
	
	private void Fade()
	{
		Tween.CanvasGroupAlpha(GetComponent<CanvasGroup>(), 1f, 0f, 0.5f);
	}
}
