/*
 * Runs the in-app shop screen: it loads a UI prefab chosen for the screen type, binds its named
 * buttons to handler methods, and shows one of two feature bundles at a time. The selected bundle
 * index is read from PlayerPrefs under KEY_BUNDEL_ID and written back on every change, so another
 * scene can preselect a bundle before this one opens. Arrow buttons and horizontal swipes both
 * reach GoToPrev or GoToNext through SendMessage. The purchase button sends the current index to a
 * Google Play or Amazon purchase, or unlocks it locally when the Google Play flag says the bundle
 * is already owned.
 */
using UnityEngine;
using System.Collections;

// Controls the ShopScene interactivity

public class ShopController : UIController {

    /// <summary>
    /// Number of bundles that GoToNext and GoToPrev cycle through; it must match the entries added
    /// to bundelList in Start, or the modulo can yield an index with no name.
    /// </summary>
    private const int TOTAL_BUNDEL = 2;

    private GameObject uiParentGO=null;
    /// <summary>
    /// Holds the button components wired in Start; only indexes 0 to 3 are filled here.
    /// </summary>
    private UIButton[] btnList = new UIButton[5];

    private GameObject uiButtons = null;

    private GameObject featuresGO;

    /// <summary>
    /// Prefab names chosen in Awake by CONST.GAME_UI; Android and any unmatched UI type use the
    /// same 827 prefab, but Android loads it from Prefabs/UINew/ rather than Prefabs/UI/.
    /// </summary>
    private string IPHONE_PREFAB = "SHOP_480";
    private string RETINA_PREFAB = "SHOP_960";
    private string IPAD_PREFAB = "SHOP_1024";
    private string ANDROID_PREFAB = "SHOP_827";
    private string OTHERS_PREFAB = "SHOP_827";

    private string ASSETS_PATH = "Images/shop_menu/";
    /// <summary>
    /// Child names under UI_FEATURES, indexed by bundle id: entry 0 is FEATURES_ENDURANCE and entry
    /// 1 is FEATURES_ULTIMATE.
    /// </summary>
    private ArrayList bundelList = new ArrayList();
    private GameObject crntBundel;
    private GameObject prevBundel;

    private GUITexture _bg;

    /// <summary>
    /// Index into bundelList of the bundle on screen; the modulo steps keep it between 0 and
    /// TOTAL_BUNDEL - 1, and it is mirrored to PlayerPrefs.
    /// </summary>
    private int currentIndex;

    public override void Awake()
    {
		base.Awake();

        // One prefab instance is created, and every lookup in Start searches below uiParentGO, so
        // this must happen in Awake, which Unity runs before Start.
        if(CONST.GAME_UI == UIType.UIIphone) {
            uiParentGO = (GameObject) Instantiate(Resources.Load("Prefabs/UI/" + IPHONE_PREFAB));
        } else if (CONST.GAME_UI == UIType.UIRetina) {
            uiParentGO = (GameObject) Instantiate(Resources.Load("Prefabs/UI/" + RETINA_PREFAB));
        } else if(CONST.GAME_UI == UIType.UIIpad) {
            uiParentGO = (GameObject) Instantiate(Resources.Load("Prefabs/UI/" + IPAD_PREFAB));
        } else if(CONST.GAME_UI == UIType.UIAndroid) {
            uiParentGO = (GameObject) Instantiate(Resources.Load("Prefabs/UINew/" + ANDROID_PREFAB));
        } else {
            uiParentGO = (GameObject) Instantiate(Resources.Load("Prefabs/UI/" + OTHERS_PREFAB));
        }

        float deltaRatio = GameUtil.GetDeltaRatio();
        // Only X is scaled, by the ratio GameUtil returns, so the layout stretches horizontally
        // while Y and Z stay at 1.
        uiParentGO.transform.localScale = new Vector3(deltaRatio, 1.0f, 1.0f);

        // Update uses this to tell whether a touch lands on a GUI element before it treats the
        // touch as a swipe.
        guiLayer = Camera.main.GetComponent("GUILayer") as GUILayer;
	}

