using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;

using System;
using System.Collections.Generic;

public class UIController : MonoBehaviour {

	private Transform playerPos;
    private InventoryController inventory;
    private PlayerController playTroller;

    int idLevel;

    public string LikeUsUrl;

    public GameObject closer;

    public Animator animPause;
    public Animator animLike;
    public GameObject SaveLock;
    public GameObject[] Layers;
    public Canvas[] canvasLayers;
    public GameObject[] Buttons;
    public Canvas mainPanel;

    public Image TimerImg;
    public GameObject TimerImgObj;
    public bool Timer;

    public bool isPaused;
    private bool isRewarded;
    private bool isShowLikeUs;
    public bool isTest;
    public Image rewardedTimer;
    bool startTimer;

    public int AmoCount;
    public int[] rewardRes;
    public Text countText;

    public GameObject[] Map;

    /// <summary>
    /// Index of the current tab in Layers and Buttons.
    /// </summary>
    public int x;
    public Canvas bagLayer;

    // Use this for initialization
    void Start ()
    {
        playTroller = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();		 
        StartCoroutine(StartBonus());
    }

    /// <summary>
    /// Hides the current tab and shows LayerId, shrinking the old tab's button to 65x55 and
    /// enlarging the new one to 75x63. Tab 0 also uses canvasLayers[1]: leaving tab 0 disables that
    /// canvas instead of deactivating Layers[0], and choosing tab 0 enables it.
    /// </summary>
    public void ChangeBtnLayer(int LayerId)
    {
        if(x != 0)
        Layers[x].SetActive(false);
        else canvasLayers[1].enabled = false;
        if (LayerId == 0) canvasLayers[1].enabled = true;

        Buttons[x].GetComponent<RectTransform>().sizeDelta = new Vector2(65, 55);
        Layers[LayerId].SetActive(true);
        Buttons[LayerId].GetComponent<RectTransform>().sizeDelta = new Vector2(75, 63);

        x = LayerId;
    }

    IEnumerator StartBonus()
    {
        yield return new WaitForSeconds(3f);
    }

	// Update is called once per frame 
	void Update () 
	{


        if (Timer)
        {
            // fillAmount drains 1/30 per second of scaled time, so the cooldown runs 30 s from
            // full and pauses while timeScale is 0.
            TimerImg.fillAmount -= Time.deltaTime/30f;
            if (TimerImg.fillAmount <= 0 )
            {
                TimerImgObj.SetActive(false);
                Timer = false;
            }

        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            if (inventory.UIOpen)
                ClosePress();
            else
                OpenPress();
        }

        // Once fixedTime passes 210 s, the rating panel opens once per session unless LikeUs was
        // saved as 1.
        if (Time.fixedTime > 210 && !isShowLikeUs)
        {
            if (!PlayerPrefs.HasKey("LikeUs") || PlayerPrefs.GetInt("LikeUs") == 0)
            {
                ShowLikeUs();
                isShowLikeUs = true;
            }   
        }
	}

    public void SaveBtn()
    {
        SaveLock.SetActive(true);
    }

    /// <summary>
    /// Choice 1 shows an ad without reward, and a finished ad sets the player's res flag; isTest
    /// sets the flag at once. Any other choice reloads scene 0.
    /// </summary>
    public void ResNo(int i)
    {
        isRewarded = false;
        if (i == 1)
        {
            AddsShow();
            if (isTest) playTroller.res = true;
        }
        else Application.LoadLevel(0);
    }
    
	/// <summary>
	/// Marks the ad as rewarded, so a finished ad grants resources; isTest grants them directly as
	/// well.
	/// </summary>
	public void RewardedVideo()
	{
	    if(isTest)AddResources();
	    isRewarded = true;
	    AddsShow();
	}

    /// <summary>
    /// Does nothing while the cooldown runs. Otherwise two rolls each pick one of the first five
    /// rewardRes ids and add it 1 or 2 times, since Range(1, 3) excludes 3. For example, amounts 2
    /// and 1 add three items.
    /// </summary>
    void AddResources()
    {

        if (!Timer)
        {
            TimerImgObj.SetActive(true);
            TimerImg.fillAmount = 1f;
            Timer = true;
            for (int i = 0; i < 2; i++)
            {
                int Roll = UnityEngine.Random.Range(0, 5);
                Roll = rewardRes[Roll];
                int amount = UnityEngine.Random.Range(1, 3);
                for (int j = 0; j < amount; j++)
                {
                    inventory.AddItem(Roll);
                }
            }
        }
    }

