/*
 * Runs the first-person survival player each frame. It keeps a dragon respawn countdown in
 * PlayerPrefs, mirrors the equipped slots, handles the O and E keys, turns hunger and cold into
 * health loss, previews and places buildings from the off-hand slot, and moves the snow and the
 * minimap marker. Equipped slot indexes have fixed roles: 0 is the weapon, 1 the off-hand, 2 to 6
 * armour summed into Armor, and 7 ammunition. Weapon-swap state lives in the shared
 * InventoryController, which takenWeaponType and its coroutine update in two timed steps.
 * SaveWorld writes position, inventory and buildings and sets Load, which Start reads back after
 * the next scene load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityStandardAssets.Characters.FirstPerson;
using System;

public class PlayerController: MonoBehaviour {

	/// <summary>
	/// Found by the "Inventory" tag in Start. Its swapDone, currentWeaponId, weaponEquipId,
	/// takenWeaponId, currentHandId and prevousHandId fields carry the weapon-swap state this class
	/// reads and writes.
	/// </summary>
	private InventoryController troller;
	private CraftController craftTroller;
	private RigidbodyFirstPersonController rbTroller;
	private FirstPersonController FPController;
	private HeadBob cameraBob;
	public RectTransform shader;

	private int weapontype = 1;
	public Animator anim, DeadAnim, HandDeadAnim;
	/// <summary>
	/// Clamped to 100 in PlayerLive. At 0 or below it is held at 0 and the death animators run
	/// until a revive.
	/// </summary>
	public float currHp = 100;
	/// <summary>
	/// Drops by a quarter point per second while alive, so 100 empties in 400 seconds. At 0 it
	/// drains health by one point per second.
	/// </summary>
	public float currHungry = 100;
	public Image Shade;
	public Animator resAnim;
	public Transform fakeObject;
	public Camera handCamera;
	public BoxCollider cameraCol;
	public Rigidbody cameraBody;
	public GameObject arrow, snowFab;
	public Transform mapPosition;
	//sound clips
	public AudioClip[] steps,handsAudio,backgroundAudio;
	public AudioSource playerHands;
	//progress info
	private float progressBarDelay;
	/// <summary>
	/// Seconds since the last ShowAttack. The progress bar is shown only while this is under 3.
	/// </summary>
	private float hitTime = 0;
	public Image progressBarFloat;
	public Canvas progressBar;
	public float damage;

	public Transform arrowSpawn;
	private float startAniTime = 0;
	private int aniType;
	/// <summary>
	/// Counts takenWeaponType calls made while the UI is closed. The empty-weapon branch needs a
	/// count above 0, so the first call, from Start, never takes it.
	/// </summary>
	private int takenWeaponTypeIteration;
	public Image hpBar;
	public Image hungryBar;
	public Image freezeBar;
	public GameObject instObject,cameraPoint;
	public Image freezeShader;
	public GameObject warningHp,warningFood,warningCold;
	public GameObject torchFire;
	public MeshRenderer torchMesh;
	public bool torchActive;
	/// <summary>
	/// Holds torchActive as it was when the last swap coroutine finished, so takenWeaponType can
	/// notice a torch change on its own.
	/// </summary>
	private bool pastTorchActive;
	public Button buildButton;
	public Image buildButtsprite;
	public Text ammoValue;
	public Text playerArmorText;
	public Text playerHpText;
	public Text playerFoodText;
	public Text playerColdText;
	public Item equipWeapon,offHand;
	public Transform[] points;
	public Transform[] spawnPlatforms;

	public float resTime = 0;
	/// <summary>
	/// Ranges from 0 to 100. Above 80 the cold warning shows, and at 100 health drains.
	/// </summary>
	private float currFreeze = 0;
	private float scaleValue = 1;
	public float Armor = 0;
	private float roundValue;
	private float distance,fireDistance;
	private float torchWarm,armorWarm,bonfireWarm;
	private bool isChangeValue = false;
	/// <summary>
	/// building is true while the off-hand holds a placeable item. isBuildThis says whether the
	/// current preview spot is valid, and Attack places only when it is.
	/// </summary>
	private bool building = false,isBuildThis=false;
	public bool res,isReadyToCook;
	/// <summary>
	/// selBuildPrefabId indexes buildingPrefabs, chosen in TakeBuildingEvent by matching
	/// buildingPrefabsId. addBuildTypeId is set by each placement branch in BuildingMode.
	/// </summary>
	private int selBuildPrefabId,addBuildTypeId;
	public float leatherValue;
	private float meatValue;
	private Collider instObjCol;
	/// <summary>
	/// The preview's rotation when it was created. BuildingMode restores it when the preview floats
	/// at cameraPoint.
	/// </summary>
	private Quaternion instObjRotation;
	/// <summary>
	/// hitObject is the last snap target. Attack disables its collider on placement, after which
	/// raycasts no longer hit that slot.
	/// </summary>
	private GameObject terrainParent,hitObject;
	private GameObject lastSnow;


	//equipped items
	public List<Item> characterAmo = new List<Item>();
	/// <summary>
	/// Index roles: 0 weapon, 1 off-hand, 2 to 6 armour, 7 ammunition.
	/// </summary>
	public EquipController[] equippedItems;
	public GameObject[] hands,buildingPrefabs;
	/// <summary>
	/// buildingPrefabsId runs parallel to buildingPrefabs, and weaponIds runs parallel to hands;
	/// the same index picks the matching entry in each pair.
	/// </summary>
	public int[] buildingPrefabsId,weaponIds;
	public Material[] floorMats;
	public Material baseMaterial,baseMaterial2;
	public bool dragonDie;
	public GameObject dragonPre;
	public Transform dragonParent;
	private MeshRenderer instMeshRender;
	private bool timerActive;
	private bool dragonSpawned=false;

	/// <summary>
	/// Cleared by OnApplicationPause on resume. DragonTimer then sets it and rereads the stored
	/// time once.
	/// </summary>
	private bool paused;
	//timer work
	private float starttime;
	private float currenttime;
	/// <summary>
	/// Starts above 0, so the first active frame enters the countdown branch rather than the reset.
	/// </summary>
	private float timecount = 1f;
	private float secTime;
	private float incSec;
	/// <summary>
	/// Seconds between the stored pause time and now, as computed by GetUserTime.
	/// </summary>
	public float difTime;
	/// <summary>
	/// Length of the dragon countdown, in seconds.
	/// </summary>
	private float timerTime = 10f;
	public Text timerText;
	private float d;
	private float h;
	private float m;
	private float s;
	private static PlayerController _inst;

	public Transform arrowPos,arrowPosForBow;
	public GameObject ArrowPrefab;
	public Rigidbody bowArrow,crossbowArrow;
	private bool bowShot;
	private bool crossBowShot;
	public GameObject arrowInBow,crossInBow;
	/// <summary>
	/// Returns the instance set in Awake. If several exist, the last Awake wins, and it is null
	/// before any Awake runs.
	/// </summary>
	public static PlayerController Inst
	{
		get
		{
			return _inst;
		}
	}
	void Awake()
	{
		_inst = this;
	}

	/// <summary>
	/// Called every frame from Update. While active, incSec counts up and starttime − incSec is
	/// shown as minutes and seconds. For example, difTime 4 gives starttime 6, and after 2.5 s
	/// timecount is 3.5 and the text reads "00:03".
	/// </summary>
	private void DragonTimer(){

		// Recomputed each frame, so a difTime refreshed by GetUserTime takes effect at once.
		starttime = timerTime-difTime;


		if (!paused) {
			paused = true;
			GetUserTime();
		}
			
		// A death flagged through dragonDie while the timer is idle rereads the stored time once
		// and starts the countdown.
		if (dragonDie && !timerActive) {
			GetUserTime();
			timerActive = true;
		}
		if (timerActive) {
			if (timecount > 0) {
				if (dragonDie == true) {
					incSec += Time.deltaTime;
					timecount = (starttime - incSec);	
					h = Mathf.Floor(timecount);
					// Splits the remaining seconds: a timecount of 75.4 gives m 1 and s 15, shown
					// as "01:15".
					m = Mathf.Floor(timecount / 60);
					s = Mathf.Floor(timecount % 60);
					timerText.text = "next dragon at " + m.ToString("00") + ":" + s.ToString("00");
				}
			} else {
				// When the countdown runs out, everything is reset to a full timerTime and the
				// next dragon is spawned. The timer goes idle, so the next death reads the stored
				// time again and counts down from it.
				incSec = 0;
				timecount = timerTime;
				dragonDie = false;
				timerActive = false;
				timerText.text = "Kill the dragon";
				starttime = timerTime;
				SpawnDragon ();
			} 

		}
	}

	/// <summary>
	/// Clearing DragonDie to 0 marks a live dragon, so the next start spawns it again through
	/// the first branch in Start.
	/// </summary>
	private void SpawnDragon(){
		Instantiate (dragonPre, dragonParent.position, Quaternion.identity);
		PlayerPrefs.SetInt ("DragonDie", 0);
	}
	/// <summary>
	/// Only the day count, hour and minute are stored, so the elapsed time has one-minute
	/// resolution.
	/// </summary>
	private void SetUserTime(){
		Debug.Log ("SetUserTime");
		// A day index counted from DateTime.MinValue. GetUserTime subtracts it from today's index
		// to get whole days passed.
		PlayerPrefs.SetFloat ("DragonDieD", (System.DateTime.Now - System.DateTime.MinValue).Days);
		PlayerPrefs.SetFloat ("DragonDieH", System.DateTime.Now.Hour);
		PlayerPrefs.SetFloat ("DragonDieM", System.DateTime.Now.Minute);
	}
	/// <summary>
	/// Turns the stored pause moment and the current clock into seconds and keeps the gap in
	/// difTime. The days between them count 86400 each, so stored 10:15 and now 10:20 of the
	/// next day give 86400 + 300 = 86700. With no stored key, difTime keeps its previous value.
	/// </summary>
	private void GetUserTime()
	{
		Debug.Log ("GetUserTime");
		if (PlayerPrefs.HasKey ("DragonDieD")) {
			d = PlayerPrefs.GetFloat("DragonDieD");
			h = PlayerPrefs.GetFloat("DragonDieH");
			m = PlayerPrefs.GetFloat("DragonDieM");
			starttime = h * 3600 + m * 60;
			currenttime = ((DateTime.Now - DateTime.MinValue).Days - d) * 86400+DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60;
			difTime = currenttime - starttime;

			// Because the stored time has whole-minute resolution, difTime is either 0, which
			// leaves the full 10 seconds, or at least 60. A gap of 60 or more makes starttime
			// negative, so timecount falls below zero and the reset branch runs.
			starttime = timerTime - difTime;
		}
	}
	/// <summary>
	/// Unity calls this on pause and on resume. A pause stores the clock, and a resume clears
	/// paused so DragonTimer rereads the gap on its next frame.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		paused = pauseStatus;
		if (pauseStatus) {
			SetUserTime ();
		}
	}
	void Start () {
		// Runs first, so difTime is current before the spawn decision below.
		GetUserTime();
		// A dragon is spawned when none has been recorded yet or when the last one is marked alive
		// (0), since dragons are not saved. It is also spawned when more than timerTime seconds
		// have passed since the saved time.
		if (PlayerPrefs.GetInt("DragonDie") == 0 || !(PlayerPrefs.HasKey("DragonDie"))) {
			timerText.text = "Kill the dragon";
			SpawnDragon ();

		} else if (difTime > timerTime) {
			Debug.Log ("SpawnDragon");
			timerText.text = "Kill the dragon";
			
			SpawnDragon ();
			timerActive = false;
		} else {
			Debug.Log ("startTimer");
			starttime = timerTime - difTime;
			timerActive = true;
			dragonDie = true;
		}
		
		// Start needs objects tagged "Inventory", "ItemDatabase" and "WinterTerrain" in the scene;
		// a missing one leaves a null that throws on the GetComponent call.
		troller = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<InventoryController>();
		craftTroller = GameObject.FindGameObjectWithTag ("ItemDatabase").GetComponent<CraftController>();
		terrainParent = GameObject.FindGameObjectWithTag ("WinterTerrain");
		FPController = GetComponent<FirstPersonController> ();
		troller.swapDone = true;
		// 100 is the same value takenWeaponType writes for an empty weapon hand.
		troller.currentWeaponId = 100;
		equipWeapon = equippedItems [0].item;	
		offHand = equippedItems [1].item;	
		StartCoroutine (start_coroutine ());
		// Load is 1 only after SaveWorld or LoadWorld. Buildings are rebuilt from the building_i
		// keys (prefab index, then px/py/pz and rx/ry/rz) that SavePlayerInventory writes.
		if (PlayerPrefs.GetInt ("Load") == 1) {
			int buildingCount = PlayerPrefs.GetInt ("building_n", 0);
			Debug.Log (buildingCount);

			for (int i = 0; i < buildingCount; i++) {
				int prefabId = PlayerPrefs.GetInt ("building_" + i.ToString ());
				Debug.Log (prefabId);
				// The saved id indexes buildingPrefabs directly. SavePlayerInventory stores
				// SavedObject.objectID here, so each building's objectID must equal its prefab's
				// index in buildingPrefabs.
				GameObject instObj = Instantiate (buildingPrefabs [prefabId]);
				if (instObj.GetComponent<Collider> ()) {
					instObj.GetComponent<Collider> ().enabled = true;
				}
				instObj.transform.position = new Vector3 (PlayerPrefs.GetFloat ("building_" + i.ToString () + "px"), PlayerPrefs.GetFloat ("building_" + i.ToString () + "py"), PlayerPrefs.GetFloat ("building_" + i.ToString () + "pz"));
				instObj.transform.rotation = Quaternion.Euler(PlayerPrefs.GetFloat ("building_" + i.ToString () + "rx"), PlayerPrefs.GetFloat ("building_" + i.ToString () + "ry"), PlayerPrefs.GetFloat ("building_" + i.ToString () + "rz"));

			}
			// Inventory and equipped slots are refilled before TakeBuildingEvent reads slot 1 to
			// build a preview.
			LoadInventory ();
			TakeBuildingEvent ();
			transform.position = new Vector3 (PlayerPrefs.GetFloat ("playerPos.x"), PlayerPrefs.GetFloat ("playerPos.y"), PlayerPrefs.GetFloat ("playerPos.z"));
		}
		// Places one snow object above the player; Update replaces it whenever the player moves
		// more than 25 units away.
		GameObject instSnow = Instantiate (snowFab);
		instSnow.transform.position = transform.position + Vector3.up*20;
		// Equips slot 0 and runs the swap logic, so the matching hand model appears from the
		// start.
		equippedItems [0].TakeEvent ();
		takenWeaponType ();
	}


	// Update is called once per frame
	void Update () {

		DragonTimer();

		// Re-read every frame, so slot changes made elsewhere reach the attack and build code.
		equipWeapon = equippedItems [0].item;
		offHand = equippedItems [1].item;	
		// Slot 7 holds ammunition. Its count is shown only while it is above zero.
		if (equippedItems [7].item.itemValue>0) {
			ammoValue.text = equippedItems [7].item.itemValue.ToString ();
			ammoValue.enabled = true;
		} else {
			ammoValue.enabled = false;
		}

		if (Input.GetKeyDown (KeyCode.O)) {
			Attack ();
		}
		if (Input.GetKeyDown (KeyCode.E)) {
			
			TakeEvent ();
		}

		startAniTime += Time.deltaTime;	

		PlayerLive ();
		BuildingMode ();
		// Scales world x and z by 0.7 with fixed offsets. A player at x 10, z 20 maps to (−1, 23,
		// 0).
		mapPosition.localPosition = new Vector3 (transform.position.x * 0.7f - 8, transform.position.z * 0.7f + 9, 0);

		// Turns the marker against the player's yaw: a yaw of 90 gives a z rotation of 90, and a
		// yaw of 0 gives 180.
		float angleR = -transform.eulerAngles.y + 180;

		mapPosition.eulerAngles = new Vector3 (mapPosition.eulerAngles.x, mapPosition.eulerAngles.y, angleR);

		// Shows the bar only while it is partly filled and within 3 seconds of the last
		// ShowAttack.
		if (progressBarFloat.fillAmount > 0 && progressBarFloat.fillAmount < 1 && hitTime < 3)
			progressBar.enabled = true;
		else
			progressBar.enabled = false;

		hitTime += Time.deltaTime;

		// Each snow object farther than 25 units away is destroyed at once, and the coroutine adds
		// a replacement 0.1 s later.
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Snow")) {
			if (Vector3.Distance (transform.position, obj.transform.position) > 25) {

				lastSnow = obj;
				StartCoroutine (snowCoroutine ());
				Destroy (lastSnow);
			}
		}

	}
	/// <summary>
	/// The replacement appears 15 units above the player, lower than the 20 units used in Start.
	/// </summary>
	IEnumerator snowCoroutine(){
		yield return new WaitForSeconds (0.1f);
		GameObject instSnow = Instantiate (snowFab);
		instSnow.transform.position = transform.position + Vector3.up*15;
	}

	/// <summary>
	/// Per-frame survival step called from Update: death and revive, warmth, hunger, cold,
	/// warnings, then the stat texts through Armo.
	/// </summary>
	void PlayerLive(){
		// The death state is reapplied every frame while health is at or below zero.
		if (currHp <= 0) {
			cameraCol.isTrigger = false;
			FPController.enabled = false;
			Shade.enabled = true;
			resAnim.SetBool ("Res", true);		
			DeadAnim.enabled = true;
			DeadAnim.SetBool ("Dead", true);
			HandDeadAnim.SetBool ("Dead", true);
			currHp = 0;
			// resTime only advances while res is true, which a finished revive ad sets. After 0.5 s of
			// that, the player revives with 100 HP.
			if (res) {
				resTime += Time.deltaTime;
			}
			if (resTime > 0.5f) {
				
				resTime = 0;
				res = false;
				currHp = 100;
				Shade.enabled = false;
				resAnim.SetBool ("Res", false);		

				DeadAnim.enabled = true;
				DeadAnim.SetBool ("Dead", false);
				HandDeadAnim.SetBool ("Dead",false);
				cameraCol.isTrigger = true;
				FPController.enabled = true;

			}
		}

		// Any Campfire within 2.5 units gives bonfireWarm 2, which also enables cooking.
		bonfireWarm = 0;
		GameObject[] campfires = GameObject.FindGameObjectsWithTag ("Campfire");		
		foreach (GameObject obj in campfires) {	
			fireDistance = Vector3.Distance (this.gameObject.transform.position, obj.transform.position);
			if (fireDistance < 2.5f) {
				bonfireWarm = 2;
				break;
			} 
		}
		if (bonfireWarm > 0) {
			isReadyToCook = true;
		} else {
			isReadyToCook = false;
		}
		hpBar.fillAmount = currHp / 100;

		// Base warmth 10, plus the itemWarm of every non-empty equipped slot.
		armorWarm = 10;

		foreach (EquipController equippedItem in equippedItems) {
			if (equippedItem.item.itemValue != 0) {
				armorWarm += equippedItem.item.itemWarm;
			}
		}
		// Item 18 in the off-hand slot counts as a torch.
		if (equippedItems [1].item.itemId == 18) {
			torchWarm = 0.4f;
		} else {
			torchWarm = 0;
		}
		if (currHp > 0) {
			currHungry -= Time.deltaTime / 4;

			// With no extra warmth the rate is 0.8 × (10/10) = 0.8 per second, so 100 is reached
			// in 125 s. With a torch and armorWarm 20 it is 0.4 × 0.5 = 0.2. Next to a fire it is
			// 0.8 − 2 = −1.2, so cold falls.
			currFreeze += Time.deltaTime * ((0.8f - torchWarm) * (10 / armorWarm) - bonfireWarm);
		}
		hungryBar.fillAmount = (currHungry) / 100;

		freezeBar.fillAmount = currFreeze / 100;
		// The dark overlay fades in up to 0.6 alpha at full cold.
		freezeShader.color = new Color (1f / 255,1f / 255,1f / 255, freezeBar.fillAmount * 0.6f);

		// When health is above 100, this frame only clamps it and leaves the warning as it was.
		if (currHp > 100 ) {
			currHp = 100;
		} else if (currHp < 20) {
			warningHp.GetComponent<Animator> ().speed = 1;
			warningHp.GetComponent<Canvas> ().enabled = true;
		} else {
			warningHp.GetComponent<Animator> ().speed = 0;
			warningHp.GetComponent<Canvas> ().enabled = false;
		}

		if (currHungry > 100) {
			currHungry = 100;
		} else if (currHungry < 20) {
			warningFood.GetComponent<Animator> ().speed = 1;
			warningFood.GetComponent<Canvas> ().enabled = true;

			if (currHungry <= 0) {
				currHungry = 0;
				// Starvation damage is skipped while craftTroller.make or troller.infoActive is
				// set. The cold check below uses the same rule.
				if (!craftTroller.make && !troller.infoActive) {
					currHp -= Time.deltaTime;
				}
			}
		} else {
			warningFood.GetComponent<Animator> ().speed = 0;
			warningFood.GetComponent<Canvas> ().enabled = false;
		}

		if (currFreeze <= 0) {
			currFreeze = 0;
		} else if (currFreeze > 80) {
			warningCold.GetComponent<Animator> ().speed = 1;
			warningCold.GetComponent<Canvas> ().enabled = true;

			if (currFreeze >= 100) {
				currFreeze = 100;
				if (!craftTroller.make && !troller.infoActive) {
					currHp -= Time.deltaTime;
				}
			}
		} else {
			warningCold.GetComponent<Animator> ().speed = 0;
			warningCold.GetComponent<Canvas> ().enabled = false;
		}

		Armo ();
	}
	private void AnimDisable(){
		StartCoroutine (AnimDisableDelay ());

	}
	/// <summary>
	/// Turns DeadAnim off one second after AnimDisable starts it.
	/// </summary>
	IEnumerator AnimDisableDelay(){
		yield return new WaitForSeconds (1);
		DeadAnim.enabled = false;

	}
	//shows your "stats" as armor
	void Armo(){


		Armor = equippedItems [2].item.itemPower + equippedItems [3].item.itemPower + equippedItems [4].item.itemPower + equippedItems [5].item.itemPower + equippedItems [6].item.itemPower;

		playerArmorText.text = "Arm: " + (int)Armor; 
		playerHpText.text = "HP: " + (int)currHp; 
		playerFoodText.text = "Food: " + (int)currHungry; 
		playerColdText.text = "Cold: " + (int)currFreeze; 

	}
	public void SwapDone(int value){
		Debug.Log (value);
	}
	public void TakeOuts(int value){
		Debug.Log (value);
	}

	/// <summary>
	/// Does nothing while the inventory UI is open. Otherwise, at most one of three cases starts
	/// takeWeaponCoroutine: a pending swap, an emptied weapon slot, or a torch-only change.
	/// </summary>
	public void takenWeaponType(){
		
		Debug.Log (troller.currentWeaponId.ToString () + "!= " + troller.weaponEquipId.ToString()+",!"+troller.UIOpen);

		if (!troller.UIOpen) {
			if (equippedItems [1].item.itemId != 18) {
				torchActive = false;
			} else {
				torchActive = true;
			}
			// A pending swap sends takenWeaponId to the animator. The coroutine finishes the swap
			// about 0.95 s later.
			if (troller.currentWeaponId != troller.weaponEquipId) {	
				anim.SetInteger ("Weapon", troller.takenWeaponId);
				anim.SetTrigger ("ToDefault");	
				troller.swapDone = true;
				StartCoroutine (takeWeaponCoroutine ());
			} else if (equippedItems [0].item.itemValue < 1 && takenWeaponTypeIteration > 0 && troller.weaponEquipId!=100) {
				anim.SetInteger ("Weapon", 0);
				anim.SetTrigger ("ToDefault");	
				troller.swapDone = true;
				troller.weaponEquipId = 100;
				troller.currentWeaponId = 100;
				troller.currentHandId = 0;
				StartCoroutine (takeWeaponCoroutine ());
			} else if (pastTorchActive != torchActive) {
				anim.SetTrigger ("ToDefault");	
				StartCoroutine (takeWeaponCoroutine ());
			}
			takenWeaponTypeIteration++;
		}
	}

	/// <summary>
	/// After 0.45 s it hides the previous hand's mesh. After another 0.5 s it finds weaponEquipId
	/// in weaponIds, shows that hand and records its index.
	/// </summary>
	IEnumerator takeWeaponCoroutine(){
		
		yield return new WaitForSeconds (0.45f);
		Debug.Log(troller.prevousHandId+" prevousHandId "+troller.currentHandId+" currentHandId "+troller.weaponEquipId+" weaponEquipId ");
		// A prevousHandId of 100 or any value beyond hands skips the hide step.
		if (troller.prevousHandId < hands.Length) {
			Debug.Log("MeshDisable");
			hands [troller.prevousHandId].transform.GetChild(0).GetComponent<MeshRenderer> ().enabled = false;
		} 
		if (!torchActive) {
			torchMesh.enabled = false;
			torchFire.SetActive (false);
		}
		yield return new WaitForSeconds (0.5f);

		if (torchActive) {
			torchMesh.enabled = true;
			torchFire.SetActive (true);
		}
		troller.currentHandId = 0;	

		if (troller.weaponEquipId == 100) {
			troller.prevousHandId = 100;
		}
		// currentHandId counts up on each miss, so it equals the match index. With weaponIds {5,
		// 7, 9} and weaponEquipId 9, the match is at i = 2, which becomes prevousHandId. With no
		// match, currentHandId ends at weaponIds.Length.
		for (int i = 0; i < weaponIds.Length; i++) {
			if (weaponIds [i] == troller.weaponEquipId) {
				troller.currentWeaponId = weaponIds[i];
				Debug.Log (troller.weaponEquipId);
				// The hand is shown only while the weapon slot is non-empty.
				if (equippedItems [0].item.itemValue > 0) {
					hands [i].transform.GetChild (0).GetComponent<MeshRenderer> ().enabled = true;
				}
				Debug.Log(troller.prevousHandId+" prevousHandId "+troller.currentHandId+" currentHandId "+troller.weaponEquipId+" weaponEquipId ");
				troller.prevousHandId = troller.currentHandId;			

				troller.swapDone = false;
				troller.currentHandId = 0;
				break;

			}else{
			troller.currentHandId++;
			}
		}
		pastTorchActive = torchActive;
	}
	IEnumerator start_coroutine()
	{
		// Clears the swapDone flag that Start set, three seconds after Start.
		yield return new WaitForSeconds (3);
		troller.swapDone = false;
	}
	/// <summary>
	/// Costs 2 durability per call, unless the slot-0 weapon's itemDur is exactly 110.
	/// </summary>
	public void AttackM(){
		anim.SetTrigger ("Attack");
		if (equippedItems [0].item.itemDur != 110)
		equipWeapon.itemDur -= 2;
	}
	/// <summary>
	/// Outside build mode, a bow (3) or crossbow (4) fires only with ammo 19, 20 or 21 that has a
	/// count above zero. Each shot uses one, and an emptied slot becomes a blank Amo item.
	/// </summary>
	public void Attack(){

		if (!building) {
			playerHands.PlayOneShot (handsAudio [2]);
			if (troller.takenWeaponId == 3) {
				if (equippedItems [7].item.itemId == 19 || equippedItems [7].item.itemId == 20|| equippedItems [7].item.itemId == 21) {
					if (equippedItems [7].item.itemValue > 0) {
						anim.SetTrigger ("Attack");
						equippedItems [7].item.itemValue--;
						arrowInBow.SetActive (true);
						if (equippedItems [7].item.itemValue < 1) {						
							equippedItems [7].item = new Item ();
							equippedItems [7].item.itemType = Item.ItemType.Amo;
						}
					}
				}
			} else if (troller.takenWeaponId == 4) {
				if (equippedItems [7].item.itemId == 20 || equippedItems [7].item.itemId == 19|| equippedItems [7].item.itemId == 21) {
					if (equippedItems [7].item.itemValue > 0) {
						anim.SetTrigger ("Attack");
						crossInBow.SetActive (true);
						equippedItems [7].item.itemValue--;
						if (equippedItems [7].item.itemValue < 1) {						
							equippedItems [7].item = new Item ();
							equippedItems [7].item.itemType = Item.ItemType.Amo;
						}
					} 
				}		
			} else if (UnityEngine.Random.Range (0, 3) > 1) {
				anim.SetTrigger ("Attack");
			} else if (equippedItems [0].item.itemTypeId == 5 || equippedItems [0].item.itemTypeId == 6 || equippedItems [0].item.itemTypeId == 2) {
				anim.SetTrigger ("Attack");
			} else {
				anim.SetTrigger ("AltAttack");
			}
		} else {
			// In build mode a click places the preview only on a valid spot. It restores the true
			// materials, parents the preview to the terrain and turns on its colliders.
			if (isBuildThis) {
				building = false;

				getStartMaterial ();

				instObject.transform.SetParent (terrainParent.transform);

				playerHands.PlayOneShot (handsAudio [6]);
				instObjCol = instObject.GetComponentInChildren<Collider> ();

				// Child box colliders are enabled. Root colliders also become solid, unless the
				// root is tagged IntAdd.
				foreach (BoxCollider b in instObject.GetComponentsInChildren<BoxCollider>()) {
					b.enabled = true;
				}
				foreach (BoxCollider b in instObject.GetComponents<BoxCollider>()) {
					if (b.gameObject.tag != "IntAdd") {
						b.enabled = true;
						b.isTrigger = false;
					}
				}

				if (hitObject != null && hitObject.tag != "IntAdd") {
					hitObject.GetComponent<Collider> ().enabled = false;
				}

				if (offHand.itemId == 17) {
					instObject.GetComponent<Light> ().enabled = true;
					instObject.GetComponent<AudioSource> ().Play ();
					instObject.transform.GetChild (0).gameObject.SetActive (true);


				}
				// Uses one off-hand item. An emptied slot becomes a blank OffHand item; otherwise
				// SetBuild makes the next preview.
				equippedItems [1].item.itemValue--;
				if (equippedItems [1].item.itemValue < 1) {
					equippedItems [1].item = new Item ();
					equippedItems [1].item.itemType = Item.ItemType.OffHand;					
				} else {
					SetBuild ();
				}
			}
		} 
	}

	/// <summary>
	/// An arrow is fired only when the ray from the hand camera's centre hits something. It is
	/// pushed along the main camera's forward with force 1500.
	/// </summary>
	public void BowAttack(){
		Ray ray = handCamera.ScreenPointToRay (new Vector3 (Screen.width / 2, Screen.height / 2, 0));
		RaycastHit hit;
		if (Physics.Raycast (ray.origin, ray.direction, out hit, Mathf.Infinity)) {
			
			if (troller.takenWeaponId == 4) {
				
				crossInBow.SetActive (false);
				arrowInBow.SetActive (false);
				StartCoroutine (ArrowBowActive ());
				playerHands.PlayOneShot (handsAudio [3]);

				GameObject instantiatedArrow = Instantiate (ArrowPrefab, arrowPos.position, arrowPos.rotation);

				instantiatedArrow.GetComponent<Rigidbody> ().AddForce (Camera.main.transform.forward * 1500);
				if (equippedItems [7].item.itemId == 21) {
					// Ammo id 21 adds 20 to the weapon power, so a power of 15 gives Damage 35.
					instantiatedArrow.GetComponent<ArrowDistance> ().Damage = equippedItems [0].item.itemPower+20;
				} else {
					instantiatedArrow.GetComponent<ArrowDistance> ().Damage = equippedItems [0].item.itemPower;
				}

				// This method changes no beast health. It only triggers the GetDmg animation on a
				// living beast.
				if (hit.collider.gameObject.tag == "Beast") {
					BeastController beatroller = hit.collider.gameObject.GetComponent<BeastController> ();
					if (!beatroller.dead) {
						beatroller.anim.SetTrigger ("GetDmg");
					}
				}
			}

			if (troller.takenWeaponId == 3) {
				arrowInBow.SetActive (false);
				crossInBow.SetActive (false);
				StartCoroutine (ArrowBowActive ());
				playerHands.PlayOneShot (handsAudio [3]);
				GameObject instantiatedArrow = Instantiate (ArrowPrefab, arrowPosForBow.position, arrowPosForBow.rotation);			
				instantiatedArrow.GetComponent<Rigidbody> ().AddForce (Camera.main.transform.forward * 1500);
				if (equippedItems [7].item.itemId == 21) {
					instantiatedArrow.GetComponent<ArrowDistance> ().Damage = equippedItems [0].item.itemPower+20;
				} else {
					instantiatedArrow.GetComponent<ArrowDistance> ().Damage = equippedItems [0].item.itemPower;
				}
				if (hit.collider.gameObject.tag == "Beast") {

					BeastController beatroller = hit.collider.gameObject.GetComponent<BeastController> ();
					if (!beatroller.dead) {
						beatroller.anim.SetTrigger ("GetDmg");
					}
				}
			}
		}
	}

	public void CorouBowAttack(){
		StartCoroutine (ArrowBow ());
	}
	/// <summary>
	/// The crossbow bolt reappears after 0.5 s, and the bow arrow after 1 s whatever the weapon.
	/// </summary>
	IEnumerator ArrowBowActive(){
		yield return new WaitForSeconds (0.5f);
		if (troller.takenWeaponId == 4) {
			crossInBow.SetActive (true);
		}
		yield return new WaitForSeconds (0.5f);
		arrowInBow.SetActive (true);
	}
	/// <summary>
	/// Started by CorouBowAttack; fires 0.7 s later.
	/// </summary>
	IEnumerator ArrowBow(){
		yield return new WaitForSeconds (0.7f);
		BowAttack ();
	}

	/// <summary>
	/// Raycasts from the screen centre with no range limit. Each tagged target then applies its own
	/// tool check and distance limit.
	/// </summary>
	public void ShowAttack(){	
		
		hitTime = 0;

		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Screen.width / 2, Screen.height / 2, 0));
		if (Physics.Raycast (ray.origin, ray.direction, out hit, Mathf.Infinity)) {
			Debug.Log (hit.collider.gameObject.tag);
			//wood res
			if (hit.collider.gameObject.tag == "Wood" && equippedItems [0].item.itemName == "axe") {
				distance = Vector3.Distance (this.gameObject.transform.position, hit.transform.position);	

				print (distance);
				if (distance < 3) {
					Debug.Log ("yep");
					playerHands.PlayOneShot (handsAudio [1]);

					progressBarDelay = 0;
					hit.collider.gameObject.GetComponent<ResourceController> ().resHealth -= equippedItems [0].item.itemPower;

					// Fill is the damage taken out of 100. An axe with power 25 takes 100 to 75,
					// giving a fill of 0.25.
					progressBarFloat.fillAmount = (100 - hit.collider.gameObject.GetComponent<ResourceController> ().resHealth) / 100;
					if (hit.collider.gameObject.GetComponent<ResourceController> ().resHealth <= 0) {
						// The integer Range excludes its upper bound, so a break yields 1 to 4
						// wood. The resource then resets to 100 health, and the whole parent is
						// destroyed once resCount reaches 0.
						int woodCount = UnityEngine.Random.Range (1, 5);
						progressBarDelay = 2.7f;

						hit.collider.gameObject.GetComponent<ResourceController> ().resCount--;
						for (int i = 0; i < woodCount; i++) {
							troller.AddItem (1);	
						}
						hit.collider.gameObject.GetComponent<ResourceController> ().resHealth = 100;
						if (hit.collider.gameObject.GetComponent<ResourceController> ().resCount <= 0) {
							Destroy (hit.collider.gameObject.transform.parent.gameObject);
						}  						
					}
				}

			}
			//ore res
			if (hit.collider.gameObject.tag == "Ore" && equippedItems [0].item.itemName == "pick") {
				distance = Vector3.Distance (this.gameObject.transform.position, hit.transform.position);	

				print (distance);
				if (distance < 5) {
					Debug.Log ("HereOre");
					playerHands.PlayOneShot (handsAudio [0]);

					progressBarDelay = 0;
					hit.collider.gameObject.GetComponent<ResourceController> ().resHealth -= equippedItems [0].item.itemPower;

					progressBarFloat.fillAmount = (100 - hit.collider.gameObject.GetComponent<ResourceController> ().resHealth) / 100;
					if (hit.collider.gameObject.GetComponent<ResourceController> ().resHealth <= 0) {
						progressBarDelay = 2.7f;
						// Ore yields 1 to 3 of item 3 and 0 to 2 of item 2. Only this collider's
						// own object is destroyed.
						int stoneCount = UnityEngine.Random.Range (1, 4);
						int metallCount = UnityEngine.Random.Range (0, 3);

						hit.collider.gameObject.GetComponent<ResourceController> ().resCount--;
						for (int i = 0; i < stoneCount; i++) {
							troller.AddItem (3);	
						}
						for (int i = 0; i < metallCount; i++) {
							troller.AddItem (2);	
						}
						hit.collider.gameObject.GetComponent<ResourceController> ().resHealth = 100;
						if (hit.collider.gameObject.GetComponent<ResourceController> ().resCount <= 0) {
							Destroy (hit.collider.gameObject);
						}  						
					}
				}
			}
			//MithrilOre res
			if (hit.collider.gameObject.tag == "MithrilOre" && equippedItems [0].item.itemName == "pick") {
				distance = Vector3.Distance (this.gameObject.transform.position, hit.transform.position);	

				print (distance);
				if (distance < 5) {
					playerHands.PlayOneShot (handsAudio [0]);

					progressBarDelay = 0;
					hit.collider.gameObject.GetComponent<ResourceController> ().resHealth -= equippedItems [0].item.itemPower;

					progressBarFloat.fillAmount = (100 - hit.collider.gameObject.GetComponent<ResourceController> ().resHealth) / 100;
					if (hit.collider.gameObject.GetComponent<ResourceController> ().resHealth <= 0) {
						progressBarDelay = 2.7f;
						// Mithril yields 1 to 4 of item 3 and 0 to 2 of item 7.
						int stoneCount = UnityEngine.Random.Range (1, 5);
						int mithrilCount = UnityEngine.Random.Range (0, 3);

						hit.collider.gameObject.GetComponent<ResourceController> ().resCount--;
						for (int i = 0; i < stoneCount; i++) {
							troller.AddItem (3);	
						}
						for (int i = 0; i < mithrilCount; i++) {
							troller.AddItem (7);	
						}
						hit.collider.gameObject.GetComponent<ResourceController> ().resHealth = 100;
						if (hit.collider.gameObject.GetComponent<ResourceController> ().resCount <= 0) {
							Destroy (hit.collider.gameObject);
						}  						
					}
				}
			}


			if (hit.collider.gameObject.tag == "Beast") {
				BeastController beatroller = hit.collider.gameObject.GetComponent<BeastController> ();
				print ("Hit");
				// Durability drops on every beast hit, even one out of range, unless itemDur is
				// 110.
				if (equippedItems [0].item.itemDur != 110)
					equipWeapon.itemDur--;
				//sword
				if (equipWeapon.itemId < 4) {
					distance = Vector3.Distance (this.gameObject.transform.position, hit.transform.position);	
					if (distance < 4) {
						hit.collider.gameObject.GetComponent<BeastController> ().currHp -= equippedItems [0].item.itemPower;
						if (!beatroller.dead) {
							beatroller.anim.SetTrigger ("GetDmg");
						}
					}
				} else if (equipWeapon.itemTypeId == 1) {
					distance = Vector3.Distance (this.gameObject.transform.position, hit.transform.position);

					if (distance < 6 && !beatroller.dead) {

						progressBarDelay = 0;
						beatroller.currHp -= equippedItems [0].item.itemPower;
						progressBarFloat.fillAmount = (100 - hit.collider.gameObject.GetComponent<BeastController> ().currHp) / 100;
						if (!beatroller.dead) {
							beatroller.anim.SetTrigger ("GetDmg");
						}
					} else {
						progressBarDelay = 2.7f;
					}
				} else if (equipWeapon.itemTypeId == 2) {
					distance = Vector3.Distance (this.gameObject.transform.position, hit.transform.position);

					if (distance < 7 && !beatroller.dead) {

						progressBarDelay = 0;
						beatroller.currHp -= equippedItems [0].item.itemPower;
						progressBarFloat.fillAmount = (100 - hit.collider.gameObject.GetComponent<BeastController> ().currHp) / 100;
						if (!beatroller.dead) {
							beatroller.anim.SetTrigger ("GetDmg");
						}
					} else {
						progressBarDelay = 2.7f;

					}
				}	

			}

		}
	}


	void OnColliderEnter(Collider col) {
		if(col.gameObject == GameObject.FindGameObjectWithTag("Beast"))
		{
		}

	}

	/// <summary>
	/// Removes the current preview through its Destroy component when the off-hand, as last read by
	/// Update, is non-empty. It then re-reads slot 1 and builds a new preview only if the item
	/// matches buildingPrefabsId.
	/// </summary>
	public void TakeBuildingEvent(){
		if (offHand.itemValue != 0) {
			instObject.GetComponent<Destroy> ().Destro ();
		}
		offHand = equippedItems [1].item;
		for (int i = 0; i < buildingPrefabs.Length; i++) {
			if (offHand.itemId == buildingPrefabsId [i]) {
				selBuildPrefabId = i;
				Debug.Log (i);
				Debug.Log ("here");
				cameraPoint.SetActive (true);
				SetBuild ();

				break;
			}
		}
	}
	/// <summary>
	/// Creates the preview for selBuildPrefabId and stores its true materials so buildColor tints
	/// can be undone. Item 17's light and first child stay off until Attack places it.
	/// </summary>
	private void SetBuild(){
		
		instObject = Instantiate (buildingPrefabs [selBuildPrefabId]);

		instMeshRender = instObject.GetComponentInChildren<MeshRenderer> ();
		instObjRotation = instObject.transform.rotation;
		if (offHand.itemId == 17) {
			instObject.GetComponent<Light> ().enabled = false;
			instObject.transform.GetChild (0).gameObject.SetActive (false);
		}
		setStartMaterial();
	}

	/// <summary>
	/// Builds only when the off-hand id is above 22 or is 17. The ray reaches 6 units, and each id
	/// group snaps the preview to its own tagged targets.
	/// </summary>
	private void BuildingMode(){
		if (equippedItems [1].item.itemId > 22 || equippedItems [1].item.itemId == 17) {
			building = true;
		} else {
			building = false;
		}

		if (building) {		
			cameraPoint.SetActive (true);
			Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Screen.width / 2, Screen.height / 2, 0));
			RaycastHit hit;
			if (Physics.Raycast (ray.origin, ray.direction, out hit, 6)) {
				Debug.DrawRay (transform.position, ray.direction, Color.green);

				if (offHand.itemId == 24 || offHand.itemId == 25 || offHand.itemId == 26) {
					addBuildTypeId = 1;
					if (hit.collider.gameObject.tag == "Base") {

						hitObject = hit.collider.gameObject;

						isBuildThis = true;
						if (offHand.itemId == 24) {
							instObject.transform.rotation = hit.collider.transform.rotation;			
							instObject.transform.position = hit.collider.transform.position;		

						} else if (offHand.itemId == 25) {
							instObject.transform.rotation = hit.collider.transform.rotation;			
							instObject.transform.position = hit.collider.transform.position;		
						} else if (offHand.itemId == 26) {
							instObject.transform.rotation = hit.collider.transform.rotation;			
							instObject.transform.position = hit.collider.transform.position + Vector3.down/10;		
						}
						buildColor (4, 0);
					} else {
						isBuildThis = false;
						instObject.transform.position = hit.point;
						buildColor (5, 0);
					}	

				}else if (offHand.itemId == 23) {
					addBuildTypeId = 2;

					isBuildThis = true;

					if (hit.collider.gameObject.tag == "BaseAdd") {
						hitObject = hit.collider.gameObject;

						instObject.transform.rotation = hit.collider.transform.rotation;		
						instObject.transform.position = hit.collider.transform.position;		
						isBuildThis = true;
						buildColor (1, 0);
					} else if (hit.collider.gameObject.tag == "Floor") {


						// LookRotation of an upward normal gives an x angle of 270, so a flat
						// floor is valid. A 30° slope gives 300 and is invalid. At 330 or above,
						// the previous frame's state stays.
						instObject.transform.rotation = Quaternion.LookRotation (hit.normal);

						instObject.transform.position = hit.point;
						if (instObject.transform.eulerAngles.x < 280f) {

							isBuildThis = true;
							buildColor (1, 0);
						} else if(instObject.transform.eulerAngles.x<330f){

							isBuildThis = false;
							buildColor (2, 0);
						}
					} else {
						isBuildThis = false;
						instObject.transform.rotation = Quaternion.LookRotation (hit.normal);
		
						instObject.transform.position = hit.point;
						buildColor (2, 0);
					}	

				}else if (offHand.itemId == 17) {
					isBuildThis = true;
					addBuildTypeId = 6;
					if (hit.collider.gameObject.tag == "Floor" || hit.collider.gameObject.tag == "Platform") {
						instObject.transform.rotation = Quaternion.LookRotation (hit.normal);

						instObject.transform.position = hit.point;
						if (instObject.transform.eulerAngles.x < 280f) {

							isBuildThis = true;
							buildColor (1, 0);
						} else if(instObject.transform.eulerAngles.x<330f){

							isBuildThis = false;
							buildColor (2, 0);
						}
					} else {
						isBuildThis = false;
						instObject.transform.rotation = Quaternion.LookRotation (hit.normal);

						instObject.transform.position = hit.point;
						buildColor (2, 0);
					}	

				}else if (offHand.itemId == 28) {
					
					addBuildTypeId = 3;
					if (hit.collider.gameObject.tag == "Roof") {
						hitObject = hit.collider.gameObject;
						instObject.transform.rotation = hit.collider.transform.rotation;		
						instObject.transform.position = hit.collider.transform.position;	

						isBuildThis = true;
						buildColor (7,10 );
					} else {
						instObject.transform.position = cameraPoint.transform.position + hit.normal;
						instObject.transform.rotation = instObjRotation;
						isBuildThis = false;
						buildColor (8, 11);
					}	

				} else if (offHand.itemId == 27) {
					
					addBuildTypeId = 4;
					if (hit.collider.gameObject.tag == "Door") {
						hitObject = hit.collider.gameObject;
						instObject.transform.rotation = hit.collider.transform.rotation;		
						instObject.transform.position = hit.collider.transform.position;	
						buildColor (1, 0);
						isBuildThis = true;
					} else {
						instObject.transform.position = hit.point;
						buildColor (2, 0);
						isBuildThis = false;
					}	
				} else if (offHand.itemId == 33 || offHand.itemId == 31 ||offHand.itemId == 32 || offHand.itemId == 29 ||offHand.itemId == 30) {
					addBuildTypeId = 5;
					if (hit.collider.gameObject.tag == "IntAdd") {
						Debug.Log("HitIntAdd");
						hitObject = hit.collider.gameObject;

						Quaternion _tempRot = Quaternion.FromToRotation (instObject.transform.up, hit.normal) * instObject.transform.rotation;

						instObject.transform.rotation = Quaternion.Slerp (instObject.transform.rotation, _tempRot, 20f * Time.deltaTime);

						Vector3 intPos = ProjectPointOnPlane (instObject.transform.up, instObject.transform.position, transform.position);
						_tempRot = Quaternion.LookRotation (intPos - instObject.transform.position, instObject.transform.up);
						instObject.transform.rotation = Quaternion.Slerp (instObject.transform.rotation, _tempRot, 20f * Time.deltaTime);


						instObject.transform.position = hit.point;
						// Valid within 1 unit of the IntAdd object's origin; item 30 is valid at
						// any distance.
						if (Vector3.Distance (instObject.transform.position, hit.collider.gameObject.transform.position) < 1 ||offHand.itemId==30) {

							buildColor (1, 0);
							isBuildThis = true;

						} else {
							buildColor (2, 0);
							isBuildThis = false;
						}
					}else if (hit.collider.gameObject.tag == "Floor") {
						Quaternion _tempRot= Quaternion.FromToRotation (instObject.transform.up, hit.normal) * instObject.transform.rotation;

						instObject.transform.rotation = Quaternion.Slerp (instObject.transform.rotation, _tempRot, 20f * Time.deltaTime);
						Vector3 intPos = ProjectPointOnPlane (instObject.transform.up, instObject.transform.position, transform.position);
						_tempRot= Quaternion.LookRotation (intPos-instObject.transform.position, instObject.transform.up);
						instObject.transform.rotation = Quaternion.Slerp (instObject.transform.rotation, _tempRot, 20f * Time.deltaTime);

						instObject.transform.position = hit.point;

					} else {
						instObject.transform.LookAt (gameObject.transform);
						instObject.transform.position = cameraPoint.transform.position + hit.normal;
						buildColor (2, 0);
						isBuildThis = false;
					}	
				} else if (offHand.itemId == 32 || offHand.itemId == 33  || offHand.itemId == 34 ) {
					
					addBuildTypeId = 5;
					if (hit.collider.gameObject.tag == "Wall") {
						RaycastHit hit2;
						if (Physics.Raycast (hit.point + transform.forward / 4, ray.direction, out hit2, 10)) {
							if (hit2.collider.gameObject.tag == "Water") {
								instObject.transform.position = hit2.point;
							   
							} else {
								instObject.transform.position = hit2.point;
							}
						}
					} else {
						instObject.transform.position = hit.point;
					}	
				}else if (hit.collider.gameObject.tag == "BuildPoint") {

					instObject.transform.rotation = Quaternion.LookRotation (hit.normal);

					instObject.transform.position = hit.point;
					Debug.Log ("HitFloor");
					if (instObject.transform.eulerAngles.x < 280f) {
						// This writes to the shared material, so every renderer using it shows the
						// same emission.
						Material mat = instObject.GetComponent<MeshRenderer> ().sharedMaterial;
						mat.SetColor("_EmissionColor", Color.green);
					} else if(instObject.transform.eulerAngles.x<330f){
						
						Material mat = instObject.GetComponent<MeshRenderer> ().sharedMaterial;
						mat.SetColor("_EmissionColor", Color.red);
					}
					Debug.Log (instObject.transform.rotation.eulerAngles);
				} 
				else {
					instObject.transform.rotation = Quaternion.LookRotation (hit.normal);
					Debug.Log ("notHitFloor");
					instObject.transform.position = hit.point;
					Material mat = instObject.GetComponent<MeshRenderer> ().sharedMaterial;
					mat.SetColor("_EmissionColor", Color.red);
				}	

			} else {
				instObject.transform.position = cameraPoint.transform.position;
				if (offHand.itemId == 33) {
					instObject.transform.LookAt (gameObject.transform);
				} else {
					instObject.transform.rotation = instObjRotation;
				}
				isBuildThis = false;
				getStartMaterial ();
			}	
		} else {
			cameraPoint.SetActive (false);
		}
	}
	/// <summary>
	/// Moves the point along the normal onto the plane. With normal (0, 1, 0), the plane through
	/// the origin and point (2, 3, 4), distance is −3 and the result is (2, 0, 4).
	/// </summary>
	Vector3 ProjectPointOnPlane(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
	{

		planeNormal.Normalize();
		var distance = -Vector3.Dot (planeNormal, (point - planePoint));


		return point + planeNormal * distance;
	}



	/// <summary>
	/// Raycasts 7 units from the screen centre. It toggles doors, or butchers a dead beast into
	/// inventory and destroys it.
	/// </summary>
	public void TakeEvent(){
		Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Screen.width / 2, Screen.height / 2, 0));
		RaycastHit hit;
		if (Physics.Raycast (ray.origin, ray.direction, out hit, 7)) {

			if (hit.collider.gameObject.tag == "Doortrigger") {
				hit.collider.gameObject.GetComponentInParent<Door> ().open = !hit.collider.gameObject.GetComponentInParent<Door> ().open;
			} else if (hit.collider.gameObject.tag == "Beast") {
				GameObject beast = hit.collider.gameObject;

				if (beast.GetComponent<BeastController> ().dead) {
					
					meatValue = beast.GetComponent<BeastController> ().randomRangeX;

					// The float bounds count whole steps, so a randomRangeX of 2.5 adds 3 meat
					// items (i = 0, 1, 2).
					for (int i = 0; i < meatValue; i++) {
						troller.AddItem (5);
					}

					leatherValue = beast.GetComponent<BeastController> ().randomRangeY;
					for (int i = 0; i < leatherValue; i++) {
						// Beast type 6 drops item 8 instead of item 6.
						if (beast.GetComponent<BeastController> ().beastType != 6) {
							troller.AddItem (6);
						} else {
							troller.AddItem (8);
						}
					}
					Destroy (hit.collider.gameObject);
				}
			}
		}
	}


	/// <summary>
	/// Tints the preview with floorMats[i]. Renderers with more than one material get the pair i
	/// and j; single-material ones ignore j.
	/// </summary>
	private void buildColor(int i,int j){
		instMeshRender.sharedMaterial = floorMats [i];
		if (instMeshRender.sharedMaterials.Length>1) {
			instMeshRender.sharedMaterials = new Material[] { floorMats [i], floorMats [j] };
		}
	}

	private void setStartMaterial(){
		baseMaterial =	instMeshRender.sharedMaterial;
		if (instMeshRender.sharedMaterials.Length > 1) {
			baseMaterial2 = instMeshRender.sharedMaterials [1];
		}
	}
	private void getStartMaterial(){
		instMeshRender.sharedMaterial = baseMaterial;
		if (instMeshRender.sharedMaterials.Length>1) {
			instMeshRender.sharedMaterials = new Material[] { baseMaterial, baseMaterial2 };
		}
	}

	/// <summary>
	/// Position keys come first, then inventory and buildings. Load 1 makes the next Start restore
	/// them.
	/// </summary>
	public void SaveWorld(){
		PlayerPrefs.SetFloat ("playerPos.x", transform.position.x);	
		PlayerPrefs.SetFloat ("playerPos.y", transform.position.y);	
		PlayerPrefs.SetFloat ("playerPos.z", transform.position.z);	
		SavePlayerInventory ();
		PlayerPrefs.SetInt ("Load", 1);
	}


	private void SavePlayerInventory(){
		for (int i = 0; i < troller.Item.Count; i++) {
			PlayerPrefs.SetInt ("value_id" + i, troller.Item [i].itemValue);	
			PlayerPrefs.SetInt ("item_id" + i, troller.Item [i].itemId);
			Debug.Log (troller.Item [i].itemId);
		}
		// Empty equipped slots are stored as −1, so LoadInventory leaves them alone.
		for (int i = 0; i < equippedItems.Length; i++) {
			if (equippedItems [i].item.itemValue != 0) {
				PlayerPrefs.SetInt ("item_id_amo" + i, equippedItems [i].item.itemId);
			} else {
				PlayerPrefs.SetInt ("item_id_amo" + i, -1);
			}
		}
		foreach (EquipController equippedItem in equippedItems) {
			// Keyed by item id, so two slots holding the same id share one key and the later
			// slot's value wins.
			PlayerPrefs.SetInt ("itemeq_id"+equippedItem.item.itemId.ToString (),equippedItem.item.itemValue);
		}
		GameObject[] buildings = GameObject.FindGameObjectsWithTag ("Building");

		PlayerPrefs.SetInt ("building_n", buildings.Length);
		for (int i = 0; i < buildings.Length; i++) {
			PlayerPrefs.SetInt ("building_" + i.ToString (), buildings [i].GetComponent<SavedObject> ().objectID);
			PlayerPrefs.SetFloat ("building_" + i.ToString () + "px", buildings [i].transform.position.x);
			PlayerPrefs.SetFloat ("building_" + i.ToString () + "py", buildings [i].transform.position.y);
			PlayerPrefs.SetFloat ("building_" + i.ToString () + "pz", buildings [i].transform.position.z);
			PlayerPrefs.SetFloat ("building_" + i.ToString () + "rx", buildings [i].transform.eulerAngles.x);
			PlayerPrefs.SetFloat ("building_" + i.ToString () + "ry", buildings [i].transform.eulerAngles.y);
			PlayerPrefs.SetFloat ("building_" + i.ToString () + "rz", buildings [i].transform.eulerAngles.z);
		}
	}
	private void LoadInventory(){
		Debug.LogWarning ("LOADINV");
		// Re-adds each saved stack one item at a time. A missing value_id key reads as 0 and adds
		// nothing.
		for (int i = 0; i < troller.Item.Count; i++) {				
			for (int j = 0; j < PlayerPrefs.GetInt ("value_id" + i); j++) {
				troller.AddItem (PlayerPrefs.GetInt ("item_id" + i));
			}	
			Debug.Log (PlayerPrefs.GetInt ("value_id" + i));
		}

		for (int i = 0; i < equippedItems.Length; i++) {
			if (PlayerPrefs.GetInt ("item_id_amo" + i) != -1) {
				equippedItems [i].AddItem (PlayerPrefs.GetInt ("item_id_amo" + i));
			} else {			
			}

		}
	}

	/// <summary>
	/// Restores normal time speed, marks the save for loading, and reloads scene 1, whose Start
	/// then rebuilds the world.
	/// </summary>
	public void LoadWorld(){
		Time.timeScale = 1;
		PlayerPrefs.SetInt ("Load", 1);	
		Application.LoadLevel (1);	
	} 

}