    public override void Start() {
		base.Start();

        GameObject gObj = null;

        // < load buttons >
        uiButtons = GameUtil.FindChildByName(uiParentGO, "UI_BUTTONS");

        // Each button is found by its child name and is told, as a string, which method on this
        // component to call, so these strings must match the handler names below.
        gObj = GameUtil.FindChildByName(uiButtons, "BUTTON_LEFTARROW");
        btnList[0] = gObj.GetComponent<UIButton>();
        btnList[0].scriptWithMethodToInvoke = this;
        btnList[0].methodToInvoke = "OnBack";

        gObj = GameUtil.FindChildByName(uiButtons, "BUTTON_PURCHASE");
        btnList[1] = gObj.GetComponent<UIButton>();
        btnList[1].scriptWithMethodToInvoke = this;
        btnList[1].methodToInvoke = "OnBuyNow";        

        gObj = GameUtil.FindChildByName(uiButtons, "BUTTON_MAIN_LEFTARROW");
        btnList[2] = gObj.GetComponent<UIButton>();
        btnList[2].scriptWithMethodToInvoke = this;
        btnList[2].methodToInvoke = "OnChangeTrackLeft";
        // The two main arrows get a touch scale factor of 1.5 on X and Z.
        btnList[2].touchScaleFactor = new Vector3(1.5f, 1.0f, 1.5f);

        gObj = GameUtil.FindChildByName(uiButtons, "BUTTON_MAIN_RIGHTARROW");
        btnList[3] = gObj.GetComponent<UIButton>();
        btnList[3].scriptWithMethodToInvoke = this;
        btnList[3].methodToInvoke = "OnChangeTrackRight";
        btnList[3].touchScaleFactor = new Vector3(1.5f, 1.0f, 1.5f);

        featuresGO = GameUtil.FindChildByName(uiParentGO, "UI_FEATURES");

        // Every feature panel is hidden first, then only the saved one is unhidden, so just that
        // bundle stays visible.
        featuresGO.BroadcastMessage("Hide", true);
        bundelList.Add("FEATURES_ENDURANCE");
        bundelList.Add("FEATURES_ULTIMATE");

        // The saved id must be 0 or 1; any other stored value makes the ArrayList lookup below
        // throw.
        currentIndex = PlayerPrefs.GetInt(CONST.KEY_BUNDEL_ID, 0);

        crntBundel = GameUtil.FindChildByName(featuresGO, (string)bundelList[currentIndex]);
        crntBundel.SendMessage("Hide", false);       

        // Writing the value back stores the default 0 when the key did not exist yet.
        PlayerPrefs.SetInt(CONST.KEY_BUNDEL_ID, currentIndex);

        // The loading screen is hidden one second after Start, through Invoke by method name.
        Invoke("HideLoadingScreen", 1.0f);

        //change touchMinY,maxY
        float adjust = Screen.height / CONST.BASE_HEIGHT;
        // The swipe band is scaled by screen height relative to CONST.BASE_HEIGHT; for example, an
        // adjust of 2 turns the 30–200 band into 60–400. Start runs once, so the scaling is
        // applied only once.
        touchMinY = (int)(touchMinY * adjust);
        touchMaxY = (int)(touchMaxY * adjust);
	}

    /// <summary>
    /// Vertical band, in screen pixels, where a swipe must begin; both bounds are exclusive, and
    /// Start rescales them.
    /// </summary>
    int touchMinY = 30;
    int touchMaxY = 200;
    GUILayer guiLayer;

    /// <summary>
    /// Swipe tracking that persists across frames: it is set on Began and cleared on Canceled or
    /// after an Ended touch is handled.
    /// </summary>
    bool startedTouch = false;
    Vector2 touchStartPoint;
    Vector2 touchEndPoint;

    public override void Update()
    {
        // Touches are checked in order; a touch on a layer-17 GUI element ends the scan for the
        // whole frame, so pressing a UI button does not also count as a swipe.
        for(int i= 0; i < iPhoneInput.touches.Length; i++)
        {
            iPhoneTouch touch = iPhoneInput.touches[i];

            GUIElement hitObject = guiLayer.HitTest(touch.position);
            if(hitObject != null && hitObject.gameObject.layer == 17)
            {
                return;//if the hit object is UI return.
            }

            if (touch.phase == iPhoneTouchPhase.Began)
            {
                startedTouch = true;
                touchStartPoint = touch.position;
            }
            if (touch.phase == iPhoneTouchPhase.Canceled)
            {
                startedTouch = false;
            }
            // Only an Ended touch whose recorded start lies strictly inside the band counts, and
            // that start point may come from a Began in an earlier frame.
            if (touch.phase == iPhoneTouchPhase.Ended
                && touchStartPoint.y < touchMaxY && touchStartPoint.y > touchMinY)
            {
                touchEndPoint = touch.position;
                if (startedTouch)
                {
                    //ignore Y
                    touchStartPoint.y = touchEndPoint.y = 0;
                    // With both Y values zeroed, the distance is the horizontal travel. For
                    // example, start x 100 and end x 150 give 50, which exceeds 30, and since
                    // start < end the swipe goes to the previous bundle.
                    if (Vector2.Distance(touchStartPoint, touchEndPoint) > 30)
                    {
                        if (touchStartPoint.x < touchEndPoint.x)
                            SendMessage("GoToPrev");
                        else if (touchStartPoint.x > touchEndPoint.x)
                            SendMessage("GoToNext");
                        // The break ends the scan after the first accepted swipe and skips the
                        // reset below.
                        break;
                    }
                }
                startedTouch = false;
            }
        }
    }

    
    /// <summary>
    /// Moves to the next bundle with wrap-around, shows it, hides the one before it, and saves the
    /// new index; with two bundles, 0 goes to 1 and 1 goes back to 0.
    /// </summary>
    private void GoToNext()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);

        int prevIndex = currentIndex;
        currentIndex = (currentIndex + 1) % TOTAL_BUNDEL;

        crntBundel = GameUtil.FindChildByName(featuresGO, (string)bundelList[currentIndex]);
        crntBundel.SendMessage("Hide", false);

        prevBundel = GameUtil.FindChildByName(featuresGO, (string)bundelList[prevIndex]);
        prevBundel.SendMessage("Hide", true);

        PlayerPrefs.SetInt(CONST.KEY_BUNDEL_ID, currentIndex);
    }

    /// <summary>
    /// Mirror of GoToNext. Adding TOTAL_BUNDEL before the modulo keeps the operand non-negative,
    /// because C# % keeps the sign: from 0 it gives (0 - 1 + 2) % 2 = 1.
    /// </summary>
    private void GoToPrev()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        
        int prevIndex = currentIndex;
        currentIndex = (currentIndex - 1 + TOTAL_BUNDEL) % TOTAL_BUNDEL;

        crntBundel = GameUtil.FindChildByName(featuresGO, (string)bundelList[currentIndex]);
        crntBundel.SendMessage("Hide", false);

        prevBundel = GameUtil.FindChildByName(featuresGO, (string)bundelList[prevIndex]);
        prevBundel.SendMessage("Hide", true);

        PlayerPrefs.SetInt(CONST.KEY_BUNDEL_ID, currentIndex);
    }

