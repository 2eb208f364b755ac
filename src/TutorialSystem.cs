/*
 * Keeps one lazily created instance that shows a tutorial popup: it looks up the tutorial for a
 * type, marks it shown, mutes game sound while the popup coroutine runs, then unmutes and clears
 * the current tutorial.
 */
using UnityEngine;
using System.Collections;

public class TutorialSystem
{
    public enum eType
    {
        basic,
        jetpack,
        lava,
        surf
    };

    private static TutorialSystem instance = null;

    public static TutorialSystem Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TutorialSystem();
            }
            return instance;
        }
    }

    public Tutorial                 actualTutorial                  = null;

    public IEnumerator ShowTutorial(eType type)
    {
        // Another tutorial being current delays this one until it has finished.
        while (actualTutorial != null)
        {
            yield return 1;
        }

        actualTutorial = Tutorial.GetTutorial(type);

        if (actualTutorial != null && actualTutorial.IsShowed == false)
        {
            // Set before the popup opens, so a second request for the same type while it is on
            // screen is skipped.
            actualTutorial.IsShowed = true;

            Gamelogic.GameMode.Mute(true);
            yield return Gamelogic.Instance.StartCoroutine(GUIPopUpLayer.Instance.ShowTutorialGUI(actualTutorial));
            Gamelogic.GameMode.Mute(false);
        }

        DestroyActualTutorial();
    }

    public void DestroyActualTutorial()
    {
        actualTutorial = null;
    }
}
