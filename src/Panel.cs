/*
 * Calling Transition shrinks the panel from 1.15 to normal scale over 0.4s while its CanvasGroup
 * fades in.
 */
using UnityEngine;
using Pixelplacement;

public class Panel : MonoBehaviour
{
    public void Transition()
    {
        Tween.LocalScale(transform, Vector3.one * 1.15f, Vector3.one, 0.4f, 0f, Tween.EaseOutStrong, Tween.LoopType.None, null, null, true);
        Tween.CanvasGroupAlpha(GetComponent<CanvasGroup>(), 0f, 1f, 1f, 0f, Tween.EaseOutStrong, Tween.LoopType.None, null, null, true);
    }
}
