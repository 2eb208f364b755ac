// Builds what the game's scene and prefab files would hold. Art is a blank placeholder: one generic
// step (Fill) gives every still-empty wired field an object of its type named after the field; the
// rest of this file sets by hand only lists, names and numbers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Kind = IngameObject.Type;
using ThemeType = IngameTheme.eIngameThemeType;

/// <summary>
/// Builds the game's scene from code into static lists that Build resets, so each call
/// (GameHost.Load calls it again after Engine.Reset on a reload) starts from nothing. The
/// components it makes join one list, and the generic filling step walks that list, so every part
/// it creates gets filled in turn.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Sets three counts that must match: the collection items, the registered collection pictures
	/// and the CollectibleGUI slots.
	/// </summary>
	public const int CollectionSize = 12;
	/// <summary>
	/// For each code, Resources registers one prefab set under names ending in "_" plus the code,
	/// so ten sets in all.
	/// </summary>
	public static readonly string[] Languages = { "EN", "FR", "DE", "IT", "SP", "PO", "RU", "KO", "CH", "JP" };

	/// <summary>
	/// Fill climbs a component's class chain only while the class is in this assembly, so fields
	/// declared by Unity's own base classes are never filled.
	/// </summary>
	static readonly Assembly Game = typeof(Gamelogic).Assembly;
	// fields the code instantiates without "prefab" in their name
	static readonly HashSet<string> PrefabFields = new HashSet<string> { "i_card", "p_AboutTextGUI", "p_HyperLinkGUI", "p_Empty", "particle" };
	// fields the scripts set at run time, empty in the scene files
	static readonly HashSet<string> RuntimeFields = new HashSet<string> { "GameMode.hud", "GameMode.laucherBeepSound", "Frog.jetpackSoundStart", "IngameTheme.WaterSplashNotification", "MysteryBoxGUI.ps_title_tap" };
	/// <summary>
	/// Each type becomes one blank popup prefab, kept in this order in popupLayerElements. A type
	/// here must derive from GUIPopUp, or the cast in Build throws.
	/// </summary>
	static readonly Type[] Popups =
	{
		typeof(UpgradeGUI), typeof(PauseGUI), typeof(IAP_Screen), typeof(EndGameGUI), typeof(IngameLoading), typeof(MysteryBoxGUI),
		typeof(TutorialGUI), typeof(ResetPopupGUI), typeof(DayCounterGUI), typeof(PopupOK), typeof(ExitGUI), typeof(CollectionGUI),
		typeof(MissionLevelUpGUI), typeof(VehicleStartGUI), typeof(OptionsGUI), typeof(BuyLavaUpgradeHelp), typeof(GameCreditsGUI),
		typeof(IAP_ScreenLoading), typeof(AboutGUI),
	};

	// components that a part of that kind carries beside its script
	static readonly Dictionary<Type, Type[]> Carries = new Dictionary<Type, Type[]>
	{
		{ typeof(AboutTextGUI), new[] { typeof(PackedSprite), typeof(UIListItemContainer) } },
		{ typeof(EndGameGUIFriend), new[] { typeof(PackedSprite), typeof(UIListItemContainer) } },
		{ typeof(HyperLinkGUI), new[] { typeof(UIListItemContainer) } },
		{ typeof(UpgradeGUIEmb), new[] { typeof(UIListItemContainer) } },
		{ typeof(UpgradeIcon), new[] { typeof(UIButton) } },
	};

	/// <summary>
	/// Holds every component Add creates, in creation order. FillAll walks it by index, so parts
	/// that Fill itself creates are filled too.
	/// </summary>
	static List<Component> made;
	/// <summary>
	/// Holds the index of the next entry in made to fill. It carries over between the two FillAll
	/// calls, so the second one fills only what came after the first, chiefly what Details adds.
	/// </summary>
	static int filled;
	/// <summary>
	/// Holds the scene roots, all created inactive; Build turns them on in this order once
	/// everything is wired.
	/// </summary>
	static List<GameObject> roots;

	/// <summary>Builds the scene inactive, then activates its roots in order: Awake of all, Start at the first frame.</summary>
	public static void Build()
	{
		// These lists are static, so they are cleared here; otherwise a rebuild would refill and
		// reactivate the objects of the previous scene.
		made = new List<Component>();
		filled = 0;
		roots = new List<GameObject>();
		Root("SoundManager", typeof(SoundManager));
		Root("Localization", typeof(Localization));
		var cursor = Root("CursorEffects", typeof(CursorEffects));
		// Makes one child per theme type, named by the enum value, so that CursorEffects.SetTheme
		// can match a child's name against the theme.
		foreach (ThemeType t in Enum.GetValues(typeof(ThemeType)))
		{
			Part(cursor.transform, t.ToString());
		}
		Root("BGMusic", typeof(AudioSource));
		Root("LoadedData", typeof(XMLHolder));
		var main = Camera("Main Camera");
		main.gameObject.tag = "MainCamera";
		var noZoom = Camera("IngameCameraNoZoom");
		var gui = Camera("GUICamera");
		Root("TimerManager", typeof(TimerManager));

		// Registers each popup type as a blank prefab, one per type, in the order of Popups.
		var popups = Root("GUIPopUpLayer", typeof(GUIPopUpLayer)).GetComponent<GUIPopUpLayer>();
		popups.popupLayerElements = Popups.Select(t => (GUIPopUp)Prefab(t.Name, t)).ToList();
		var bars = Root("GUIBarLayer", typeof(GUIBarLayer)).GetComponent<GUIBarLayer>();
		// Keeps IngameGUI in a variable, because Details needs its hud once Fill has given it one.
		var ingame = (IngameGUI)Prefab("IngameGUI", typeof(IngameGUI));
		bars.barLayerElements = new List<GUIBar> { ingame, (GUIBar)Prefab("MainMenu2GUI", typeof(MainMenu2GUI)) };
		var icons = Root("GUIIconLayer", typeof(GUIIconLayer)).GetComponent<GUIIconLayer>();
		icons.guiCamera = gui;
		icons.ingameCameraNoZoom = noZoom;
		icons.ingameCameraZoomable = main;
		Pool(Root("ObjectPool", typeof(ObjectPool)).GetComponent<ObjectPool>());

		var logic = Root("Gamelogic", typeof(Gamelogic)).GetComponent<Gamelogic>();
		logic.GUICamera = gui;
		logic.ZoomCamera = main;
		logic.frogPrefab = Frog();
		logic.themePrefabs = new List<IngameTheme> { Theme(ThemeType.sea), Theme(ThemeType.vulkhan), Theme(ThemeType.iceland) };
		// Gives the items IDs 0 to 11; Picture names their textures collection_01 to
		// collection_12.
		logic.collectionItems = Enumerable.Range(0, CollectionSize).Select(i => new CollectionItem { ID = i, texture = Picture(i) }).ToList();
		Resources();

		// The first pass creates the hud's parts and the popup prefabs' fields, which Details
		// moves or reads (hud.launchscene_container, upgradeEmbPrefab.i_card, p_Empty). Details
		// must therefore come after it.
		FillAll();
		Details(ingame.hud, popups);
		FillAll();
		// No root is active until every field is wired, so no Awake runs on a half-built scene.
		foreach (var r in roots)
		{
			r.SetActive(true);
		}
	}

	static void FillAll()
	{
		// made.Count is read again on each pass. Fill appends new parts while it works, so the
		// loop ends only once a pass adds nothing more.
		for (; filled < made.Count; filled++)
		{
			Fill(made[filled]);
		}
	}

	static GameObject Root(string name, params Type[] types)
	{
		var g = new GameObject(name);
		// Stays inactive while its components are added, so none of their scripts wakes early.
		g.SetActive(false);
		roots.Add(g);
		foreach (var t in types)
		{
			Add(g, t);
		}
		return g;
	}

	static Camera Camera(string name)
	{
		var c = (Camera)Add(Root(name), typeof(Camera));
		// Half the screen height makes one world unit one pixel: with GameHost's 768-pixel screen
		// the size is 384. The z of -1000 puts the camera in front of everything at z 0.
		c.orthographicSize = Screen.height / 2f;
		c.transform.position = new Vector3(0, 0, -1000);
		return c;
	}

	static Component Add(GameObject g, Type t)
	{
		// A GameObject already has its Transform, so that one is reused and not added. It still
		// joins made, but Fill skips it because Transform is not a game type.
		var c = t == typeof(Transform) ? g.transform : g.AddComponent(t);
		made.Add(c);
		// Adds the components listed in Carries, recursively; an UpgradeIcon, for example, also
		// gets a UIButton.
		if (Carries.TryGetValue(t, out var more))
		{
			foreach (var m in more)
			{
				Add(g, m);
			}
		}
		return c;
	}

	static T Add<T>(Component on) where T : Component => (T)Add(on.gameObject, typeof(T));

	/// <summary>A blank child (with a renderer for its art) carrying a component of the given type, or its Transform.</summary>
	static Component Part(Transform parent, string name, Type type = null)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = Vector3.zero;
		// A part whose own type is a renderer, such as TrailRenderer, is not given a second
		// renderer.
		if (type == null || !typeof(Renderer).IsAssignableFrom(type))
		{
			g.AddComponent<Renderer>();
		}
		// With no type, or GameObject, the Transform is returned; callers take its gameObject when
		// they need the object.
		return Add(g, type == null || type == typeof(GameObject) ? typeof(Transform) : type);
	}

	/// <summary>A blank prefab asset: not in the scene, instantiated by the scripts.</summary>
	static Component Prefab(string name, Type type, params Type[] more)
	{
		var g = new GameObject(name);
		// Is made an asset, is never added to roots and so is never activated by Build; the
		// scripts instantiate copies of it.
		Engine.MakeAsset(g);
		var c = Add(g, type == typeof(GameObject) ? typeof(Transform) : type);
		foreach (var t in more)
		{
			Add(g, t);
		}
		return c;
	}

	/// <summary>Gives every still-empty wired field of a game component what Unity's serializer would: an empty
	/// string or list, and for a GameObject or component a blank part (or a blank prefab when the code
	/// instantiates it). The new objects are filled in turn, as they join the list Build walks.</summary>
	static void Fill(Component c)
	{
		// Because of DeclaredOnly, each field is visited once, at the class that declares it.
		for (var t = c.GetType(); t.Assembly == Game; t = t.BaseType)
		{
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				var ft = f.FieldType;
				object v = f.GetValue(c);
				// Skips non-serialized, readonly and listed runtime fields, keyed as declaring
				// class plus field name (e.g. "GameMode.hud"). Fields that already hold a value
				// are skipped as well; Unity objects are tested with Unity's own null comparison.
				if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || RuntimeFields.Contains(t.Name + "." + f.Name) || (v is UnityEngine.Object o ? o != null : v != null))
				{
					continue;
				}
				if (ft == typeof(string))
				{
					f.SetValue(c, "");
				}
				else if (ft.IsArray)
				{
					f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					f.SetValue(c, Activator.CreateInstance(ft));
				}
				else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
				{
					// A field counts as a prefab if its name contains "prefab" in any case
					// (endGameGUIFriendPrefab) or if it is listed in PrefabFields (i_card).
					bool prefab = f.Name.ToLower().Contains("prefab") || PrefabFields.Contains(f.Name);
					var part = prefab ? Prefab(f.Name, ft) : Part(c.transform, f.Name, ft);
					f.SetValue(c, ft == typeof(GameObject) ? part.gameObject : part);
				}
			}
		}
	}

	static Frog Frog()
	{
		// Contacts in GameHost skip CharacterController colliders, so the frog's own controller
		// never counts as touching it.
		var frog = (Frog)Prefab("Frog", typeof(Frog), typeof(CharacterController));
		frog.transform.position = new Vector3(-300, -100, 0);
		// Set by hand because Fill would give this Transform field a bare prefab without a
		// FroggyRagdoll.
		frog.ragdollPrefab = Prefab("ragdoll", typeof(FroggyRagdoll)).transform;
		frog.seagull_ragdollPrefab = Prefab("seagull_ragdoll", typeof(FroggyRagdoll)).transform;
		frog.fx_kick = Part(frog.transform, "fx_kick", typeof(ParticleSystem)).transform;
		frog.fx_trail = Part(frog.transform, "fx_trail", typeof(TrailRenderer)).gameObject;
		return frog;
	}

	static IngameTheme Theme(ThemeType type)
	{
		var theme = (IngameTheme)Prefab("theme_" + type, typeof(IngameTheme));
		theme.Type = type;
		var fg = theme.Layer_Foreground = Part(theme.transform, "Foreground").transform;
		theme.DynamicWater = (Water)Part(fg, "dynamic_water", typeof(Water));
		Add<MeshFilter>(theme.DynamicWater);
		Add<Collider>(theme.DynamicWater);
		// Makes the water lava in the vulkhan theme and water in the others; GameHost.Touches
		// treats both as filling everything below the surface.
		Add<IngameObject>(theme.DynamicWater).type = type == ThemeType.vulkhan ? Kind.lava : Kind.water;
		theme.OnWaterHelperIngameObjectList_mines = OnWater(Many(2, fg, "mine", Kind.akna, 50, typeof(PackedSprite)));
		theme.OnWaterHelperIngameObjectList_bubbles = OnWater(Many(2, fg, "bubble", Kind.bubble, 50, typeof(PackedSprite)));
		theme.OnWaterHelperIngameObjectList_others = OnWater(Many(2, fg, "beachball", Kind.beachball, 50, typeof(PackedSprite)));
		theme.OnWaterCollectionIngameObjectList = OnWater(Many(1, fg, "chest", Kind.collection_box, 60, typeof(PackedSprite)));
		// Gives iceland ice cubes as enemies and the other themes faronks.
		theme.OnWaterEnemyIngameObjectList = OnWater(type == ThemeType.iceland ? Many(2, fg, "icecube", Kind.icecube, 60) : Many(2, fg, "faronk", Kind.faronk, 60));
		return theme;
	}

	/// <summary>Objects on the water stand at its surface (the water's top, Water.Height above the foreground) and ride its waves.</summary>
	static List<IngameMovingObject> OnWater(List<IngameMovingObject> objects)
	{
		foreach (var o in objects)
		{
			// Places each object relative to the foreground, at the water's top.
			o.transform.localPosition = new Vector3(0, Water.Height, 0);
			o.isAffectedByWaveHeight = true;
			o.isAffectedByWaveAngle = true;
		}
		return objects;
	}

	static void Pool(ObjectPool pool)
	{
		var air = pool.Layer_InAir = Part(pool.transform, "Layer_InAir").transform;
		pool.StarList = Many(20, air, "star", Kind.star, 40, typeof(FroggyMagnet));
		pool.StarGoldList = Many(5, air, "star_gold", Kind.star_gold, 40, typeof(FroggyMagnet));
		pool.FlyingIngameObjectList = Many(6, air, "bird", Kind.bird, 50);
		foreach (var bird in pool.FlyingIngameObjectList)
		{
			// Gives each bird a visual child whose Animation carries a clip named "hit".
			Add<Animation>(Part(bird.transform, "visual", typeof(PackedSprite))).AddClip("hit", 0.7f);
		}
		pool.MysteryBoxList = Many(2, air, "mystery_box", Kind.mystery_box, 50);
		pool.PowerupList = Many(2, air, "magnet_powerup", Kind.magnet, 50);
		pool.VehicleList = Many(2, air, "vehicle", Kind.vehicle, 60);
		// Creates the triggers with radius 0, because GameHost.Touches measures them by
		// SeagullTriggerWidth and not by a radius; their Collider makes them count in contacts.
		pool.SeagullTutorialTriggerList = Many(3, air, "seagull_trigger", Kind.seagull_trigger, 0, typeof(Collider));
		foreach (var trigger in pool.SeagullTutorialTriggerList)
		{
			trigger.gameObject.layer = LayerMask.NameToLayer("SeagullTutorial");
		}
		pool.SeagullSampleList = Enumerable.Range(0, 3).Select(i =>
		{
			var sample = (SeagullSpawner)Part(pool.transform, "seagull_sample" + i, typeof(SeagullSpawner));
			// Places five named points at fixed local offsets in each sample; the bird, for
			// example, sits at (600, 200).
			foreach (var (point, x, y) in new[] { ("bird", 600, 200), ("star1", 0, 100), ("star2", 200, 150), ("star3", 400, 200), ("trigger", 300, 0) })
			{
				Part(sample.transform, point).transform.localPosition = new Vector3(x, y, 0);
			}
			return sample;
		}).ToList();
		pool.BestDistanceComp = Pooled(air, "BestDistanceComp", Kind.best_distance_marker, 0);
		// the ice wall stands still in the world, the layer in the air follows the camera
		pool.IceWall = Pooled(pool.transform, "IceWall", Kind.icewall, 100, typeof(Collider));
		pool.IceWallBreak = Pooled(pool.transform, "IceWallBreak", Kind.icewall, 0);
		pool.launchMachine = Launcher(pool, "launchMachine", LauchMachine.eType.standard);
		pool.launchMachineIce = Launcher(pool, "launchMachineIce", LauchMachine.eType.ice);
	}

	static LauchMachine Launcher(ObjectPool pool, string name, LauchMachine.eType type)
	{
		var launcher = (LauchMachine)Part(pool.transform, name, typeof(LauchMachine));
		launcher.Type = type;
		launcher.RainBowTrail = Part(launcher.transform, "RainBowTrail", typeof(TrailRenderer)).gameObject;
		return launcher;
	}

	/// <summary>A pooled object: its kind and hit radius, under a parent layer.</summary>
	static IngameMovingObject Pooled(Transform parent, string name, Kind kind, float radius, params Type[] more)
	{
		// Part already gives a renderer; the IngameObject added beside it carries the kind and the
		// hit radius that Touches reads.
		var imo = (IngameMovingObject)Part(parent, name, typeof(IngameMovingObject));
		var io = Add<IngameObject>(imo);
		io.type = kind;
		io.colliderRadius = radius;
		foreach (var t in more)
		{
			Add(imo.gameObject, t);
		}
		return imo;
	}

	static List<IngameMovingObject> Many(int n, Transform parent, string name, Kind kind, float radius, params Type[] more) =>
		Enumerable.Range(0, n).Select(i => Pooled(parent, name + i, kind, radius, more)).ToList();

	/// <summary>
	/// Each call makes a new texture, so the item's picture and the registered one are different
	/// objects with the same name.
	/// </summary>
	static Texture2D Picture(int id) => new Texture2D { name = "collection_" + (id + 1).ToString("00"), width = 128, height = 128 };

	/// <summary>The Resources prefabs, one set a language, and the collection pictures.</summary>
	static void Resources()
	{
		foreach (var lang in Languages)
		{
			// Registers, for each language, a bare object with four PackedSprite word children,
			// under one resource name.
			var woohoo = Prefab("woohooFeedbacks_" + lang, typeof(Transform));
			foreach (var word in new[] { "nice", "awesome", "whooo", "amazing" })
			{
				Part(woohoo.transform, word, typeof(PackedSprite));
			}
			Engine.RegisterResource("woohooFeedbacks_" + lang, woohoo.gameObject);
			Engine.RegisterResource("water_splash_notification_" + lang, Prefab("water_splash_notification_" + lang, typeof(WaterSplash), typeof(IngameMovingObject)));
			Engine.RegisterResource("MysteryTap_" + lang, Prefab("MysteryTap_" + lang, typeof(PackedSprite)));
		}
		for (int i = 0; i < CollectionSize; i++)
		{
			Engine.RegisterResource("collection/" + Picture(i).name, Picture(i));
		}
	}

	/// <summary>What the generic step cannot know: HUD parts inside their containers, the collection slots,
	/// the upgrade icons and level tags, list rows.</summary>
	static void Details(HUD hud, GUIPopUpLayer popups)
	{
		// Move takes parts that Fill created as direct children of the hud, named after its
		// fields, and puts them into their containers. Each name must still be a direct child of
		// the hud, so a part can be moved only once.
		Move(hud, hud.launchscene_container, "btn_options btn_moregames btn_shop btn_theme_sea btn_theme_iceland btn_theme_iceland_inactive btn_collection go_facebook go_watchVideo");
		Move(hud, hud.btn_theme_iceland_inactive.transform, "go_buyTheme_comp");
		Move(hud, hud.go_buyTheme_comp.transform, "btn_buyIcelandTheme lbl_themechange_title lbl_themechange_coin");
		Move(hud, hud.go_facebook.transform, "lbl_freegem_cash btn_freegems");
		Move(hud, hud.go_watchVideo.transform, "lbl_watchvideo_cash btn_watchVideo");
		Move(hud, hud.btn_hand.transform, "btn_handEffect lbl_hand_help");
		Move(hud, hud.hud_container, "btn_pause btn_jetpack btn_jetpack_nuclear ps_datas lbl_distance lbl_height lbl_speed");
		// each fuel bar moves and hides with its button
		Move(hud, hud.btn_jetpack.transform, "pb_jetpack");
		Move(hud, hud.btn_jetpack_nuclear.transform, "pb_jetpack_nuclear");
		foreach (var name in new[] { "particle", "shine" })
		{
			Part(hud.spr_collection_item.transform, name, typeof(ParticleSystem));
		}
		// Makes icons for the enum values 1 through SurfJump minus 1; were SurfJump 6, that would
		// give 1 to 5. Value 0 and SurfJump itself get no icon.
		var icons = Enumerable.Range(1, (int)Upgrade.Type.SurfJump - 1).Select(i =>
		{
			var icon = (UpgradeIcon)Prefab("icon_" + (Upgrade.Type)i, typeof(UpgradeIcon));
			icon.type = (Upgrade.Type)i;
			return icon;
		}).ToList();
		foreach (var popup in popups.popupLayerElements)
		{
			switch (popup)
			{
				case UpgradeGUI upgrades:
					// The card prefab and the info prefab share this one icon list.
					var item = upgrades.upgradeEmbPrefab.i_card;
					item.iconPrefabs = icons;
					var info = upgrades.upgradeInfoPrefab;
					info.iconPrefabs = icons;
					// Gives five level tags, each a progress bar with its own Animation, as
					// children of the info prefab.
					info.upgradeTags = Enumerable.Range(0, 5).Select(i =>
					{
						var tag = (UIProgressBar)Part(info.transform, "upgradeTag" + i, typeof(UIProgressBar));
						Add<Animation>(tag);
						return tag;
					}).ToList();
					break;
				case CollectionGUI collection:
					collection.collectibles = Enumerable.Range(0, CollectionSize).Select(i => (CollectibleGUI)Part(collection.transform, "collectible" + i, typeof(CollectibleGUI))).ToArray();
					break;
				case AboutGUI about:
					// p_Empty is a prefab through PrefabFields; here it also gets the list
					// container the about list needs.
					Add(about.p_Empty, typeof(UIListItemContainer));
					break;
			}
		}
	}

	static void Move(Component owner, Transform to, string names)
	{
		foreach (var name in names.Split(' '))
		{
			// FindChild searches only the owner's direct children; a name not found there gives
			// null, and setting parent on it throws.
			owner.transform.FindChild(name).parent = to;
		}
	}
}
