// The host's two scenes, built in code as Unity's scene files would hold them: 0 the menu, 1 the game.
// Scripts are added in a working Start order (Database, UI, Inventory and the equip slots before Player).
using System.Collections.Generic;
using DigitalRuby.PyroParticles;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Creates each scene's GameObjects, components and field values directly in code. Index 0 builds
/// the menu and any other index builds the game. BuildGame first makes templates through
/// BuildPrefabs, then the world objects, the UI tree and the player rig. It finishes by adding
/// scripts and pointing their fields at the objects made earlier. Make, At, Inactive and the Add
/// helpers return what they create so calls can chain. The object names chosen here are the names
/// Host's commands use to find them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Any index other than 0, such as 1 or 5, builds the same game scene.
    /// </summary>
    public static void Build(int index)
    {
        if (index == 0) BuildMenu();
        else BuildGame();
    }

    /// <summary>
    /// The ui flag goes to the GameObject constructor; Host's show lists only objects whose
    /// transform is a RectTransform. After SetParent, a child is reset to its parent's origin with
    /// no rotation, so At must come after Make.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, bool ui = false, string tag = null)
    {
        GameObject obj = new GameObject(name, ui);
        if (tag != null) obj.tag = tag;
        if (parent == null) return obj;
        obj.transform.SetParent(parent.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        return obj;
    }

    /// <summary>
    /// Sets the local position, which for a root object is its world position; returns the object
    /// so calls can chain.
    /// </summary>
    private static GameObject At(this GameObject obj, float x, float y, float z)
    {
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj;
    }

    /// <summary>
    /// The object stays in the scene, but Host's Find skips it except for get.
    /// </summary>
    private static GameObject Inactive(this GameObject obj)
    {
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// With the default fill of 1, show prints no percentage; a sprite is loaded by name through
    /// Resources.Load.
    /// </summary>
    private static Image AddImage(GameObject obj, string sprite = null, float fill = 1)
    {
        Image image = obj.AddComponent<Image>();
        if (sprite != null) image.sprite = Resources.Load<Sprite>(sprite);
        image.fillAmount = fill;
        return image;
    }

    /// <summary>
    /// A disabled Text stays on the object, but show leaves its words out.
    /// </summary>
    private static Text AddText(GameObject obj, string text, bool enabled = true)
    {
        Text t = obj.AddComponent<Text>();
        t.text = text;
        t.enabled = enabled;
        return t;
    }

    /// <summary>
    /// A disabled canvas hides its whole subtree from show.
    /// </summary>
    private static Canvas AddCanvas(GameObject obj, bool enabled)
    {
        Canvas canvas = obj.AddComponent<Canvas>();
        canvas.enabled = enabled;
        return canvas;
    }

    private static BoxCollider AddBox(GameObject obj, Vector3 center, Vector3 size, bool trigger = false, bool enabled = true)
    {
        BoxCollider box = obj.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        box.enabled = enabled;
        return box;
    }

    private static Rigidbody AddBody(GameObject obj, bool kinematic, bool gravity)
    {
        Rigidbody body = obj.AddComponent<Rigidbody>();
        body.isKinematic = kinematic;
        body.useGravity = gravity;
        return body;
    }

    /// <summary>
    /// The clip name gains the index and the second value rises by one per clip. Clips("step", 2,
    /// 0.4f) gives step0 at 0.4 and step1 at 1.4.
    /// </summary>
    private static AudioClip[] Clips(string name, int count, float length)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = new AudioClip(name + i, length + i);
        return clips;
    }

    private static void BuildMenu()
    {
        GameObject canvas = Make("MenuCanvas", null, true);
        AddCanvas(canvas, true);
        GameObject menu = Make("Menu", canvas, true);
        GameObject cont = Make("Continue", canvas, true);
        cont.AddComponent<Button>();
        AddImage(cont);
        AddText(Make("Label", cont, true), "Continue");
        AddText(Make("Label", Make("NewGameButton", canvas, true), true), "New game");
        GameObject bear = Make("MenuBear", null).At(0, 0, 5);
        bear.AddComponent<Animator>();
        bear.AddComponent<AudioSource>();

        // The controller is added after the Continue object it points to exists.
        MenuController controller = menu.AddComponent<MenuController>();
        controller.loadGameB = cont;
        controller.moreApps = "example-studio";
        controller.reviewApps = "com.example.wintersurvival";
        bear.AddComponent<BearAniController>().roarSound = new AudioClip("roar", 2);
    }

    /// <summary>
    /// Carries the templates that BuildPrefabs makes over to BuildGame's script setup.
    /// </summary>
    private class Prefabs
    {
        public GameObject slot, pickup, arrow, snow, dragon, fireball;
        public GameObject[] beasts, buildings;
    }

    private static Prefabs BuildPrefabs()
    {
        // Set for the whole of template building and cleared just before the return, so
        // BuildGame's scene objects are made after it is cleared.
        Engine.BuildingPrefabs = true;
        Prefabs p = new Prefabs();

        // The slot template has a background image, an Icon child disabled until it shows an item,
        // a hidden Amount text, and a durability image nested in a frame.
        p.slot = Make("Slot", null, true);
        AddImage(p.slot, "inactive_icon_field");
        p.slot.AddComponent<SlotScript>();
        AddImage(Make("Icon", p.slot, true)).enabled = false;
        AddText(Make("Amount", p.slot, true), "", false);
        AddImage(Make("Durability", Make("DurabilityFrame", p.slot, true), true));

        p.pickup = Make("Pickup", null, true);
        AddImage(p.pickup);
        p.pickup.AddComponent<Destroy>();

        // The arrow template has a moving body without gravity and a 0.2 cube collider.
        p.arrow = Make("Arrow", null);
        p.arrow.AddComponent<ArrowDistance>();
        AddBody(p.arrow, false, false);
        AddBox(p.arrow, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));

        p.snow = Make("Snow", null, false, "Snow");

        p.fireball = Make("Fireball", null);
        p.fireball.AddComponent<MoveForward>().speed = 12;

        // The two arrays pair by index, and the index is also the beast type, so Wolf is type 2
        // with 150 hp.
        string[] beastNames = { "Deer", "Fox", "Wolf", "Boar", "Bear", "Moose" };
        float[] beastHp = { 100, 60, 150, 120, 200, 180 };
        p.beasts = new GameObject[beastNames.Length];
        for (int i = 0; i < beastNames.Length; i++) p.beasts[i] = MakeBeast(beastNames[i], i, beastHp[i]);

        // Reuses the beast build as type 6, then switches off its navigation agent. It also
        // enlarges and raises its box, sets speed 10 and gives it a DemoScript holding the
        // fireball template.
        p.dragon = MakeBeast("Dragon", 6, 300);
        p.dragon.GetComponent<NavMeshAgent>().enabled = false;
        p.dragon.GetComponent<BoxCollider>().size = new Vector3(3, 2, 5);
        p.dragon.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        p.dragon.GetComponent<BeastController>().speed = 10;
        p.dragon.AddComponent<DemoScript>().firePrefab = p.fireball;

        // Each part's array index equals the objectID given to MakeBuilding, running 0 for Bonfire
        // to 11 for Couch; the vectors are collider sizes.
        p.buildings = new[] {
            MakeBuilding("Bonfire", 0, new Vector3(1, 0.6f, 1)),
            MakeBuilding("Base", 1, new Vector3(4, 0.2f, 4)),
            MakeBuilding("Wall", 2, new Vector3(4, 3, 0.3f)),
            MakeBuilding("WindowWall", 3, new Vector3(4, 3, 0.3f)),
            MakeBuilding("DoorWall", 4, new Vector3(4, 3, 0.3f)),
            MakeBuilding("Door", 5, new Vector3(1.2f, 2.2f, 0.2f)),
            MakeBuilding("Roof", 6, new Vector3(4.4f, 0.3f, 4.4f)),
            MakeBuilding("Table", 7, new Vector3(1, 0.8f, 0.6f)),
            MakeBuilding("Chair", 8, new Vector3(0.5f, 1, 0.5f)),
            MakeBuilding("Bed", 9, new Vector3(1, 0.6f, 2)),
            MakeBuilding("Cupboard", 10, new Vector3(1, 2, 0.5f)),
            MakeBuilding("Couch", 11, new Vector3(2, 0.8f, 0.8f)),
        };
        // A Flames child tagged Campfire sits at the bonfire's origin.
        Make("Flames", p.buildings[0], false, "Campfire");
        // Snap points, placed for a base lying as BuildingMode turns it (LookRotation of the floor's normal).
        GameObject basePart = p.buildings[1];
        SnapPoint(basePart, "BasePoint", "Base", new Vector3(0, -2, 0.5f), true);
        SnapPoint(basePart, "BaseAddPoint", "BaseAdd", new Vector3(4.2f, 0, 0.1f), false);
        SnapPoint(basePart, "IntAddPoint", "IntAdd", new Vector3(0, 0, 0.4f), true);
        // All three wall kinds get a roof point 3 units up; only DoorWall also gets a door point
        // at 1.1.
        SnapPoint(p.buildings[2], "RoofPoint", "Roof", new Vector3(0, 3, 0), false);
        SnapPoint(p.buildings[3], "RoofPoint", "Roof", new Vector3(0, 3, 0), false);
        SnapPoint(p.buildings[4], "RoofPoint", "Roof", new Vector3(0, 3, 0), false);
        SnapPoint(p.buildings[4], "DoorPoint", "Door", new Vector3(0, 1.1f, 0), false);
        // Only indices 7 to 11 (Table to Couch) get InteriorScript and a kinematic body without
        // gravity.
        for (int i = 7; i < p.buildings.Length; i++)
        {
            p.buildings[i].AddComponent<InteriorScript>();
            AddBody(p.buildings[i], true, false);
        }

        Engine.BuildingPrefabs = false;
        return p;
    }

    private static GameObject MakeBeast(string name, int type, float hp)
    {
        // Every beast shares rotDamping 3 and speed 2. Its three sound clips take the lower-case
        // name, so Wolf gets wolf0, wolf1 and wolf2.
        GameObject beast = Make(name, null, false, "Beast");
        BeastController controller = beast.AddComponent<BeastController>();
        controller.beastType = type;
        controller.startHp = hp;
        controller.rotDamping = 3;
        controller.speed = 2;
        controller.animalSFX = Clips(name.ToLowerInvariant(), 3, 1);
        beast.AddComponent<Animator>();
        beast.AddComponent<AudioSource>();
        beast.AddComponent<NavMeshAgent>();
        AddBody(beast, true, false);
        // A box 1.5 high centred at 0.75 rests its base on the object's origin.
        AddBox(beast, new Vector3(0, 0.75f, 0), new Vector3(1, 1.5f, 2));
        Make("Model", beast).AddComponent<SkinnedMeshRenderer>();
        return beast;
    }

    private static GameObject MakeBuilding(string name, int index, Vector3 size)
    {
        GameObject part = Make(name, null, false, "Building");
        // The SavedObject ID is the part's index in the buildings array.
        part.AddComponent<SavedObject>().objectID = index;
        part.AddComponent<Destroy>();
        part.AddComponent<MeshRenderer>().sharedMaterial = new Material(name.ToLowerInvariant());
        // The box centre is size.y/2 − 0.1, so its base lies 0.1 below the origin. A 3-high wall
        // spans −0.1 to 2.9. The collider starts disabled.
        AddBox(part, new Vector3(0, size.y / 2 - 0.1f, 0), size, false, false);
        // Only the bonfire, index 0, gets a light and a fire clip.
        if (index == 0)
        {
            part.AddComponent<Light>();
            part.AddComponent<AudioSource>().clip = new AudioClip("fire", 4);
        }
        return part;
    }

    /// <summary>A trigger box, off until its part is placed; turned so that its world rotation is upright.</summary>
    private static void SnapPoint(GameObject part, string name, string tag, Vector3 local, bool upright)
    {
        GameObject point = Make(name, part, false, tag);
        // Set after Make's reset to the part's origin, so this offset is kept.
        point.transform.localPosition = local;
        if (upright) point.transform.localRotation = Quaternion.Euler(90, 0, 0);
        // IntAdd points get a flat 1 × 0.4 × 1 box and every other tag a 1 × 0.6 × 0.4 box; all
        // are disabled triggers.
        AddBox(point, Vector3.zero, tag == "IntAdd" ? new Vector3(1, 0.4f, 1) : new Vector3(1, 0.6f, 0.4f), true, false);
    }

    private static void BuildGame()
    {
        // The templates come first, because the placed beasts below and the script fields later
        // need them.
        Prefabs prefabs = BuildPrefabs();

        // The world.
        GameObject terrain = Make("Terrain", null, false, "WinterTerrain");
        // A 1-high box centred at −0.5 puts the floor's top at y = 0 across 500 × 500.
        GameObject floor = Make("Floor", null, false, "Floor").At(0, -0.5f, 0);
        AddBox(floor, Vector3.zero, new Vector3(500, 1, 500));
        GameObject tree = Make("Tree", null).At(-12, 0, 0);
        // The tagged Trunk child carries the collider and, later, the ResourceController, not the
        // Tree root.
        GameObject trunk = Make("Trunk", tree, false, "Wood");
        AddBox(trunk, new Vector3(0, 2, 0), new Vector3(0.8f, 4, 0.8f));
        GameObject ore = Make("Ore", null, false, "Ore").At(-12, 0, -10);
        AddBox(ore, new Vector3(0, 0.75f, 0), new Vector3(1.5f, 1.5f, 1.5f));
        GameObject mithril = Make("Mithril", null, false, "MithrilOre").At(-12, 0, -20);
        AddBox(mithril, new Vector3(0, 0.75f, 0), new Vector3(1.5f, 1.5f, 1.5f));
        GameObject door = Make("Door", null).At(12, 0, -10);
        door.AddComponent<Animator>();
        // The door's trigger is a child tagged Doortrigger, 2 high, with its base at the door's
        // origin.
        AddBox(Make("DoorTrigger", door, false, "Doortrigger"), new Vector3(0, 1, 0), new Vector3(1.2f, 2, 0.3f));
        GameObject nest = Make("DragonNest", null).At(0, 20, -70);
        GameObject landing = Make("Landing", null).At(50, 0, -60);
        // A trigger 10 × 2 × 10 raised by 1 so its base is at ground level; it becomes the
        // player's spawn platform.
        AddBox(landing, new Vector3(0, 1, 0), new Vector3(10, 2, 10), true);
        // The dragon's tour from the nest to the landing.
        Vector3[] tour = { new Vector3(15, 25, -85), new Vector3(30, 25, -90), new Vector3(45, 20, -80) };
        // Named Waypoint1 to Waypoint3 with disabled 10-unit triggers; their transforms go to
        // PlayerController.points.
        GameObject[] waypoints = new GameObject[tour.Length];
        for (int i = 0; i < waypoints.Length; i++)
        {
            waypoints[i] = Make("Waypoint" + (i + 1), null, false, "Waypoint").At(tour[i].x, tour[i].y, tour[i].z);
            AddBox(waypoints[i], Vector3.zero, new Vector3(10, 10, 10), true, false);
        }
        GameObject skyDragon = Make("SkyDragon", null).At(0, 60, 0);
        skyDragon.AddComponent<Animator>();
        AddBody(skyDragon, true, false);
        AddBox(skyDragon, Vector3.zero, new Vector3(3, 2, 5));
        Vector3[] skyPoints = { new Vector3(0, 60, 120), new Vector3(120, 60, 120), new Vector3(120, 60, 0), new Vector3(0, 60, -20) };
        Transform[] skyWaypoints = new Transform[skyPoints.Length];
        for (int i = 0; i < skyPoints.Length; i++)
        {
            GameObject point = Make("SkyPoint" + (i + 1), null, false, "Waypoint").At(skyPoints[i].x, skyPoints[i].y, skyPoints[i].z);
            // Only SkyPoint1's 30-unit trigger starts enabled; all four transforms go to the
            // DragonController.
            AddBox(point, Vector3.zero, new Vector3(30, 30, 30), true, i == 0);
            skyWaypoints[i] = point.transform;
        }
        GameObject music = Make("Music", null);
        music.AddComponent<AudioSource>();
        GameObject spawner = Make("Spawner", null).At(0, 20, 0);
        // Copies of beast templates 0 and 2, renamed so commands can address them as Deer and
        // Wolf.
        GameObject deer = Instantiate(prefabs.beasts[0], "Deer", new Vector3(30, 0, 35));
        GameObject wolf = Instantiate(prefabs.beasts[2], "Wolf", new Vector3(-30, 0, 35));

        // The interface.
        GameObject ui = Make("UI", null, true, "mainCanvas");
        AddCanvas(ui, true);
        Text hpText = AddText(Make("HpText", ui, true), "");
        Text foodText = AddText(Make("FoodText", ui, true), "");
        Text coldText = AddText(Make("ColdText", ui, true), "");
        Text armorText = AddText(Make("ArmorText", ui, true), "");
        Text timerText = AddText(Make("TimerText", ui, true), "");
        Text ammoText = AddText(Make("AmmoText", ui, true), "", false);
        Image hpBar = AddImage(Make("HpBar", ui, true));
        Image foodBar = AddImage(Make("FoodBar", ui, true));
        // The cold bar starts empty, so show prints "ColdBar 0%" at the start.
        Image coldBar = AddImage(Make("ColdBar", ui, true), null, 0);
        Image freezeShader = AddImage(Make("FreezeShader", ui, true));
        Image shade = AddImage(Make("Shade", ui, true));
        shade.enabled = false;
        GameObject resPanel = Make("ResPanel", ui, true);
        resPanel.AddComponent<Animator>();
        GameObject[] warnings = new GameObject[3];
        string[] warningNames = { "WarningHp", "WarningFood", "WarningCold" };
        string[] warningTexts = { "Low health!", "You are hungry!", "You are freezing!" };
        // Index 0 is health, 1 food and 2 cold, matching the warningHp, warningFood and
        // warningCold fields below. Each warning's canvas starts disabled, so show omits it.
        for (int i = 0; i < 3; i++)
        {
            warnings[i] = Make(warningNames[i], ui, true);
            AddCanvas(warnings[i], false);
            warnings[i].AddComponent<Animator>();
            AddText(Make("Label", warnings[i], true), warningTexts[i]);
        }
        // The progress and making bars start with hidden canvases and zero fill.
        GameObject progress = Make("ProgressBar", ui, true);
        Canvas progressCanvas = AddCanvas(progress, false);
        Image progressFill = AddImage(Make("ProgressFill", progress, true), null, 0);
        GameObject making = Make("MakingBar", ui, true);
        Canvas makingCanvas = AddCanvas(making, false);
        Image makingFill = AddImage(Make("MakingFill", making, true), null, 0);
        GameObject craftInfo = Make("CraftInfo", ui, true);
        Canvas craftInfoCanvas = AddCanvas(craftInfo, true);
        GameObject map = Make("Map", ui, true);
        Canvas mapCanvas = AddCanvas(map, false);
        GameObject mapImage = Make("MapImage", map, true);
        AddImage(mapImage);
        GameObject mapMarker = Make("MapMarker", map, true);
        AddImage(mapMarker);

        GameObject inventoryCanvas = Make("InventoryCanvas", ui, true);
        Canvas inventoryLayer = AddCanvas(inventoryCanvas, false);
        GameObject inventory = Make("Inventory", inventoryCanvas, true, "Inventory");
        GameObject trash = Make("Trash", inventoryCanvas, true);
        AddImage(trash);
        GameObject equipCanvas = Make("EquipCanvas", inventoryCanvas, true);
        Canvas equipLayer = AddCanvas(equipCanvas, false);
        // The eight equip slots keep this order in equipSlots and in the EquipController array
        // built from it.
        string[] equipNames = { "Weapon", "OffHand", "Chest", "Legs", "Arms", "Shoes", "Head", "Ammo" };
        GameObject[] equipSlots = new GameObject[equipNames.Length];
        for (int i = 0; i < equipNames.Length; i++)
        {
            equipSlots[i] = Make(equipNames[i], equipCanvas, true);
            AddImage(equipSlots[i], "inactive_icon_field");
            AddImage(Make("Icon", equipSlots[i], true)).enabled = false;
        }
        GameObject inventoryBack = Make("InventoryBack", ui, true);
        Canvas backLayer = AddCanvas(inventoryBack, false);
        // Layer 0 is the equip canvas itself; the craft and build tabs are layers 1 and 2.
        GameObject[] tabs = { equipCanvas, Make("CraftTab", ui, true).Inactive(), Make("BuildTab", ui, true).Inactive() };
        string[] buttonNames = { "EquipButton", "CraftButton", "BuildButton" };
        GameObject[] buttons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Only the craft and build tabs get a Title, with "Tab" removed, so CraftTab shows
            // "Craft".
            if (i > 0) AddText(Make("Title", tabs[i], true), tabs[i].name.Replace("Tab", ""));
            buttons[i] = Make(buttonNames[i], inventoryBack, true);
            AddImage(buttons[i]);
            ((RectTransform)buttons[i].transform).sizeDelta = new Vector2(65, 55);
        }
        GameObject craftLayerObject = Make("CraftCanvas", ui, true);
        Canvas craftLayer = AddCanvas(craftLayerObject, false);
        GameObject fastInfo = Make("FastInfo", ui, true, "FastInfo");
        AddCanvas(fastInfo, false);
        AddText(Make("Description", fastInfo, true), "");
        ((RectTransform)fastInfo.transform).sizeDelta = new Vector2(200, 80);
        GameObject fastSlots = Make("FastSlots", ui, true, "minventory");
        // In each fast slot the Icon is the first child; the ShortcutMenu setup finds it with
        // GetChild(0).
        for (int i = 0; i < 4; i++)
        {
            GameObject fast = Make("Fast" + (i + 1), fastSlots, true);
            AddImage(fast, "inactive_icon_field");
            AddImage(Make("Icon", fast, true)).enabled = false;
        }
        GameObject pausePanel = Make("PausePanel", ui, true);
        Animator pauseAnimator = pausePanel.AddComponent<Animator>();
        GameObject likePanel = Make("LikePanel", ui, true);
        Animator likeAnimator = likePanel.AddComponent<Animator>();
        // The save lock and the reward timer start inactive.
        GameObject saveLock = Make("SaveLock", ui, true).Inactive();
        AddText(Make("Label", saveLock, true), "Saving is locked");
        GameObject rewardButton = Make("RewardButton", ui, true);
        Image rewardIcon = AddImage(rewardButton);
        GameObject timerObject = Make("RewardTimer", ui, true).Inactive();
        Image timerImage = AddImage(timerObject);
        GameObject bag = Make("BagPanel", ui, true);
        Canvas bagCanvas = AddCanvas(bag, false);
        Text countText = AddText(Make("AmmoCount", bag, true), "");
        GameObject mobileControl = Make("MobileControl", ui, true);
        GameObject closer = Make("Closer", ui, true);

        // The player.
        GameObject player = Make("Player", null, false, "Player").At(0, 0, 10);
        Animator handsAnimator = player.AddComponent<Animator>();
        // A 1.8-high box centred at 0.9 stands the player on the ground at (0, 0, 10).
        AddBox(player, new Vector3(0, 0.9f, 0), new Vector3(0.6f, 1.8f, 0.6f));
        // The camera sits at eye height as a child tagged MainCamera. Host's go command turns
        // Camera.main separately from the player.
        GameObject cameraObject = Make("Camera", player, false, "MainCamera").At(0, 1.6f, 0);
        Camera camera = cameraObject.AddComponent<Camera>();
        BoxCollider cameraCol = AddBox(cameraObject, Vector3.zero, new Vector3(0.4f, 0.4f, 0.4f), true);
        Rigidbody cameraBody = AddBody(cameraObject, true, false);
        Animator deadAnimator = cameraObject.AddComponent<Animator>();
        GameObject arrowPos = Make("ArrowPos", cameraObject).At(0.1f, -0.1f, 0.6f);
        GameObject arrowPosForBow = Make("ArrowPosForBow", cameraObject).At(0, -0.1f, 0.6f);
        GameObject cameraPoint = Make("CameraPoint", cameraObject).At(0, 0, 3).Inactive();
        GameObject hands = Make("Hands", cameraObject, false, "HandsAni");
        Animator handAnimator = hands.AddComponent<Animator>();
        // Each hand model has a mesh child whose name swaps Hand for Mesh, such as AxeHand to
        // AxeMesh, and whose renderer starts disabled.
        string[] handNames = { "AxeHand", "PickHand", "BowHand", "SwordHand", "CrossbowHand", "SpearHand", "DragonBowHand", "DragonCrossbowHand", "DragonSpearHand", "DragonSwordHand" };
        GameObject[] handModels = new GameObject[handNames.Length];
        for (int i = 0; i < handNames.Length; i++)
        {
            handModels[i] = Make(handNames[i], hands);
            Make(handNames[i].Replace("Hand", "Mesh"), handModels[i]).AddComponent<MeshRenderer>().enabled = false;
        }
        GameObject arrowInBow = Make("ArrowInBow", hands).Inactive();
        GameObject boltInCrossbow = Make("BoltInCrossbow", hands).Inactive();
        GameObject torch = Make("Torch", hands);
        MeshRenderer torchMesh = torch.AddComponent<MeshRenderer>();
        torchMesh.enabled = false;
        GameObject torchFire = Make("TorchFire", torch).Inactive();

        // Scripts, in a working Start order.
        GameObject database = Make("Database", null, false, "ItemDatabase");
        ItemDatabase itemDatabase = database.AddComponent<ItemDatabase>();
        // The craft controller shares the Database object and takes the ItemDatabase added just
        // before it.
        CraftController craft = database.AddComponent<CraftController>();
        craft.database = itemDatabase;
        craft.makingBar = makingCanvas;
        craft.infoText = craftInfoCanvas;
        craft.makingProgress = makingFill;

        UIController uiController = ui.AddComponent<UIController>();
        uiController.LikeUsUrl = "https://www.example.com/like-winter-survival";
        uiController.closer = closer;
        uiController.animPause = pauseAnimator;
        uiController.animLike = likeAnimator;
        uiController.SaveLock = saveLock;
        uiController.Layers = tabs;
        // The canvas order is inventory, equip, craft, inventory back, map.
        uiController.canvasLayers = new[] { inventoryLayer, equipLayer, craftLayer, backLayer, mapCanvas };
        uiController.Buttons = buttons;
        uiController.mainPanel = bagCanvas;
        uiController.TimerImg = timerImage;
        uiController.TimerImgObj = timerObject;
        uiController.rewardedTimer = rewardIcon;
        uiController.rewardRes = new[] { 1, 2, 3, 6, 19 };
        uiController.countText = countText;
        uiController.Map = new[] { mapImage };
        uiController.bagLayer = bagCanvas;
        // Both animated panels get a TimeScale that refers back to the same UI controller.
        pausePanel.AddComponent<TimeScale>().UITroller = uiController;
        likePanel.AddComponent<TimeScale>().UITroller = uiController;

        InventoryController inventoryController = inventory.AddComponent<InventoryController>();
        inventoryController.slots = prefabs.slot;
        inventoryController.upItemPrefab = prefabs.pickup;
        inventoryController.equipSlots = equipSlots;
        inventoryController.MobileControl = mobileControl.transform;
        inventoryController.Canvas = (RectTransform)ui.transform;
        EquipController[] equipped = new EquipController[equipSlots.Length];
        // Each equip slot gets an EquipController, and each one's playTroller is set once the
        // PlayerController exists.
        for (int i = 0; i < equipSlots.Length; i++) equipped[i] = equipSlots[i].AddComponent<EquipController>();
        trash.AddComponent<ItemDestroy>();
        for (int i = 0; i < 4; i++)
        {
            // actImage is the slot's own background Image, and itemImage is its Icon child's
            // Image.
            ShortcutMenu fast = fastSlots.transform.GetChild(i).gameObject.AddComponent<ShortcutMenu>();
            fast.actImage = fast.GetComponent<Image>();
            fast.itemImage = fast.transform.GetChild(0).GetComponent<Image>();
        }

        PlayerController playerController = player.AddComponent<PlayerController>();
        player.AddComponent<FirstPersonController>();
        foreach (EquipController e in equipped) e.playTroller = playerController;
        playerController.anim = handsAnimator;
        playerController.DeadAnim = deadAnimator;
        playerController.HandDeadAnim = handAnimator;
        playerController.Shade = shade;
        playerController.resAnim = resPanel.GetComponent<Animator>();
        playerController.handCamera = camera;
        playerController.cameraCol = cameraCol;
        playerController.cameraBody = cameraBody;
        playerController.arrow = prefabs.arrow;
        playerController.ArrowPrefab = prefabs.arrow;
        playerController.snowFab = prefabs.snow;
        playerController.mapPosition = mapMarker.transform;
        playerController.steps = Clips("step", 2, 0.4f);
        playerController.handsAudio = Clips("hands", 7, 0.5f);
        playerController.backgroundAudio = Clips("wind", 1, 10);
        playerController.playerHands = player.AddComponent<AudioSource>();
        playerController.progressBarFloat = progressFill;
        playerController.progressBar = progressCanvas;
        playerController.arrowPos = arrowPos.transform;
        playerController.arrowPosForBow = arrowPosForBow.transform;
        playerController.hpBar = hpBar;
        playerController.hungryBar = foodBar;
        playerController.freezeBar = coldBar;
        playerController.freezeShader = freezeShader;
        playerController.warningHp = warnings[0];
        playerController.warningFood = warnings[1];
        playerController.warningCold = warnings[2];
        playerController.cameraPoint = cameraPoint;
        playerController.torchFire = torchFire;
        playerController.torchMesh = torchMesh;
        playerController.ammoValue = ammoText;
        playerController.playerArmorText = armorText;
        playerController.playerHpText = hpText;
        playerController.playerFoodText = foodText;
        playerController.playerColdText = coldText;
        // ConvertAll passes the waypoints' transforms rather than the objects.
        playerController.points = System.Array.ConvertAll(waypoints, w => w.transform);
        playerController.spawnPlatforms = new[] { landing.transform };
        playerController.equippedItems = equipped;
        playerController.hands = handModels;
        playerController.buildingPrefabs = prefabs.buildings;
        // Twelve IDs, one for each entry in buildingPrefabs, paired by index.
        playerController.buildingPrefabsId = new[] { 17, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33 };
        playerController.weaponIds = new[] { 0, 4, 9, 10, 11, 12, 13, 14, 15, 16 };
        List<Material> mats = new List<Material>();
        // Twelve materials, tint0 to tint11, become the floor materials.
        for (int i = 0; i < 12; i++) mats.Add(new Material("tint" + i));
        playerController.floorMats = mats.ToArray();
        playerController.dragonPre = prefabs.dragon;
        playerController.dragonParent = nest.transform;
        playerController.timerText = timerText;
        playerController.arrowInBow = arrowInBow;
        playerController.crossInBow = boltInCrossbow;

        door.AddComponent<Door>();
        // Tree, ore and mithril each get a ResourceController with resCount 2.
        trunk.AddComponent<ResourceController>().resCount = 2;
        ore.AddComponent<ResourceController>().resCount = 2;
        mithril.AddComponent<ResourceController>().resCount = 2;
        // The spawner gets all six beast templates, a limit of 5 beasts and the player's
        // transform.
        SpawnController spawn = spawner.AddComponent<SpawnController>();
        spawn.beastPrefab = prefabs.beasts;
        spawn.MaxBeast = 5;
        spawn.playerPos = player.transform;
        skyDragon.AddComponent<DragonController>().points = skyWaypoints;
        music.AddComponent<BackAudio>().backAudio = Clips("music", 3, 3);
    }

    /// <summary>A placed copy of a prefab, named as it stands in the scene.</summary>
    private static GameObject Instantiate(GameObject prefab, string name, Vector3 position)
    {
        // The copy takes the given position and no rotation; setting the name afterwards makes it
        // match the name passed in.
        GameObject obj = Object.Instantiate(prefab, position, Quaternion.identity);
        obj.name = name;
        return obj;
    }
}
