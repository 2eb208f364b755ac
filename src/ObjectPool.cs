/*
 * Keeps scene references to pooled moving objects, start-scene props and ice-wall pieces, reached
 * through the static Instance set in Start. For each run, Restart parks the best-distance marker
 * and the ice walls far to the left and clears their one-shot flags. ShowBestDistance and
 * ShowIceWall then compare Froggy's distance to decide when to place those objects, and
 * BreakIceWall or NoBreakIceWall handle what happens to the wall. InitStartScene and
 * DeinitStartScene choose between the land and ice start scenes by theme, and show or hide the
 * matching launcher.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Storage;

public class ObjectPool : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so code that runs before this object's Start sees null.
    /// </summary>
    public static ObjectPool Instance;

	public Transform Layer_InAir;
	public GameObject ThemeChangeMountain;
	public List<IngameMovingObject> StarList = new List<IngameMovingObject>();
	public List<IngameMovingObject> StarGoldList = new List<IngameMovingObject>();
    public List<IngameMovingObject> FlyingIngameObjectList = new List<IngameMovingObject>();
    public List<IngameMovingObject> MysteryBoxList = new List<IngameMovingObject>();
    public List<IngameMovingObject> PowerupList = new List<IngameMovingObject>();
    public List<IngameMovingObject> LavaStoneList = new List<IngameMovingObject>();
    public List<IngameMovingObject> VehicleList = new List<IngameMovingObject>();
    public List<SeagullSpawner> SeagullSampleList = new List<SeagullSpawner>(); 
    public List<IngameMovingObject> SeagullTutorialTriggerList = new List<IngameMovingObject>();														
	public IngameMovingObject BestDistanceComp;
	public GameObject MissionLineRedDown;
	public GameObject MissionLineRedUp;
	public GameObject MissionLineGreenDown;
	public GameObject MissionLineGreenUp;
	public LauchMachine launchMachine;
    public LauchMachine launchMachineIce;
    public PackedSprite StartScene_Land;
    public PackedSprite StartScene_IceLand;
    public IngameMovingObject IceWall;
    public IngameMovingObject IceWallBreak;
    public ParticleSystem IceWallExplosion;
    public ParticleSystem IceWallNoExplosion;

	/// <summary>
	/// One-shot flags cleared by Restart: bestDistanceShowed stays set for the rest of the run,
	/// while icewallShowed rearms after each wall window.
	/// </summary>
	bool bestDistanceShowed = false;
	bool icewallShowed = false;

	/// <summary>
	/// Restart caches the saved best distance here, so the marker compares against the record as it
	/// stood at the start of the run.
	/// </summary>
	float bestDistance;
	
	void Start () {
        Instance = this;
	}

	public void CleanupUnseenStarsAndBirds() {
		foreach(IngameMovingObject star in StarList) {
			// Only regular stars and flying objects with local x beyond 1100 are killed; gold
			// stars and the other lists are left alone.
			if(star.transform.localPosition.x > 1100)
				star.Die();
		}
        foreach (IngameMovingObject flying in FlyingIngameObjectList)
        {
            if (flying.transform.localPosition.x > 1100)
                flying.Die();
        }
	}
	public void CleanupAllVehicles() {
        foreach (IngameMovingObject vehicle in VehicleList)
						vehicle.Die();
	}
    public void CleanupAllBirds()
    {
        foreach (IngameMovingObject flying in FlyingIngameObjectList)
            flying.Die();
    }

	public void Restart() {
		// Parks the marker at x -100000 and keeps its y and z.
		BestDistanceComp.transform.localPosition = new Vector3(-100000, BestDistanceComp.transform.localPosition.y, BestDistanceComp.transform.localPosition.z);
		bestDistance = Gamelogic.Me.saveData.BestDistance;
		bestDistanceShowed = false;
		
        IceWall.transform.localPosition = new Vector3(-10000, IceWall.transform.localPosition.y, IceWall.transform.localPosition.z);
        IceWallBreak.transform.localPosition = new Vector3(-10000, IceWallBreak.transform.localPosition.y, IceWallBreak.transform.localPosition.z);
        // Resets the wall to its intact look: the whole wall is visible and the broken version
        // hidden.
        IceWall.renderer.enabled = true;
        IceWallBreak.renderer.enabled = false;
		icewallShowed = false;
	}

	public void ShowBestDistance() {
		// Skipped when there is no record (bestDistance 0). The +4 creates the marker slightly
		// early: with a best of 500 it appears once the distance passes 496.
		if(bestDistanceShowed == false && bestDistance > 0 && Gamelogic.Instance.Froggy.GetDistance() + 4 > bestDistance) {
			bestDistanceShowed = true;
			BestDistanceComp.Create(1f, 0f);
		}		
	}


	public void InitStartScene() {
		Vector3 pos = Camera.main.transform.position;
		float hX = GfxSettings.Instance().GetScreenWidth()/2;
		// The start scene is pinned to the bottom edge of the view: camera y minus half the screen
		// height, raised by 268 for ice or 275 for land.
		float hY = GfxSettings.Instance().GetScreenHeight()/2;

        // Only one set of start scene and launcher stays active, and only that launcher gets Init.
        // Theme types not listed here change neither set.
        switch (Gamelogic.GameMode.GetCurrentTheme().Type)
        {
            case IngameTheme.eIngameThemeType.iceland:
                StartScene_IceLand.transform.position = new Vector3(pos.x, pos.y - hY + 268, -309);
                StartScene_Land.gameObject.SetActive(false);
                launchMachine.gameObject.SetActive(false);

                StartScene_IceLand.gameObject.SetActive(true);
                launchMachineIce.gameObject.SetActive(true);
                launchMachineIce.Init();
                break;
            case IngameTheme.eIngameThemeType.sea:
            case IngameTheme.eIngameThemeType.vulkhan:
                StartScene_Land.transform.position = new Vector3(pos.x, pos.y - hY + 275, -309);
                StartScene_Land.gameObject.SetActive(true);
                launchMachine.gameObject.SetActive(true);

                StartScene_IceLand.gameObject.SetActive(false);
                launchMachineIce.gameObject.SetActive(false);
                launchMachine.Init();
                break;
        }
		// Parks the theme-change mountain at x -10000.
		ThemeChangeMountain.transform.position = new Vector3(-10000, 0, 0);

	}
	public void DeinitStartScene() {
		// The null checks let this run when a launcher or scene is not assigned; both scenes are
		// parked at local x -10000.
		if(launchMachine != null) 
			launchMachine.HideStartButton();
        if (launchMachineIce != null)
            launchMachineIce.HideStartButton();

        if (StartScene_IceLand != null)
        {
            Vector3 pos = StartScene_IceLand.transform.position;
            StartScene_IceLand.transform.localPosition = new Vector3(-10000, pos.y, pos.z);
        }
        if (StartScene_Land != null)
        {
            Vector3 pos = StartScene_Land.transform.position;
            StartScene_Land.transform.localPosition = new Vector3(-10000, pos.y, pos.z);
        }
	}



    public void ShowIceWall()
    {
        if (Gamelogic.GameMode.GetCurrentTheme().Type == IngameTheme.eIngameThemeType.iceland)
        {
            float distance = Gamelogic.Instance.Froggy.GetDistance();
            // The wall spawns in the first 10 units past each multiple of ICEWALL_DISTANCE after
            // the first. icewallShowed blocks repeats inside that window and is cleared once the
            // remainder exceeds 10, which arms the next multiple. Example: with spacing D, a
            // distance of 2D + 3 spawns the wall and 2D + 12 rearms it.
            if (!icewallShowed && (distance % GameMode.ICEWALL_DISTANCE) < 10 && distance > GameMode.ICEWALL_DISTANCE)
            {
                icewallShowed = true;
                IceWall.Create(0.03f, 0f);
                IceWallBreak.Create(0.03f, 0f);
                IceWall.renderer.enabled = true;
                IceWallBreak.renderer.enabled = false;
                // Re-enables the collider that both break handlers turn off.
                IceWall.collider.enabled = true;
            }
            if (icewallShowed && (distance % GameMode.ICEWALL_DISTANCE) > 10 )
            {
                icewallShowed = false;
            }
        }
    }

    public void BreakIceWall(Vector3 pos)
    {
        // The collider is disabled first so the same wall takes no further hits. The intact sprite
        // is then swapped for the broken one, and the explosion plays where the broken piece sits.
        IceWall.collider.enabled = false;

        SoundManager.Instance.Play(SoundManager.SoundClips.icewall_break, 1);

        IceWall.renderer.enabled = false;
        IceWallBreak.renderer.enabled = true;
        IceWallExplosion.transform.position = IceWallBreak.transform.position;
        IceWallExplosion.Play();
    }
    public void NoBreakIceWall(Vector3 pos)
    {
        // Here the wall keeps its intact look, but its collider is still disabled; the fail effect
        // plays at the hit position pos.
        IceWall.collider.enabled = false;

        SoundManager.Instance.Play(SoundManager.SoundClips.icewall_fail, 1);

        IceWallNoExplosion.transform.position = pos;
        IceWallNoExplosion.Play();
    }
}
