/*
 * Fills three labels from the saved data when the object wakes: credits, the number of distinct
 * completed puzzle ids, and the share of non-default styles unlocked. Duplicate ids and styles are
 * filtered out before counting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Statistics : MonoBehaviour
{
    [Header ("Components")]
    public Text displayCredits;
    public Text displayCompleted;
    public Text displayStyles;
    
    void Awake ()
    {
        UpdateStatistics();
    }

    public void UpdateStatistics ()
    {
        // Credits
        displayCredits.text = string.Format("{0}", Saving.data.credits);

        // Completed
        List<string> ids = new List<string>();
        foreach (SaveDataPuzzle puzzle in Saving.data.puzzles)
        {
            if (!ids.Contains(puzzle.id))
            {
                ids.Add(puzzle.id);
            }
        }
        displayCompleted.text = string.Format("{0}", ids.Count);

        // Styles
        List<string> styles = new List<string>();
        foreach (string style in Saving.data.unlockedStyles)
        {
            if (!styles.Contains(style))
            {
                styles.Add(style);
            }
        }

        int unlocked, total, percent;

        // The five default styles are removed from both counts. The integer division truncates
        // before rounding: 3 of 8 gives 300 / 8 = 37. The clamp then keeps the result within 0 to
        // 100.
        unlocked = styles.Count - 5;
        total = Data.customization.items.Count - 5;
        percent = Mathf.RoundToInt(unlocked * 100 / total);
        percent = Mathf.Clamp(percent, 0, 100);

        displayStyles.text = string.Format("{0}%", percent);
    }
}
