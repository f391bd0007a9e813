/*
 * Runs a shop where the player unlocks bows and arrows by star count, buys them with coins and
 * equips one of each, keeping all progress in PlayerPrefs. Initializer reads stars, coins and the
 * per-item purchase and equip keys to set locks, prices and highlights. The select handlers then
 * open a confirmation or equip panel, and PurchaseSelection or the accept methods write the result
 * back. The shared currentSelection index and the purchaseStatus flag carry a pending pick to the
 * purchase, cancel or accept call that follows. UpdateEuippedStatus redraws highlights from
 * PlayerPrefs after each step, and the Activate methods toggle the archer's models.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class WeaponUpgrades : MonoBehaviour
{
    /// <summary>
    /// Prices in coins by item index. Index 0 is the free default, and PurchaseSelection requires
    /// an index above zero so it is never sold. The loops that read these arrays run up to a list
    /// Count, so each item list may hold at most nine entries.
    /// </summary>
    private int[] bowPrices  = {0,1000,1500,2200,3400,5000,7600, 11000, 17000};
    private int[] arrowPrices = {0,600,900,1300,2000,3000,4500, 6500, 10000};
    /// <summary>
    /// Star thresholds by index. They rise, so meeting one threshold means every lower one is met
    /// too. Initializer relies on that to turn a count of met thresholds into a range of open
    /// items. Index 0 is never checked.
    /// </summary>
    private int[] requiredArrowStars = { 0, 11, 18, 26, 33, 41, 48, 58, 68 };
    private int[] requiredBowStars = { 0, 13, 20, 28, 35, 43, 50, 60, 70 };

    //bows
    public static int selectedBowNo;
    /// <summary>
    /// Static along with selectedBowNo, so every instance shares these indexes. SelectBow or
    /// SelectArrow sets one as soon as a purchase is offered, before any coins move. The accept and
    /// Update methods set it to the equipped item, and ActivateBows and ActivateArrows show the
    /// model at these indexes.
    /// </summary>
    public static int selectedArrowNo;
    /// <summary>
    /// One index shared by both tabs: the last item picked in SelectBow or SelectArrow. Purchase,
    /// cancel, accept and UpdateEuippedStatus all read it, so a bow pick followed by an arrow pick
    /// leaves only the arrow index here.
    /// </summary>
    private int currentSelection;
    /// <summary>
    /// Cached coin count, loaded in Initializer and GrantCoins and lowered by PurchaseSelection,
    /// which writes it back to PlayerCurrency. Affordability checks in the select methods and
    /// PurchaseSelection use this cache, not PlayerPrefs.
    /// </summary>
    private int totalCoins;
    /// <summary>
    /// Set by the tab that is open: "bows", "arrows" or empty. PurchaseSelection and the reselect
    /// step compare against these exact strings.
    /// </summary>
    private string seletedWeapon;
    /// <summary>
    /// Set by the scans in Initializer and ResetUpgrdes over indexes from 1 up. When a scan leaves
    /// it false, index 0 is marked bought and equipped.
    /// </summary>
    private bool anyArrowPurchased;
    private bool anyBowPurchased;
    /// <summary>
    /// Set to true by SelectBow or SelectArrow when a purchase confirmation opens.
    /// UpdateEuippedStatus clears it and hides the pending highlight at currentSelection.
    /// </summary>
    private bool purchaseStatus;
    public GameObject GameManager;

    //other objects
    public AudioManager audioComponent;
    [Space(3)]
    public GameObject shopPanel;
    public GameObject gameoverPanel;
    public GameObject completePanel;
    public GameObject pausePanel;
    public GameObject confirmationPanel;
    public GameObject EquipPanel;
    [Space(3)]
    public GameObject bowsUpgradePanel;
    public GameObject arrowsUpgradePanel;
    public GameObject weaponSelectPanel;
    public GameObject bowAcceptButton;
    public GameObject arrowAcceptButton;

    //texts
    [Space(2)]
    public Text playerCurrencyText;
    public Text playerStarsText;
    public Text msgText;

    public Button arrowPanelButton;
    public Button bowPanelButton;

    public Sprite unselectedArrowsButton;
    public Sprite unselectedBowsButton;

    public Sprite selectedArrowsButton;
    public Sprite selectedBowsButton;

    [Space(3)]
    public GameObject mainArcher;
    public GameObject upgradeArcher;

    [Space(2)]
    [Header("Bows:")]   
    public List<GameObject> selectLockImages;
    [Space(2)]
    public List<GameObject> selectedImages;
    [Space(2)]
    public List<Text> bowPriceText;
    [Space(2)]
    public List<Text> bowStarsText;

    [Space(2)]
    public List<GameObject> bowsButtons;

    [Space(2)]
    [Header("Arrows:")]
    [Space(2)]
    public List<GameObject> selectArrowLockImages;
    [Space(2)]
    public List<GameObject> selectedArrowImages;
    [Space(2)]
    public List<Text> arrowPriceText;
    [Space(2)]
    public List<Text> arrowStarsText;

    [Space(2)]
    public List<GameObject> arrowButtons;

    [Space(3)]
    [Header("BOWS:")]
    public List<GameObject> playerBows;

    [Space(2)]
    [Header("ARROWS:")]
    public List<GameObject> playerArrows;

    public GameObject notEnoughCoinsPanel;

    private void Awake()
    {
        // UpdateMM first runs through a scene lookup by name, before Initializer has written any
        // default keys. Initializer then builds the shop UI and defaults, so UpdateSelectedBow and
        // UpdatedSelectedArrows find an equipped key. UpdateMM then runs again through the
        // GameManager field with those keys in place.
        GameObject.Find("GameManager").GetComponent<Mainmenu>().UpdateMM();
        Initializer();
        UpdateSelectedBow();
        UpdatedSelectedArrows();
        GameManager.GetComponent<Mainmenu>().UpdateMM();
    }

    // Update is called once per frame
    void Update()
    {
        // Pressing D erases every PlayerPrefs key, including coins, stars and all purchase and
        // equip flags. The shop UI keeps its old state until Initializer runs again.
        if (Input.GetKeyDown(KeyCode.D))
        {
            PlayerPrefs.DeleteAll();
        }

        // Rewritten every frame from PlayerPrefs, so the counters follow any change to these keys
        // even when no handler refreshes them. A missing key reads as 0.
        playerCurrencyText.text = "" + PlayerPrefs.GetInt("PlayerCurrency");
        playerStarsText.text = "" + PlayerPrefs.GetInt("PlayerStars");        
    }

    //this method is for initialization purpose
    private void Initializer()
    {
        // Together with GrantCoins, this is where the coin cache is loaded from PlayerPrefs.
        // Purchases see a new PlayerCurrency value only after one of them runs.
        totalCoins = PlayerPrefs.GetInt("PlayerCurrency");

        //get player stars
        int playerStars = PlayerPrefs.GetInt("PlayerStars");

        //calculate accessable bows
        int unlockedBowsCount = 0;
        // unlockedBowsCount ends as the number of thresholds met. Because the thresholds rise, a
        // count of k means bows 1 to k are open.
        if (playerStars >= requiredBowStars[1])
            unlockedBowsCount++;
        if (playerStars >= requiredBowStars[2])
            unlockedBowsCount++;
        if (playerStars >= requiredBowStars[3])
            unlockedBowsCount++;
        if (playerStars >= requiredBowStars[4])
            unlockedBowsCount++;
        if (playerStars >= requiredBowStars[5])
            unlockedBowsCount++;
        if (playerStars >= requiredBowStars[6])
            unlockedBowsCount++;
        if (playerStars >= requiredBowStars[7])
            unlockedBowsCount++;
        if (playerStars >= requiredBowStars[8])
            unlockedBowsCount++;


        //calculate accessable arrows
        int unlockedArrowsCount = 0;
        // Same count for arrows against their own thresholds. Example: 45 stars meets 11, 18, 26,
        // 33 and 41 but not 48, giving 5, so arrows 1 to 5 are open.
        if (playerStars >= requiredArrowStars[1])
            unlockedArrowsCount++;
        if (playerStars >= requiredArrowStars[2])
            unlockedArrowsCount++;
        if (playerStars >= requiredArrowStars[3])
            unlockedArrowsCount++;
        if (playerStars >= requiredArrowStars[4])
            unlockedArrowsCount++;
        if (playerStars >= requiredArrowStars[5])
            unlockedArrowsCount++;
        if (playerStars >= requiredArrowStars[6])
            unlockedArrowsCount++;
        if (playerStars >= requiredArrowStars[7])
            unlockedArrowsCount++;
        if (playerStars >= requiredArrowStars[8])
            unlockedArrowsCount++;

        //check if any arrow is purchased
        for (int i = 1; i < arrowButtons.Count; i++)
        {
            // The scan starts at 1, so the free default does not count, and it stops at the first
            // bought arrow. With fewer than two arrow buttons the loop never runs, and
            // anyArrowPurchased keeps its earlier value, which is false on the first run.
            if (PlayerPrefs.GetInt("arrowPurchaseStatus" + i) == 1)
            {
                anyArrowPurchased = true;
                break;
            }
            else
            {
                anyArrowPurchased = false;
            }
        }

        //check if any bow is purchased
        for (int i = 1; i < bowsButtons.Count; i++)
        {
            if (PlayerPrefs.GetInt("bowPurchaseStatus" + i) == 1)
            {
                anyBowPurchased = true;
                break;
            }
            else
            {
                anyBowPurchased = false;
            }
        }

        //if there is no arrow bought than set default arrow bought as true
        if (anyArrowPurchased == false)
        {
            // With nothing beyond the default bought, arrow 0 is written as bought and equipped,
            // so a fresh save always has an arrow equipped. Its equip key is set directly, since
            // no other arrow has been bought at this point.
            PlayerPrefs.SetInt("arrowPurchaseStatus" + 0, 1);
            arrowPriceText[0].text = "Equipped";
            arrowPriceText[0].color = (Color.white);
            PlayerPrefs.SetInt("EuippedArrowNo" + 0, 1);
            selectedArrowImages[0].SetActive(true);
        }

        //if there is no bow bought than set default bow bought as true
        if (anyBowPurchased == false)
        {
            // Same default step for bows: bow 0 is written as bought and equipped and gets its
            // label and highlight.
            PlayerPrefs.SetInt("bowPurchaseStatus" + 0, 1);
            bowPriceText[0].text = "Equipped";
            bowPriceText[0].color = (Color.white);
            PlayerPrefs.SetInt("EuippedBowNo" + 0, 1);
            selectedImages[0].SetActive(true);
        }

        //set bows price text
        for (int i = 1; i < bowsButtons.Count; i++)
        {
            // The price turns red when it is more than the saved coin count. Example: with 1200
            // coins, bow 1 at 1000 stays white and bow 2 at 1500 turns red. Bought bows keep the
            // colour, but their text is cleared below.
            if (bowPrices[i] > PlayerPrefs.GetInt("PlayerCurrency"))
            {
                bowPriceText[i].color = (Color.red);
            }
            else
            {
                bowPriceText[i].color = (Color.white);
            }
            // Unbought bows show their price. Bought ones keep whatever text they had until the
            // branches below clear it.
            if (PlayerPrefs.GetInt("bowPurchaseStatus" + i) == 0)
            {
                bowPriceText[i].text = "" + bowPrices[i];
            }
            // Unlocked by stars. Example: with unlockedBowsCount at 3, bows 1 to 3 are tappable
            // and bows 4 to 8 show "need" plus their threshold.
            if (i <= unlockedBowsCount)
            {
                bowsButtons[i].GetComponent<Image>().raycastTarget = true;
                selectLockImages[i].gameObject.SetActive(false);
                bowStarsText[i].gameObject.SetActive(false);
                bowsButtons[i].GetComponent<Button>().interactable = true;
                // Bought and unlocked: the price text is emptied, so only the equipped bow, set by
                // the final loop, shows a label.
                if (PlayerPrefs.GetInt("bowPurchaseStatus" + i) == 1)
                {
                    selectLockImages[i].gameObject.SetActive(false);
                    bowPriceText[i].text = string.Empty;
                    bowStarsText[i].gameObject.SetActive(false);
                    bowsButtons[i].GetComponent<Button>().interactable = true;
                }
            }
            else
            {
                // Below the threshold, an unbought bow is locked and its button stops taking
                // clicks. A bow bought earlier stays usable even if the player's stars are now
                // below its threshold.
                if (PlayerPrefs.GetInt("bowPurchaseStatus" + i) == 0)
                {
                    selectLockImages[i].gameObject.SetActive(true);
                    bowsButtons[i].GetComponent<Image>().raycastTarget = false;
                    bowStarsText[i].gameObject.SetActive(true);
                    bowStarsText[i].text = "need " + requiredBowStars[i];
                    bowsButtons[i].GetComponent<Button>().interactable = false;
                }
                else
                {
                    selectLockImages[i].gameObject.SetActive(false);
                    bowPriceText[i].text = string.Empty;
                    bowStarsText[i].gameObject.SetActive(false);
                    bowsButtons[i].GetComponent<Button>().interactable = true;
                }
            }
        }
        //set arrows price text
        for (int i = 1; i < arrowButtons.Count; i++)
        {
            // Same colour, lock and label rules as the bow loop above, applied to arrows with
            // their own prices and thresholds.
            if (arrowPrices[i] > PlayerPrefs.GetInt("PlayerCurrency"))
            {
                arrowPriceText[i].color = (Color.red);
            }
            else
            {
                arrowPriceText[i].color = (Color.white);
            }
            if (PlayerPrefs.GetInt("arrowPurchaseStatus" + i) == 0)
            {
                arrowPriceText[i].text = "" + arrowPrices[i];
            }
            if (i <= unlockedArrowsCount)
            {
                arrowButtons[i].GetComponent<Image>().raycastTarget = true;
                selectArrowLockImages[i].gameObject.SetActive(false);
                arrowStarsText[i].gameObject.SetActive(false);
                arrowButtons[i].GetComponent<Button>().interactable = true;
                if (PlayerPrefs.GetInt("arrowPurchaseStatus" + i) == 1)
                {
                    selectArrowLockImages[i].gameObject.SetActive(false);
                    arrowPriceText[i].text = string.Empty;
                    arrowStarsText[i].gameObject.SetActive(false);
                    arrowButtons[i].GetComponent<Button>().interactable = true;
                }
            }                
            else
            {
                if (PlayerPrefs.GetInt("arrowPurchaseStatus" + i) == 0)
                {
                    selectArrowLockImages[i].gameObject.SetActive(true);
                    arrowButtons[i].GetComponent<Image>().raycastTarget = false;
                    arrowStarsText[i].gameObject.SetActive(true);
                    arrowStarsText[i].text = "need " + requiredArrowStars[i];
                    arrowButtons[i].GetComponent<Button>().interactable = false;
                }
                else
                {
                    selectArrowLockImages[i].gameObject.SetActive(false);
                    arrowPriceText[i].text = string.Empty;
                    arrowStarsText[i].gameObject.SetActive(false);
                    arrowButtons[i].GetComponent<Button>().interactable = true;
                }
            }                
        }

        //check if current arrow is bought
        for (int i = 0; i < arrowButtons.Count; i++)
        {
            // Runs after the loops above, so it puts back the label that was cleared from the
            // equipped arrow. Starting at 0 includes the default arrow, and every other arrow has
            // its highlight hidden.
            if (PlayerPrefs.GetInt("arrowPurchaseStatus" + i) == 1 && PlayerPrefs.GetInt("EuippedArrowNo" + i) == 1)
            {
                arrowPriceText[i].text = "Equipped";
                selectedArrowImages[i].SetActive(true);
                arrowPriceText[i].color = (Color.white);
            }
            else
            {
                selectedArrowImages[i].SetActive(false);
            }
        }

        //check if current bow is bought
        for (int i = 0; i < bowsButtons.Count; i++)
        {
            // Same final pass for bows: the bought and equipped bow gets "Equipped" and its
            // highlight, and every other highlight is hidden.
            if (PlayerPrefs.GetInt("bowPurchaseStatus" + i) == 1 && PlayerPrefs.GetInt("EuippedBowNo" + i) == 1)
            {
                bowPriceText[i].text = "Equipped";
                selectedImages[i].SetActive(true);
                bowPriceText[i].color = (Color.white);
            }
            else
            {
                selectedImages[i].SetActive(false);
            }            
        }
    }

    /// <summary>
    /// BELOW ARE BOWS METHODS
    /// </summary>
    /// <param name="bowNo"></param>
    ///We have bows numbers from 0 to 8, where 0 is default and others are bough by coins

    public void SelectBow(int bowNo)
    {
        // Tapping the bow that is already equipped only shows a message, which Invoke clears after
        // one second through RemoveMsg. In that case currentSelection stays unchanged.
        if (PlayerPrefs.GetInt("EuippedBowNo" + bowNo) == 0)
        {
            //Set currentSelection to bowNo, this variable will be used to take the user's bow data from playerprefs
            currentSelection = bowNo;
            //Check if selected bow is bought already or not
            //if not
            if (PlayerPrefs.GetInt("bowPurchaseStatus" + currentSelection) == 0 && bowNo > 0)
            {
                // Unbought paid bow: affordability is checked against the cached totalCoins.
                // Example: with 1200 coins, bow 1 at 1000 opens the confirmation, while bow 2 at
                // 1500 opens the not-enough-coins panel instead.
                if (totalCoins >= bowPrices[bowNo])
                {
                    // Highlights only the picked bow. The loop runs to selectLockImages.Count but
                    // indexes selectedImages, so both lists must be the same length. selectedBowNo
                    // is set here so PurchaseSelection prices the right bow.
                    for (int i = 0; i < selectLockImages.Count; i++)
                    {
                        if (currentSelection == i)
                        {
                            selectedImages[currentSelection].SetActive(true);
                            confirmationPanel.SetActive(true);
                            selectedBowNo = currentSelection;
                            purchaseStatus = true;
                        }
                        else
                        {
                            selectedImages[i].SetActive(false);
                        }
                    }
                }
                else
                {
                    NotEnoughCoinsActive(true);
                }
            }
            else//if selected bow is already bought than
            {
                // Bought bows and the default bow 0 skip payment. The highlight moves and the
                // equip panel opens, and the bow is equipped only when acceptCurrentBow runs.
                for (int i = 0; i < selectLockImages.Count; i++)
                {
                    if (currentSelection == i)
                    {
                        selectedImages[currentSelection].SetActive(true);
                        EquipPanel.SetActive(true);
                        bowAcceptButton.SetActive(true);
                    }
                    else
                    {
                        selectedImages[i].SetActive(false);
                    }
                }
            }
        }
        else
        {
            msgText.text = "Already Equipped";
            Invoke("RemoveMsg", 1);
        }
    }

    /// <summary>
    /// Called from the confirmation panel. seletedWeapon must already have been set by a tab
    /// method, because before that it is null and calling Equals on it throws. The open tab decides
    /// whether bow or arrow keys and prices are used, so it must match the list the pending pick
    /// came from.
    /// </summary>
    public void PurchaseSelection()
    {
        if (seletedWeapon.Equals("bows"))
        {
            // currentSelection above 0 keeps the free default from being sold. currentSelection
            // and selectedBowNo are equal when the pick came through SelectBow. Example: buying
            // bow 2 at 1500 with 2500 coins leaves 1000, which is saved to PlayerCurrency.
            if (currentSelection > 0 && (totalCoins >= bowPrices[selectedBowNo]))
            {
                //set prefs
                PlayerPrefs.SetInt("bowPurchaseStatus" + currentSelection, 1);
                bowPriceText[selectedBowNo].text = "Purchased";

                //update local variable
                totalCoins = totalCoins - bowPrices[selectedBowNo];

                //update prefs
                PlayerPrefs.SetInt("PlayerCurrency", totalCoins);
                playerCurrencyText.text = "" + totalCoins;
                selectedImages[currentSelection].SetActive(false);
                msgText.text = "Item Purchased";
            }
        }
        else if (seletedWeapon.Equals("arrows"))
        {
            if (currentSelection > 0 && (totalCoins >= arrowPrices[selectedArrowNo]))
            {
                //set prefs
                PlayerPrefs.SetInt("arrowPurchaseStatus" + currentSelection, 1);
                arrowPriceText[selectedArrowNo].text = "Purchased";

                //update local variable
                totalCoins = totalCoins - arrowPrices[selectedArrowNo];

                //update prefs
                PlayerPrefs.SetInt("PlayerCurrency", totalCoins);
                playerCurrencyText.text = "" + totalCoins;
                selectedArrowImages[currentSelection].SetActive(false);
                msgText.text = "Item Purchased";
            }
        }

        // Closes the prompt whether or not the purchase went through, and clears the message after
        // one second.
        confirmationPanel.SetActive(false);
        Invoke("RemoveMsg", 1);

        //after everything update the selected bow
        if (seletedWeapon.Equals("bows"))
        {
            // Picking the now-bought item again takes the owned branch of SelectBow or
            // SelectArrow. That branch opens the equip panel so the player can equip the item
            // right away.
            SelectBow(currentSelection);
        }
        else if (seletedWeapon.Equals("arrows"))
        {
            SelectArrow(currentSelection);
        }
        
        // Runs after the second pick, so its purchaseStatus branch hides the highlight at
        // currentSelection. The equipped items' highlights are then redrawn from PlayerPrefs.
        UpdateEuippedStatus();
    }

    /// <summary>
    /// Hides the pending highlight at currentSelection in both the bow and the arrow list, so that
    /// index must exist in each. UpdateEuippedStatus then puts back the equipped items' highlights.
    /// No PlayerPrefs key or coin count changes.
    /// </summary>
    public void CancelPurchase()
    {
        audioComponent.ButtonTapSound();
        selectedImages[currentSelection].SetActive(false);
        selectedArrowImages[currentSelection].SetActive(false);
        confirmationPanel.SetActive(false);
        UpdateEuippedStatus();
    }


    /// <summary>
    /// ARROWS METHODs are defined below;
    /// </summary>
    /// <param name="arrowNo"></param>
    /// 

    public void SelectArrow(int arrowNo)
    {
        // Mirror of SelectBow for arrows. It runs the same checks against the arrow keys,
        // arrowPrices and the cached coins, sets selectedArrowNo when a purchase is offered, and
        // shows arrowAcceptButton for arrows already owned.
        if(PlayerPrefs.GetInt("EuippedArrowNo" + arrowNo) == 0)
        {
            //Set currentSelection to arrowNo, this variable will be used to take the user's arrow data from playerprefs
            currentSelection = arrowNo;
            //Check if selected arrow is bought already or not
            //if not
            if (PlayerPrefs.GetInt("arrowPurchaseStatus" + currentSelection) == 0 && arrowNo>0)
            {
                if (totalCoins >= arrowPrices[arrowNo])
                {
                    // selectArrowLockImages and selectedArrowImages are indexed together here, so
                    // they must be the same length.
                    for (int i = 0; i < selectArrowLockImages.Count; i++)
                    {
                        if (currentSelection == i)
                        {
                            selectedArrowImages[currentSelection].SetActive(true);
                            confirmationPanel.SetActive(true);
                            selectedArrowNo = currentSelection;
                            purchaseStatus = true;
                        }
                        else
                        {
                            selectedArrowImages[i].SetActive(false);
                        }
                    }
                }
                else
                {
                    NotEnoughCoinsActive(true);
                }
            }
            else//if selected arrow is already bought than
            {
                for (int i = 0; i < selectArrowLockImages.Count; i++)
                {
                    if (currentSelection == i)
                    {
                        selectedArrowImages[currentSelection].SetActive(true);
                        EquipPanel.SetActive(true);
                        arrowAcceptButton.SetActive(true);
                    }
                    else
                    {
                        selectedArrowImages[i].SetActive(false);
                    }
                }
            }
        }
        else
        {
            msgText.text = "Already Equipped";
            Invoke("RemoveMsg", 1);
        }
    }


    void RemoveMsg()
    {
        // Target of the one-second Invoke calls, which name it by string. Renaming it means
        // updating those strings.
        msgText.text = string.Empty;
    }

    public void NotEnoughCoinsActive(bool activate)
    {
        // Opened by SelectBow or SelectArrow when the coins are short. Passing false hides the
        // panel again.
        notEnoughCoinsPanel.SetActive(activate);
    }

    public void acceptCurrentBow()
    {
        // Only a bought bow can be equipped. For an unbought one the call does nothing and the
        // equip panel stays open.
        if(PlayerPrefs.GetInt("bowPurchaseStatus" + currentSelection) == 1)
        {
            audioComponent.ButtonTapSound();
            selectedBowNo = currentSelection;
            EquipPanel.SetActive(false);
            bowAcceptButton.SetActive(false);
            selectedImages[selectedBowNo].SetActive(true);
            msgText.text = "Bow Equipped";
            Invoke("RemoveMsg", 1);
            // Writes the equip key for each index up to bowPriceText.Count: 1 for the chosen bow
            // and 0 for the rest, so exactly one bow is marked equipped. Example: accepting bow 3
            // sets EuippedBowNo3 to 1 and EuippedBowNo0 to 0.
            for (int i = 0; i < bowPriceText.Count; i++)
            {
                if(selectedBowNo == i)
                {
                    bowPriceText[selectedBowNo].text = "Equipped";
                    bowPriceText[selectedBowNo].color = (Color.white);
                    PlayerPrefs.SetInt("EuippedBowNo" + selectedBowNo, 1);
                }
                else
                {
                    PlayerPrefs.SetInt("EuippedBowNo" + i, 0);
                }
            }
            // UpdateEuippedStatus first clears the labels and highlights of bows that are no
            // longer equipped. ActivateBows then switches the archer's bow model to selectedBowNo.
            UpdateEuippedStatus();
            ActivateBows();
        }
    }

    public void acceptCurrentArrow()
    {
        // Mirror of acceptCurrentBow. A bought arrow becomes the only one with its equip key set,
        // and the labels and the archer's arrow model follow.
        if (PlayerPrefs.GetInt("arrowPurchaseStatus" + currentSelection) == 1)
        {
            audioComponent.ButtonTapSound();
            selectedArrowNo = currentSelection;
            EquipPanel.SetActive(false);
            arrowAcceptButton.SetActive(false);
            selectedArrowImages[selectedArrowNo].SetActive(true);
            msgText.text = "Arrow Equipped";
            Invoke("RemoveMsg", 1);
            for (int i = 0; i < arrowPriceText.Count; i++)
            {
                if (selectedArrowNo == i)
                {
                    arrowPriceText[selectedArrowNo].text = "Equipped";
                    arrowPriceText[selectedArrowNo].color = (Color.white);
                    PlayerPrefs.SetInt("EuippedArrowNo" + selectedArrowNo, 1);
                }
                else
                {
                    PlayerPrefs.SetInt("EuippedArrowNo" + i, 0);
                }
            }
            UpdateEuippedStatus();
            ActivateArrows();
        }
    }

    /// <summary>
    /// METHODS FOR NAVIGATION ARE DEFINED BELOW
    /// </summary>
    /// 

    public void ShopButton()
    {
        // Opens the shop on the arrows tab. The arrow tab sprite is shown as selected, and
        // seletedWeapon is set to arrows so PurchaseSelection works on arrow keys.
        arrowPanelButton.GetComponent<Image>().sprite = selectedArrowsButton;
        bowPanelButton.GetComponent<Image>().sprite = unselectedBowsButton;

        audioComponent.ButtonTapSound();
        arrowsUpgradePanel.SetActive(true);
        bowsUpgradePanel.SetActive(false);
        seletedWeapon = "arrows";
        weaponSelectPanel.SetActive(true);
        shopPanel.SetActive(true);
        completePanel.SetActive(false);
        gameoverPanel.SetActive(false);
        pausePanel.SetActive(false);

        // Swaps the in-game archer for the shop's display archer. BacktoPreviousPanel swaps them
        // back.
        mainArcher.SetActive(false);
        upgradeArcher.SetActive(true);
    }

    /// <summary>
    /// Clearing seletedWeapon and currentSelection means PurchaseSelection matches neither tab
    /// until ShopButton, BowsPanel or ArrowsPanel sets it again.
    /// </summary>
    public void BacktoPreviousPanel()
    {
        audioComponent.ButtonTapSound();

        mainArcher.SetActive(true);
        upgradeArcher.SetActive(false);

        arrowsUpgradePanel.SetActive(false);
        bowsUpgradePanel.SetActive(false);
        seletedWeapon = string.Empty;
        currentSelection = 0;
        shopPanel.SetActive(false);
        // Returns to the pause panel, not to the game-over or complete panel that ShopButton hid.
        pausePanel.SetActive(true);
        arrowAcceptButton.SetActive(false);
        bowAcceptButton.SetActive(false);
        EquipPanel.SetActive(false);
        GameManager.GetComponent<Mainmenu>().UpdateMM();
        UpdateEuippedStatus();
    }

    public void BowsPanel()
    {
        // Switches to the bow tab and sets seletedWeapon to bows. The accept buttons and equip
        // panel are closed so no prompt from the arrow tab stays open.
        bowPanelButton.GetComponent<Image>().sprite = selectedBowsButton;
        arrowPanelButton.GetComponent<Image>().sprite = unselectedArrowsButton;

        audioComponent.ButtonTapSound();
        bowsUpgradePanel.SetActive(true);
        arrowsUpgradePanel.SetActive(false);
        seletedWeapon = "bows";
        bowsButtons[0].SetActive(true);
        arrowAcceptButton.SetActive(false);
        bowAcceptButton.SetActive(false);
        EquipPanel.SetActive(false);
        UpdateEuippedStatus();
    }

    public void ArrowsPanel()
    {
        // Mirror of BowsPanel for the arrow tab. It sets seletedWeapon to arrows and closes both
        // accept buttons and the equip panel.
        arrowPanelButton.GetComponent<Image>().sprite = selectedArrowsButton;
        bowPanelButton.GetComponent<Image>().sprite = unselectedBowsButton;

        audioComponent.ButtonTapSound();
        arrowsUpgradePanel.SetActive(true);
        bowsUpgradePanel.SetActive(false);

        seletedWeapon = "arrows";
        arrowButtons[0].SetActive(true);
        bowAcceptButton.SetActive(false);
        arrowAcceptButton.SetActive(false);
        EquipPanel.SetActive(false);
        UpdateEuippedStatus();
    }

    public void UpdateEuippedStatus()
    {
        // Clears the pending purchase highlight at currentSelection in both lists; the equipped
        // items below get theirs back.
        if (purchaseStatus)
        {
            purchaseStatus = false;
            selectedArrowImages[currentSelection].SetActive(false);
            selectedImages[currentSelection].SetActive(false);
        }

        // Bought and equipped items get the label and highlight, and bought but unequipped ones
        // lose both. Unbought items match neither branch, so their price, colour and lock stay as
        // Initializer set them.
        for (int i = 0; i < arrowButtons.Count; i++)
        {           
            //check if current arrow is bought
            if (PlayerPrefs.GetInt("arrowPurchaseStatus" + i) == 1 && PlayerPrefs.GetInt("EuippedArrowNo" + i) == 1)
            {
                arrowPriceText[i].text = "Equipped";
                selectedArrowImages[i].SetActive(true);
                arrowPriceText[i].color = (Color.white);
            }
            else if(PlayerPrefs.GetInt("arrowPurchaseStatus" + i) == 1 && PlayerPrefs.GetInt("EuippedArrowNo" + i) == 0)
            {
                arrowPriceText[i].text = string.Empty;
                selectedArrowImages[i].SetActive(false);
            }
        }

        //check if current bow is bought
        for (int i = 0; i < bowsButtons.Count; i++)
        {
            
            if (PlayerPrefs.GetInt("bowPurchaseStatus" + i) == 1 && PlayerPrefs.GetInt("EuippedBowNo" + i) == 1)
            {
                bowPriceText[i].text = "Equipped";
                selectedImages[i].SetActive(true);
                bowPriceText[i].color = (Color.white);
            }
            else if(PlayerPrefs.GetInt("bowPurchaseStatus" + i) == 1 && PlayerPrefs.GetInt("EuippedBowNo" + i) == 0)
            {
                bowPriceText[i].text = string.Empty;
                selectedImages[i].SetActive(false);
            }
        }

        // Always closes the confirmation panel, so each caller also dismisses any pending purchase
        // prompt.
        confirmationPanel.SetActive(false);
    }

    public void UnEquipWeapon()
    {
        // Changes no equip key. It only closes the equip panel and redraws highlights, so the
        // equipped item stays as it was.
        EquipPanel.SetActive(false);
        UpdateEuippedStatus();
    }

    /// <summary>
    /// METHODS FOR ACTUAL ARCHER
    /// </summary>

    public void ActivateBows()
    {
        // Shows only the model at selectedBowNo. If that index is outside playerBows, every bow
        // model is hidden.
        for (int i = 0; i < playerBows.Count; i++)
        {
            if(selectedBowNo == i)
                playerBows[selectedBowNo].SetActive(true);
            else
                playerBows[i].SetActive(false);
        }
    }

    public void UpdateSelectedBow()
    {
        // Reads the equip keys rather than the static index. Each index whose key is 1 is shown,
        // and if more than one is set, the last one sets selectedBowNo. If none is set, every
        // model is hidden and selectedBowNo keeps its old value.
        for (int i = 0; i < playerBows.Count; i++)
        {
            if (PlayerPrefs.GetInt("EuippedBowNo" + i) == 1)
            {
                playerBows[i].SetActive(true);
                selectedBowNo = i;
            }
            else
                playerBows[i].SetActive(false);
        }
    }

    public void ActivateArrows()
    {
        // Arrow counterpart of ActivateBows: only the model at selectedArrowNo stays active.
        for (int i = 0; i < playerArrows.Count; i++)
        {
            if (selectedArrowNo == i)
                playerArrows[selectedArrowNo].SetActive(true);
            else
                playerArrows[i].SetActive(false);
        }        
    }

    public void UpdatedSelectedArrows()
    {
        // Arrow counterpart of UpdateSelectedBow: the models follow the equip keys, and
        // selectedArrowNo takes the last index whose key is 1.
        for (int i = 0; i < playerArrows.Count; i++)
        {
            if (PlayerPrefs.GetInt("EuippedArrowNo" + i) == 1)
            {
                playerArrows[i].SetActive(true);
                selectedArrowNo = i;
            }                
            else
                playerArrows[i].SetActive(false);
        }
    }

    public void ResetUpgrdes()
    {
        // Initializer rebuilds locks and labels and already applies the default step. The scan and
        // default step below then run again on the same keys, so index 0 is marked bought and
        // equipped whenever no other item is bought.
        Initializer();
        //check if any arrow is purchased
        for (int i = 1; i < arrowButtons.Count; i++)
        {
            if (PlayerPrefs.GetInt("arrowPurchaseStatus" + i) == 1)
            {
                anyArrowPurchased = true;
                break;
            }
            else
            {
                anyArrowPurchased = false;
            }
        }

        //check if any bow is purchased
        for (int i = 1; i < bowsButtons.Count; i++)
        {
            if (PlayerPrefs.GetInt("bowPurchaseStatus" + i) == 1)
            {
                anyBowPurchased = true;
                break;
            }
            else
            {
                anyBowPurchased = false;
            }
        }

        //if there is no arrow bought than set default arrow bought as true
        if (anyArrowPurchased == false)
        {
            PlayerPrefs.SetInt("arrowPurchaseStatus" + 0, 1);
            arrowPriceText[0].text = "Equipped";
            arrowPriceText[0].color = (Color.white);
            selectedArrowImages[0].SetActive(true);
            PlayerPrefs.SetInt("EuippedArrowNo" + 0, 1);
        }

        //if there is no bow bought than set default bow bought as true
        if (anyBowPurchased == false)
        {
            PlayerPrefs.SetInt("bowPurchaseStatus" + 0, 1);
            bowPriceText[0].text = "Equipped";
            bowPriceText[0].color = (Color.white);
            selectedImages[0].SetActive(true);
            PlayerPrefs.SetInt("EuippedBowNo" + 0, 1);
        }
    }

    public void GrantStars()
    {
        // Adds 50 stars and reruns Initializer so the locks follow. Example: 10 stars becomes 60,
        // which meets bow thresholds up to 60 and arrow thresholds up to 58, so seven of each are
        // open.
        PlayerPrefs.SetInt("PlayerStars", PlayerPrefs.GetInt("PlayerStars")+50);
        playerStarsText.text = "" + PlayerPrefs.GetInt("PlayerStars");
        Initializer();
    }
    public void GrantCoins()
    {
        // Adds 500 coins and refreshes the totalCoins cache, because the purchase checks read the
        // cache. Initializer then recolours the prices. Example: 700 becomes 1200, so bow 1 at
        // 1000 turns from red to white.
        PlayerPrefs.SetInt("PlayerCurrency", PlayerPrefs.GetInt("PlayerCurrency")+500);
        playerCurrencyText.text = "" + PlayerPrefs.GetInt("PlayerCurrency");
        totalCoins = PlayerPrefs.GetInt("PlayerCurrency");
        Initializer();
    }
    public void ResetEveryUpgrade()
    {
        // Zeroes stars and coins, then every purchase and equip key from index 1 up, using
        // arrowButtons.Count as the bound for the bow keys too. Index 0 keys are kept, and
        // ResetUpgrdes marks the default bow and arrow as bought and equipped because nothing else
        // is bought.
        PlayerPrefs.SetInt("PlayerStars", 0);
        PlayerPrefs.SetInt("PlayerCurrency", 0);
        for (int i = 1; i < arrowButtons.Count; i++)
        {
            PlayerPrefs.SetInt("arrowPurchaseStatus" + i, 0);
            PlayerPrefs.SetInt("bowPurchaseStatus" + i, 0);
            PlayerPrefs.SetInt("EuippedBowNo" + i, 0);
            PlayerPrefs.SetInt("EuippedArrowNo" + i, 0);            
        }
        ResetUpgrdes();
        // Runs after the defaults are written, so the archer models switch to bow 0 and arrow 0
        // and the static indexes follow.
        UpdateSelectedBow();
        UpdatedSelectedArrows();
    }
}
