/*
 * Keeps a lazily built, cached list of four tutorials and records in PlayerPrefs whether each one
 * has been shown, using a key built from the tutorial's enum name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Tutorial {

    public TutorialSystem.eType Type;
    public string Description;
    
    public Tutorial(TutorialSystem.eType type, string description)
    {
        Type = type;
        Description = description;
    }

    private static List<Tutorial> _tutorials = null;


    public bool IsShowed
    {
        // Renaming the enum member changes the key and loses the stored flag; a key that was never
        // written reads 0, which means not shown.
        get { return PlayerPrefs.GetInt("FS_tutorial_showed_" + Type.ToString(), 0) == 1; }

        set { PlayerPrefs.SetInt("FS_tutorial_showed_" + Type.ToString(), value ? 1 : 0); }
    }

    public void Reset()
    {
        PlayerPrefs.DeleteKey("FS_tutorial_showed_" + Type.ToString());
    }

    
	public static List<Tutorial> Tutorials
    {
        get
        {
            // Built on first access and kept for the rest of the process; GetTutorial returns null
            // for any type not added here.
            if (_tutorials == null)
            {
                _tutorials = new List<Tutorial>();
                _tutorials.Add(new Tutorial(TutorialSystem.eType.basic,"How To Play"));
                _tutorials.Add(new Tutorial(TutorialSystem.eType.jetpack, "Jetpack"));
                _tutorials.Add(new Tutorial(TutorialSystem.eType.lava, "Lava"));
                _tutorials.Add(new Tutorial(TutorialSystem.eType.surf, "Surf"));
            }

            return _tutorials;
        }
    }

    public static Tutorial GetTutorial(TutorialSystem.eType type)
    {
        foreach (Tutorial t in Tutorials)
        {
            if (t.Type == type)
                return t;
        }

        return null;
    }

    public static void ResetTutorials()
    {
        foreach (Tutorial t in Tutorials)
        {
            if (t != null)
                t.Reset();
        }
    }
}