#region EVENTS

    /// <summary>
    /// Arrow handlers go through SendMessage to the same private methods the swipe uses, so sound,
    /// display and saving are shared.
    /// </summary>
    public void OnChangeTrackLeft() {
        SendMessage("GoToPrev");
    }

    public void OnChangeTrackRight() {
        SendMessage("GoToNext");
    }

    /// <summary>
    /// Loads a texture from Resources under ASSETS_PATH; Resources.Load returns null when no asset
    /// has that path, and the cast passes that null through.
    /// </summary>
    private Texture LoadTexture(string fileName)
    {
        print(fileName);
        string filePath = ASSETS_PATH + fileName;

        Texture texture = (Texture)Resources.Load(filePath
            , typeof(Texture));

        return texture;
    }

    public void OnBuyNow() {
        PlaySoundById(UISound.SELECT_SOUND);

        StartPopupOne();
    }

    /// <summary>
    /// Index 0 buys pack 0; any other index buys pack 1.
    /// </summary>
    private void StartPopupOne()
    {
        if (currentIndex == 0)
            BuyPackage(0);
        else
            BuyPackage(1);
    }

    /// <summary>
    /// Sets UnlockManager.ActivePopup before any branch runs.
    /// </summary>
    private void BuyPackage(int packId)
    {
        UnlockManager.ActivePopup = true;
        // With billing supported, Google Play checks a PlayerPrefs flag named by the product id. A
        // value of 1 means the bundle is already owned, so it is unlocked locally instead of
        // bought again. Amazon starts a purchase request without that check. Without billing
        // support, UnlockManager is asked to reinitialize in-app purchasing.
        if (CONST.IS_BILLING_SUPPORTED)
        {
            if (CONST.TARGET_MARKET == CONST.AndroidMarket.GooglePlay)
            {
                int ret = 0;
                if (packId == 0)
                {
                    ret = PlayerPrefs.GetInt(CONST.BUNDLE1, 0);
                    if (ret == 1)
                    {
                        UnlockManager.GetInstance().UnlockBundle(CONST.BUNDLE1);
                    }
                    else
                    {
                        GoogleIAB.purchaseProduct(CONST.BUNDLE1);
                    }
                }
                else
                {
                    ret = PlayerPrefs.GetInt(CONST.BUNDLE2, 0);
                    if (ret == 1)
                    {
                        UnlockManager.GetInstance().UnlockBundle(CONST.BUNDLE2);
                    }
                    else
                    {
                        GoogleIAB.purchaseProduct(CONST.BUNDLE2);
                    }
                }
            }
            else if (CONST.TARGET_MARKET == CONST.AndroidMarket.Amazon)
            {
                Debug.Log("AmazonIAP packId: " + packId);
                if (packId == 0)
                {
                    AmazonIAP.initiatePurchaseRequest(CONST.BUNDLE1);
                }
                else
                {
                    AmazonIAP.initiatePurchaseRequest(CONST.BUNDLE2);
                }
            } else
            {
                Debug.Log("IAB Platfrom not found!");
            }
        }
        else
        {
            UnlockManager.GetInstance().ReInitializeIAP();
        }
    }

    /// <summary>
    /// Resets every button under UI_BUTTONS to the normal state and sets the _hide_loading flag in
    /// PlayerPrefs.
    /// </summary>
    private void DoCleanup() {
        // do sanity button cleanup        
        uiButtons.BroadcastMessage("SetControlState", UIButton.CONTROL_STATE.NORMAL);

        PlayerPrefs.SetInt("_hide_loading", 1);
    }


    /// <summary>
    /// Returns to the scene stored under KEY_PREV_SCENE, or to CONST.MAIN_MENU when none is saved.
    /// </summary>
    public void OnBack() {
        PlaySoundById(UISound.SELECT_SOUND);
        
        string sceneName = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);
        StartCoroutine(LoadLevelByName(sceneName));
    }

    #endregion
}
