/*
 * Gives a UI element hover and press feedback. On pointer enter it springs from 1.15 times its
 * Awake scale back to that scale and plays the hover sound; on press it snaps to the stored scale
 * and plays the click sound. Both handlers return early when a Button on it is not interactable,
 * and the sounds and scale fields switch each effect off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Pixelplacement;

public class PanelButton : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    public bool sounds = true;
    public bool scale = true;

    private Vector3 initialSize;

    void Awake()
    {
        initialSize = transform.localScale;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (transform.GetComponent<Button>() && transform.GetComponent<Button>().interactable == false)
        {
            return;
        }

        
        if (scale == true)
        {
            transform.localScale = initialSize;
        }

        if (sounds == true)
        {
            Helper.ButtonClick();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (transform.GetComponent<Button>() && transform.GetComponent<Button>().interactable == false)
        {
            return;
        }

        if (scale == true)
        {
            Tween.LocalScale(transform, initialSize * 1.15f, initialSize, 0.4f, 0f, Tween.EaseOutStrong, Tween.LoopType.None, null, null, true);
        }

        if (sounds == true)
        {
            Helper.ButtonHover();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        
    }
}
