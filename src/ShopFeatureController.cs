/*
 * Shows a two-page feature preview for the bundle whose id is saved under KEY_BUNDEL_ID, swaps the
 * button image on each touch, and loads CONST.DMC_SHOP after the second page.
 */
using UnityEngine;

// Controls the shop feature preview interactivity

public class ShopFeatureController : UIController {
    public UITextureButton canvBtn;

    private const string ASSETS_PATH = "Images/shop_menu/";
    /// <summary>
    /// Page number, starting at 1; image names are the prefix plus the page, for example
    /// featuresbundle1_page01.
    /// </summary>
    private int index = 1;
    private string namePreFix = "featuresbundle1";
    private string addOnPath = string.Empty;
    
    public override void Awake()
    {
		base.Awake();

        int bundleID = PlayerPrefs.GetInt(CONST.KEY_BUNDEL_ID, 0);
        // Only id 1 selects the second bundle's images; any other value keeps bundle 1.
        if(bundleID == 1) {            
            namePreFix = "featuresbundle2";
        }
        namePreFix += "_page0";
        ChangeImage();
	}

    public override void Start() {
		base.Start();

        Invoke("HideLoadingScreen", 1.0f);
	}       

#region EVENTS

    private void OnTouch() {
        index++;
        // The first touch shows page 2; the next touch makes index 3 and loads the shop scene.
        if (index > 2)
        {
            PlaySoundById(UISound.SELECT_SOUND);
            StartCoroutine(LoadLevelByName(CONST.DMC_SHOP));
        }
        else
        {
            ChangeImage();
            PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        }
    }

    void ChangeImage()
    {
        Texture tex = LoadTexture(namePreFix + index.ToString());

        // Both button states get the same texture, so the button looks the same when pressed.
        canvBtn.normalImage = (Texture2D)tex;
        canvBtn.touchedImage = (Texture2D)tex;
    }

    private Texture LoadTexture(string fileName)
    {
        string filePath = ASSETS_PATH + addOnPath + fileName;

        print(filePath);

        Texture texture = (Texture)Resources.Load(filePath
            , typeof(Texture));      
        
        return texture;
    }
    #endregion
}
