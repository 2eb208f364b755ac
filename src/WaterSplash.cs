/*
 * Shows one rating label for a jump: Init picks a template sprite by tap type and clones it as a
 * child, replacing any label this object showed before.
 */
using System;
using UnityEngine;

public class WaterSplash : MonoBehaviour
{
    public PackedSprite ps_bad;
    public PackedSprite ps_good;
    public PackedSprite ps_perfect;
    public PackedSprite ps_ace;
    Frog.eTapType type;
    PackedSprite actualTap;

    public void OnGameStart()
    {
        // Parks all four templates far below view so that only their clones are seen.
        Vector3 finalPos = new Vector3(0, -10000f, 0);
        ps_ace.transform.localPosition = finalPos;
        ps_perfect.transform.localPosition = finalPos;
        ps_good.transform.localPosition = finalPos;
        ps_bad.transform.localPosition = finalPos;

    }


    public void Init(Frog.eTapType type_)
    {
        type = type_;
        InitTapLabel();
    }

    void InitTapLabel()
    {
        //clear any previous JumpTapLabel
        if (actualTap != null)
        {
            // Destroying the old clone first keeps at most one label per splash; a type with no
            // case below leaves none.
            Destroy(actualTap.gameObject);
            actualTap = null;
        }

        PackedSprite psToUseAsBasis = null;
        switch (type)
        {
            case Frog.eTapType.BAD:
                psToUseAsBasis = ps_bad;
                break;
            case Frog.eTapType.GOOD:
                psToUseAsBasis = ps_good;
                break;
            case Frog.eTapType.PERFECT:
                psToUseAsBasis = ps_perfect;
                break;
            case Frog.eTapType.EXTRAJUMP:
                psToUseAsBasis = ps_ace;
                break;
        }

        if (psToUseAsBasis != null)
        {
            // The clone sits below the splash and at z -540, tilted by a random 0 to 10 degrees.
            Vector3 finalPos = new Vector3(0f, -50f, -540f);
            actualTap = Instantiate(psToUseAsBasis) as PackedSprite;
            actualTap.transform.parent = transform;
            actualTap.transform.localPosition = finalPos;
            actualTap.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(0f, 10f)));
        }
    }
}