    void AddsShow()
    {
        Debug.LogWarning("ShowRewarded");
        // If the placement is not ready, nothing is shown and HandleShowResult never runs.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }
    #region Bag layer movement
    /// <summary>
    /// Pauses time and turns off multitouch while the bag panel is open; CloseLayer restores both
    /// and returns to tab 0.
    /// </summary>
    public void BagButton()
    {
        Time.timeScale = 0f;
        mainPanel.enabled = true;

        if (AmoCount > 0)
            countText.text = AmoCount.ToString();

        Input.multiTouchEnabled = false;
    }

    public void CloseLayer()
    {
        Time.timeScale = 1f;
        Layers[x].SetActive(false);

        Buttons[x].GetComponent<RectTransform>().sizeDelta = new Vector2(60, 60);

        Layers[0].SetActive(true);
        Buttons[0].GetComponent<RectTransform>().sizeDelta = new Vector2(70, 70);

        x = 0;
        mainPanel.enabled = false;
        Input.multiTouchEnabled = true;

    }

    /// <summary>
    /// Toggles the map canvas (canvasLayers[4]). Opening it closes the inventory first, just as
    /// OpenPress closes the map.
    /// </summary>
    public void MapButt()
    {
        if (!inventory.isMapOpen)
        {
            inventory.isMapOpen = true;
            if (inventory.UIOpen)
            {
                ClosePress();
            }
            canvasLayers[4].enabled = true;
        }
        else
        {
            inventory.isMapOpen = false;
            canvasLayers[4].enabled = false;
        }
    }

    public void CloseMapButt()
    {
        Time.timeScale = 1f;
        Map[idLevel].SetActive(false);
    }

    public void MenuPress()
    {
        Time.timeScale = 1f;
        Debug.Log("LoadStart");
        Application.LoadLevel(0);
    }

    public void PausePress()
    {
        // Shares isPaused with ShowLikeUs, so only one of the pause and rating panels opens at a
        // time until Resume or LikeUs clears it.
        if (!isPaused)
        {
            playTroller.Shade.enabled = true;
            animPause.SetBool("Res", true);
            isPaused = true;
        }
    }
    public void Resume()
    {
        Time.timeScale = 1;
        playTroller.Shade.enabled = false;
        animPause.SetBool("Res", false);
        isPaused = false;
    }

    public void Freezetime()
    {
        Time.timeScale = 0;
    }

    public void SavePress()
    {
        playTroller.SaveWorld();
    }
    #endregion
    public void ClosePress()
	{
		Time.timeScale = 1f;
		inventory.UIOpen = false;
		playTroller.anim.speed = 1;
	    playTroller.takenWeaponType();
        canvasLayers[0].enabled = false;
        canvasLayers[3].enabled = false;
        Layers[x].SetActive(false);

        // If a slot was mid-selection, its frame goes inactive and its icon is reset from the
        // array before the selection is cleared.
        if (inventory.selecteditem)
        {
            inventory.Slots[inventory.selecteditemId].GetComponent<Image>().sprite = Resources.Load<Sprite>(inventory.inactiveslot);
            inventory.Slots[inventory.selecteditemId].transform.GetChild(0).GetComponent<Image>().sprite = inventory.Item[inventory.selecteditemId].itemIcon;
            inventory.selecteditem = false;
        }
    }

    public void OpenPress()
    {
        inventory.UIOpen = true;
        if (inventory.isMapOpen)
        {
            inventory.isMapOpen = false;
            canvasLayers[4].enabled = false;
        }
        Layers[x].SetActive(true);
        canvasLayers[0].enabled = true;
        canvasLayers[3].enabled = true;

            // Calling with the current tab reapplies its button size; for tab 0 it leaves
            // canvasLayers[1] enabled.
            ChangeBtnLayer(x);

        if (x == 0)
            ChangeBtnLayer(x);


    }

    public void OpenEquipment()
    {
        Layers[x].SetActive(false);
        canvasLayers[1].enabled = true;
    }



    private void HandleShowResult(ShowResult result)
    {
        // Only a finished ad grants its reward and resumes time; a skipped or failed ad changes no
        // state.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (isRewarded) AddResources();
                else playTroller.res = true;
                Time.timeScale = 1f;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void FB()
    {
        Application.OpenURL("https://www.facebook.example/gamepage");
    }

    public void VK()
    {
        Application.OpenURL("https://www.vk.example/gamepage");
    }

    public void ShowLikeUs()
    {
        if (!isPaused)
        {
            playTroller.Shade.enabled = true;
            animLike.SetBool("Res", true);
            isPaused = true;
        }
    }

    public void LikeUs(int i)
    {
        // Choice 1 adds ten each of item ids 1, 3 and 6 and saves LikeUs as 1, so the panel stays
        // closed in later sessions. Any other choice saves 0, which lets it show again. Both
        // choices close the panel and resume time.
        if (i == 1)
        {
            Application.OpenURL(LikeUsUrl);
            for (int j = 0; j < 10; j++)
            {
                inventory.AddItem(1);
                inventory.AddItem(3);
                inventory.AddItem(6);
            }
            PlayerPrefs.SetInt("LikeUs", 1);
        }
        else
            PlayerPrefs.SetInt("LikeUs", 0);

        Time.timeScale = 1;
        playTroller.Shade.enabled = false;
        animLike.SetBool("Res", false);
        isPaused = false;
    }
	
}
