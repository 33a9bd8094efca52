/*
 * Builds an in-race HUD from sprites of one SpriteUI and switches their visibility, position and
 * rotation as the game reports its state. Start adds 37 sprites whose list indices are fixed by
 * the order of adding. Every other method finds its sprite by those indices: gears 0–5, brake pair
 * 6–7, message banners 11–24, target icons 26–35 and a player marker at 36. Sprites 5 and 6 also
 * serve as the balance bar.
 */
using UnityEngine;
using System.Collections;

public class inGameDriveUIManager : MonoBehaviour , DMC1UIManager
{
	public SpriteUI DefaultSpriteUI;
	
	/// <summary>
	/// Filled once in Start; positions in this list are the identifiers used by all later calls.
	/// </summary>
	private ArrayList sprites;
	private bool hiddenBar = false;
	private bool hiddenSwipe = false;
	
	public GUITexture blackFader;
	
  	public bool fadeState = false;
	private bool doneFadeIn = false;
	
	private Vector2 _offset;
	
	

	private Sprite _playButton;
	private Sprite _playButton1;
	
	private float currentAlpha;
  	
  	/// <summary>
  	/// Index of the banner chosen by showMessage, or 0 when no code matched.
  	/// </summary>
  	private int message = 0;
  	/// <summary>
  	/// Last gear shown; it starts at 0 so the first showGear(1) in Start takes effect.
  	/// </summary>
  	private int oldGear = 0;
  	
	private Sprite theUnlockSprite;
	private Transform trans;
  	
