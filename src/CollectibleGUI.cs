/*
 * Drives one collectible slot: when created, it jumps 1000 units up and falls back after a random
 * delay of up to 1.3 seconds, while the collection screen sets its count and picture.
 */
using UnityEngine;
using System.Collections;

public class CollectibleGUI : MonoBehaviour
{
    public SpriteText count;
    public GameObject picture;

    void Awake()
    {
        StartCoroutine(FallAnim());
    }

    IEnumerator FallAnim()
    {
        transform.Translate(0, 1000, 0);
        yield return new WaitForSeconds(Random.Range(0.0f, 1.3f));
        
        float trans = 0.0f;
        float step = 0.0f;
        while (trans < 1000)
        {
            step = 2000 * Time.deltaTime;
            // Shortens the last step so the total drop is exactly 1000 and the slot lands where it
            // started.
            if (step + trans > 1000) step = 1000 - trans;
            trans += step;
            transform.Translate(0, -step, 0);
            yield return 0;
        }        
    }

    public void ShowPicture(bool show)
    {
        picture.SetActive(show);
    }

    public void SetCount(int c)
    {
        // A count of 0 or 1 shows no label; 3 shows "3X" in grey.
        if (c < 2) count.SetText(string.Empty);
        else count.SetText("[#444444]" + c.ToString() + "X");
    }
}
