/*
 * Banner that shows "Day" and the number passed to Init, then closes itself without animation 1.2
 * seconds after Start begins.
 */
using UnityEngine;
using System.Collections;

//--------------------------------------------------------------------------
public class DayCounterGUI : GUIPopUp
{
    public SpriteText lbl_day;
    public SpriteText lbl_number;

    int Day;

    IEnumerator Start()
    {
        // Unity runs Start as a coroutine here, so this wait does not block the frame.
        yield return new WaitForSeconds(1.2f);

        GUIPopUpLayer.Instance.CloseActivePopUpInstant();
    }

    public void Init(int day)
    {
        Day = day;

        InitLabels();
    }

    //-----------------------------------------------------------------
    void InitLabels()
    {

        lbl_day.SetText("Day");
        lbl_number.SetText("" + Day);
    }
}