	// Use this for initialization
	void Start ()
	{
		currentAlpha = 1.0f;
		_offset = DefaultSpriteUI.PixelCoordToUVCoord(0,37);	
		
		doneFadeIn = false;
		
		sprites = new ArrayList(10);
		// The six gear sprites share position and size and differ only in the fifth argument,
		// which steps by 69.
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(410.0f,8.0f),61, 307, 9, 87,312,61,307));//0
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(410.0f,8.0f),61, 307, 9, 156,312,61,307));//1
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(410.0f,8.0f),61, 307, 9, 225,312,61,307));//2	
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(410.0f,8.0f),61, 307, 9, 294,312,61,307));//3	
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(410.0f,8.0f),61, 307, 9, 363,312,61,307));//4	
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(410.0f,8.0f),61, 307, 9, 432,312,61,307));//5						
		
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(10.0f,270.0f),103, 37, 10, 10,404,103,37));//6
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(10.0f,270.0f),103, 37, 10, 11,364,103,37));//7		
		
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(10.0f,10.0f),110, 94, 10, 7,509,110,94));//8

		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(-20.0f,10.0f),10, 20, 10, 35,174,19,20));//9
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(20.0f,50.0f),15, 19, 1, 26,272,15,19));//10
		
		// Brake-on sprite 7 starts hidden so that brake-off sprite 6 shows.
		DefaultSpriteUI.SetHidden((Sprite)sprites[7],true);
	
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(202.0f,278.0f),69, 25, 10, 132,367,69,25));//11	
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(196.0f,278.0f),80, 25, 10, 432,340,80,25));//12
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(169.0f,278.0f),134, 26, 10, 377,448,134,26));//13	
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(167.0f,278.0f),138, 26, 10, 203,367,138,26));//14
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(161.0f,278.0f),150, 26, 10, 143,340,150,26));//15
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(167.0f,278.0f),137, 26, 10, 294,340,137,26));//16
		
		
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(228.0f,210.0f),26, 136, 10, 160,507,26,136));//17		
		
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(152.0f,278.0f),169, 26, 10, 342,367,169,26));//18	
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(143.0f,278.0f),186, 26, 10, 190,421,186,26));//19
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(156.0f,278.0f),158, 26, 10, 352,394,158,26));//20
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(161.0f,278.0f),148, 26, 10, 201,394,148,26));//21
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(228.0f,210.0f),26, 141, 10, 132,510,26,141));//22				
		
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(146.0f,278.0f),178, 26, 10, 197,448,178,26));//23	
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(169.0f,278.0f),132, 26, 10, 380,421,132,26));//24		

		theUnlockSprite = (Sprite)sprites[17];
		trans = theUnlockSprite.client.transform;
		// Sprites 17 and 22 are turned a quarter turn about z; as throughout this class,
		// Transform() is called after each change to the client transform.
		trans.rotation = Quaternion.Euler(0, 0,-90);
		theUnlockSprite.Transform();		
		
		theUnlockSprite = (Sprite)sprites[22];
		trans = theUnlockSprite.client.transform;
		trans.rotation = Quaternion.Euler(0, 0,-90);
		theUnlockSprite.Transform();		
		trans = null;
		theUnlockSprite = null;

        // for signals
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(285.0f,11.0f),30.0f, 30.0f, 10f, 50,312,28,30));//25
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(-20.0f,10.0f),19.0f, 20.0f, 8f, 14,174,19,20));//26
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(-20.0f,10.0f),19.0f, 20.0f, 8f, 35,174,19,20));//27
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(-20.0f,10.0f),20.0f, 20.0f, 8f, 55,174,20,20));//28
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(-20.0f,10.0f),19.0f, 20.0f, 8f, 13,195,19,20));//29
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(-20.0f,10.0f),19.0f, 19.0f, 8f, 34,196,19,19));//30
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(-20.0f,10.0f),19.0f, 19.0f, 8f, 56,196,19,19));//31
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(-20.0f,10.0f),19.0f, 19.0f, 8f, 13,217,19,19));//32
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(-20.0f,10.0f),19.0f, 19.0f, 8f, 35,217,19,19));//33
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(-20.0f,10.0f),19.0f, 19.0f, 8f, 56,216,19,19));//34
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(-20.0f,10.0f),19.0f, 19.0f, 8f, 56,237,19,19));//35
		
		sprites.Add(DefaultSpriteUI.AddElement(new Vector2(20.0f,50.0f),15f, 19f, 1f, 26,272,15,19));//36
		
		// Hides 10–24 and 26–35; sprites 8, 9, 25 and 36 stay visible, and showMessage and
		// updateTarget unhide the others later.
		for (int i = 10; i < 25; i++) {
			DefaultSpriteUI.SetHidden((Sprite)sprites[i],true);			
		}
		
		for (int i = 26; i < 36; i++) {
			DefaultSpriteUI.SetHidden((Sprite)sprites[i],true);			
		}
		
		// Traced with oldGear 0: showGear(1) leaves only gear 1 visible, showAll unhides 0–6, and
		// its hideBalanceBar call hides 5 and 6 again. Start therefore ends with gears 0–4 shown
		// and hiddenBar true.
		showGear(1);
		showAll();

	}
    
    /// <summary>
    /// true shows brake sprite 7 in place of 6; false reverses it.
    /// </summary>
    public void brakeState(bool state) {      
  		if (state) {
  			DefaultSpriteUI.SetHidden((Sprite)sprites[6],true);
			DefaultSpriteUI.SetHidden((Sprite)sprites[7],false);	
		} else {
			DefaultSpriteUI.SetHidden((Sprite)sprites[7],true);
			DefaultSpriteUI.SetHidden((Sprite)sprites[6],false);
		}
	}
	
	public void updateGear(int theY) {
		int newGear = 0;
		
		// Bands of theY: up to 60 gives 0, 61–102 gives 1, 103–150 gives 2, 151–180 gives 3,
		// 181–249 gives 4, and 250 or more gives 5; for example, 120 selects gear 2.
		if (theY > 60 && theY < 103)
			newGear = 1;
		else if (theY > 102 && theY < 151)
			newGear = 2;
		else if (theY > 150 && theY <181)
			newGear = 3;
		else if (theY > 180 && theY < 250)
			newGear = 4;
		else if (theY < 61)
			newGear = 0;
		else 
			newGear = 5;
		
		// showGear repeats this check, so an unchanged gear leaves the sprites as they are.
		if (newGear != oldGear)
			showGear(newGear);
		
		oldGear = newGear;

	}
     
    public void showGear(int whichGear) {
    	
    	// we aren't changing gears, return
		if (oldGear == whichGear)
			return;
				
    	DefaultSpriteUI.SetHidden((Sprite)sprites[0],true);
		DefaultSpriteUI.SetHidden((Sprite)sprites[1],true);			
		DefaultSpriteUI.SetHidden((Sprite)sprites[2],true);
		DefaultSpriteUI.SetHidden((Sprite)sprites[3],true);
		DefaultSpriteUI.SetHidden((Sprite)sprites[4],true);
		DefaultSpriteUI.SetHidden((Sprite)sprites[5],true);

		// whichGear is used straight as the list index, so only 0–5 pick a gear sprite; all six
		// gear sprites are hidden first.
		DefaultSpriteUI.SetHidden((Sprite)sprites[whichGear],false);
		
		
		oldGear = whichGear;
    }
    
    public void showAll() {
    
    	// Unity's object test is false when the SpriteUI is unassigned or destroyed, and then
    	// nothing changes.
    	if (!DefaultSpriteUI) return;
     
    	DefaultSpriteUI.SetHidden((Sprite)sprites[0],false);
		DefaultSpriteUI.SetHidden((Sprite)sprites[1],false);			
		DefaultSpriteUI.SetHidden((Sprite)sprites[2],false);
		DefaultSpriteUI.SetHidden((Sprite)sprites[3],false);
		DefaultSpriteUI.SetHidden((Sprite)sprites[4],false);
		DefaultSpriteUI.SetHidden((Sprite)sprites[5],false);
		DefaultSpriteUI.SetHidden((Sprite)sprites[6],false);
		
		hideBalanceBar();

    }

    public void hideAll() {
    	
		// Covers 0–24 only; sprite 25, the target icons and the player marker keep their state.
		for (int i = 0; i < 25; i++) {
			DefaultSpriteUI.SetHidden((Sprite)sprites[i],true);			
		}
		
    }
    
    public void showMessage(int what, int aType) {
 	
 		// Any earlier banner is hidden before the new one is chosen.
 		for (int i = 11; i < 25; i++) {
			DefaultSpriteUI.SetHidden((Sprite)sprites[i],true);			
		}
		
		message = 0;
		
		// Maps a message code to a banner index, and code 2 selects rotated sprite 22. Code 8, or
		// any code without a case, leaves message at 0, logs and returns with every banner hidden.
		switch (what) {
			case 1:
				message = 23;
				break;			
			case 2:
				message = 22;
				break;			
			case 3:
				message = 14;
				break;
			
			case 4:
				message = 15;
				break;

			case 5:
				message = 18;
				break;

			case 6:
				message = 20;
				break;

			case 7:
				message = 19;
				break;

			case 9:
				message = 16;
				break;

			case 10:
				message = 24;
				break;
								
					
		}
		
		if (message == 0) {
			Debug.Log("MESSAGE NOT FOUND IN MESSAGE DISPLAY UI MANAGER");
			return;
		}
		
		Debug.Log("SHOWING MESSAGE ... "+message);
		DefaultSpriteUI.SetHidden((Sprite)sprites[message],false);	
		// Each call replaces the pending hide with its own, 10 seconds on.
		CancelInvoke("hideUnlock");
		// hideUnlock hides every banner 11–24, not just the one shown here.
		Invoke("hideUnlock" , 10.0f);
    }
		
	public void hideUnlock() {
        Debug.Log("HIDE MESSAGES");
		for (int i = 11; i < 25; i++) {
			DefaultSpriteUI.SetHidden((Sprite)sprites[i],true);			
		}
	}
	
	public void updateBalance(float amount) {
		
	// While the bar is hidden, calls are ignored; otherwise sprite 6's world x is set directly to
	// amount.
	if (!hiddenBar) {
			Sprite sprite = (Sprite)sprites[6];
			
	 		Transform rotMe = sprite.client.transform;
			
	 	  	rotMe.position = new Vector3(amount,rotMe.position.y,rotMe.position.z);
	 		sprite.Transform();
	
		}		
	
	}
	
	public void hideBalanceBar() {
        Debug.Log("HIDE THE BALANCE BAR!!!");
        DefaultSpriteUI.SetHidden((Sprite)sprites[5],true);
        DefaultSpriteUI.SetHidden((Sprite)sprites[6],true);
        hiddenBar = true;
	}

    public void showBalanceBar() {
        Debug.Log("SHOW THE BALANCE BAR!!!");
        DefaultSpriteUI.SetHidden((Sprite)sprites[5],false);
        DefaultSpriteUI.SetHidden((Sprite)sprites[6],false);
        hiddenBar = false;
    }
	
    public void setMonsterBar(int aVal) {
    
        // Writes aVal into the x of sprite 1's v3 and v4 fields, then applies Transform().
        Sprite sprite = (Sprite)sprites[1];
    
        sprite.v3.x = aVal;
        sprite.v4.x = aVal;
        
        sprite.Transform();
    }

	
	//=================================================

	public void OnMouseDown(Sprite sprite, Vector2 pos)
    {
       	Debug.Log("Button OnMouseDown");
    }

    public void OnMouseUp(Sprite sprite, Vector2 pos)
    {
       	Debug.Log("Button OnMouseUp");
    }
    
    public void OnMouseMoved(Sprite sprite, Vector2 pos) {
    	
    }
    
    public void OnMouseExit(Sprite sprite)
    {
    
    }
    
  	//============
   
  	public void updatePlayer(float rotate, Vector3 pos) {
    	// Heading becomes 180 minus rotate: rotate 0 draws at 180 degrees, rotate 90 at 90.
    	rotateSprite((Sprite)sprites[36], -(rotate)+180.0f );
    	
    	// World position is scaled by 0.0033 for the minimap: (300,0,600) becomes (0.99,0,1.98).
    	Vector3 scalePos = pos * 0.0033f;
    	
	    positionSprite((Sprite)sprites[36], scalePos);
	}
    
    public void updateTarget(int whichType, Vector3 pos, int theIcon) {
   
	    Vector3 scalePos = pos * 0.0033f;
	    
    	// theIcon offsets from 26, so 0–9 select the ten target icons, and the chosen icon is
    	// unhidden on each call.
    	DefaultSpriteUI.SetHidden((Sprite)sprites[26+theIcon],false);

	    positionSprite((Sprite)sprites[26+theIcon], scalePos);
	}
	
    private void rotateSprite(Sprite sprite, float rotator) {
     	Transform rotMe = sprite.client.transform;
 	   
 		rotMe.rotation = Quaternion.Euler(0,0,rotator);
  
 		sprite.Transform();
  
 		DefaultSpriteUI.UpdatePositions();
    }
    
    private void positionSprite(Sprite sprite, Vector3 vPos) {
 	    // World x and z map to minimap x and y, both mirrored around (-177,107) at depth 10, and
 	    // world y is ignored. Scaled (0.99,0,1.98) lands at (-177.99,105.02,10).
 	    sprite.client.transform.position = new Vector3(-177-vPos.x, 107-vPos.z, 10);
	  
 		DefaultSpriteUI.UpdatePositions();
  
 		 sprite.Transform();
    }
    
    private void rotateKnob(Sprite sprite, Vector2 pos)
    {
    	Transform rotMe = sprite.client.transform;

 			// convert this x into a local X, y into a local Y!!!
    		float xx, yy, rotater;
    	    // pos is turned into coordinates centred on the sprite with y up, and the angle from
    	    // up takes the opposite sign of xx. On a 100×100 sprite, pos (100,50) gives xx 50, yy
    	    // 0 and -90 degrees.
    	    xx = pos.x-(sprite.width/2.0f);
    		yy = sprite.height/2.0f-pos.y;
 
    	    Vector3 v1 = new Vector3(xx,yy,0)-Vector3.zero;    			
    	    
    		rotater = Vector3.Angle(Vector3.up, v1);
			rotater = rotater * -Mathf.Sign(xx);

			rotMe.rotation = Quaternion.Euler(0 , 0 , rotater);
    		
    		sprite.Transform();
    	
        DefaultSpriteUI.UpdatePositions();
    }

	//==============

	#region touch methods

	public virtual void OnTouchDown(Sprite sprite, Vector2 pos, int touch) {
		// Touch index 0 is not forwarded; only higher indices reach the mouse-style handlers,
		// which only log or do nothing.
		if (touch > 0) {
			OnMouseDown(sprite,  pos);
		}
    }

    public virtual void OnTouchUp(Sprite sprite, Vector2 pos, int touch) {
    	if (touch > 0) {
    		OnMouseUp(sprite, pos);
   		}
    }
    
    public virtual void OnTouchMoved(Sprite sprite, Vector2 pos, int touch) {
		if (touch > 0) {
    		OnMouseMoved(sprite, pos);	
		}
    }
    
    public virtual void OnTouchExit(Sprite sprite, int touch) {
    	if (touch > 0) {
    		OnMouseExit(sprite);
    	}
    }
    #endregion

}
