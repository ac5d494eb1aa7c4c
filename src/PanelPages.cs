/*
 * Shows a paged help panel. Awake adds a "Page 1", "Page 2"… label to displayPages for each page,
 * loads page 0 and starts cycling that page's images every 0.75s. LoadPage sets the text and
 * restarts the image cycle from the first image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPages : MonoBehaviour
{
    [Header("Pages")]
    public Page[] pages;

    [Header("Components")]
    public Text displayText;
    public Image displayImage;
    public PanelOption displayPages;

    private int index;
    private int indexImage;
    
    void Awake()
    {
        PreparePages();
        LoadPage(0);
        InvokeRepeating("Toggle", 0f, 0.75f);
    }

    // Toggle between images on the current page.
    void Toggle()
    {
        displayImage.sprite = pages[index].images[indexImage];
        displayImage.SetNativeSize();

        // Advances and wraps, so with 3 images the sprites shown are 0, 1, 2, 0, and so on.
        if (indexImage < pages[index].images.Length - 1)
        {
            indexImage++;
        }
        else
        {
            indexImage = 0;
        }
    }

    void PreparePages()
    {
        for (int i = 0; i < pages.Length; i++)
        {
            displayPages.options.Add("Page " + (i + 1));
        }
    }

    void LoadPage(int _index = 0)
    {
        index = _index;

        displayText.text = pages[_index].text;

        indexImage = 0;
        // Shows image 0 at once, rather than waiting for the next repeat.
        Toggle();
    }

    public void ChangePage(int _index)
    {
        LoadPage(_index);
    }
}
