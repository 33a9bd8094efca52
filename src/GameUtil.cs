/*
 * Stateless static helpers for looking up a child by name, scaling to the screen's aspect,
 * clamping angles and projecting a point onto a segment. Others turn orthographic world positions
 * into pixel rectangles and format seconds as clock strings. The screen helpers read Screen size
 * and camera settings on every call.
 */
using UnityEngine;

/**
 * Dumping ground for all utility functions
 **/
public class GameUtil {
	public static GameObject FindChildByName(GameObject parentGO, string childName) {
		GameObject childGO = null;
		
	    // This list includes parentGO itself and skips inactive children; the first name match
	    // wins, else null is returned.
	    var children = parentGO.GetComponentsInChildren(typeof(Transform));
        foreach( var child in children ) {
        	if (child.gameObject.name == childName) {
        		childGO = child.gameObject;
        		break;
        	}
        }
        
        return childGO;
	}
	

	/** 
	 * Used to calculate a ratio to help apps render widescreen
	 */
	public static float GetDeltaRatio() {		
		float deltaRatio = 1.0f;
		float width = CONST.BASE_WIDTH;
		float height = CONST.BASE_HEIGHT;
		
		float baseAspectRatio = width / height;
		float newAspectRatio = (float)Screen.width / Screen.height;
		// A 16:9 screen (1.78) against a base aspect of 1.5 gives about 1.19; a screen matching
		// the base gives 1.
		deltaRatio = newAspectRatio / baseAspectRatio;
		
		return deltaRatio;		
	}
	
	/// <summary>
	/// Wraps by 360 only once before clamping, so -400 becomes -40 and is then clamped.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max) {
		if (angle < -360F) {
			angle += 360F;
		}
		if (angle > 360F) {
			angle -= 360F;
		}
		
		return Mathf.Clamp(angle, min, max);
	
	}

  /// <summary>
  /// t is the signed distance from A along AB and tNorm that distance over the length; only the
  /// returned point is clamped to the segment. A=(0,0,0), B=(10,0,0), P=(4,3,0) gives t=4,
  /// tNorm=0.4 and (4,0,0); P=(-2,1,0) gives t=-2 and returns A.
  /// </summary>
  public static Vector3 ClosestPointOnLine( Vector3 vA, Vector3 vB, Vector3 vPoint, ref float t, ref float tNorm ) {
    var vVector1 = vPoint - vA;
    var vVector2 = (vB - vA).normalized;
    var d = Vector3.Distance(vA,vB);

		// When the two points are nearly the same, A is returned.
		if (d < 0.0001F) {
			t= 0;
			tNorm = 0;
			return vA;
		}
		
		t = Vector3.Dot(vVector2, vVector1);
		
		tNorm = t/d;
		
		if (t <= 0) {
			return vA;
		}		
		
		if (t >= d) {
			return vB;
		}
		
		Vector3 vVector3 = vVector2 * t;		
		
		Vector3 vClosestPoint = vA + vVector3;
		
		return vClosestPoint;
  }
	
	public static Vector3 GetNormScreenPosition(Vector3 v3Position, Camera camera) {
		if (camera == null) {
			return Vector3.zero;
		}
		// Maps the visible range to 0–1 measured from the world origin, not the camera position:
		// with size 160 and aspect 1.5, x=120 gives (120+240)/480 = 0.75.
		v3Position.x = (v3Position.x + camera.orthographicSize*camera.aspect)/(camera.orthographicSize*camera.aspect*2.0f);
		v3Position.y = (v3Position.y + camera.orthographicSize)/(camera.orthographicSize*2.0f);
		
		return v3Position;
	}
	
	
	public static Rect CreateRectAroundUIShape(Vector3 v3CenterPosition, float width, float height, float scaleX, float scaleY, Camera camera) {
		
		// Converts world-unit sizes to pixels using the pixels-per-unit ratio.
		width *= GetScreenToWorldRatio(camera)*scaleX;
		height *= GetScreenToWorldRatio(camera)*scaleY;
		
		return new Rect (GetNormScreenPosition(v3CenterPosition,camera).x*Screen.width-width/2.0f, GetNormScreenPosition(v3CenterPosition,camera).y*Screen.height-height/2.0f, width, height);
	}
	
	public static Rect CreateRectAroundUIFlippedShape(Vector3 v3PositionBottomLeft, float width, float height,float scaleX, float scaleY,  Camera camera) {
			
			width *= GetScreenToWorldRatio(camera);
			height *= GetScreenToWorldRatio(camera);
			
			// Width and height swap in the result, and the origin moves by half the size added by
			// scaling.
			return new Rect (GetNormScreenPosition(v3PositionBottomLeft,camera).x*Screen.width-(height*scaleX - height)/2.0f, GetNormScreenPosition(v3PositionBottomLeft,camera).y*Screen.height +(width*scaleY - width)/2.0f, height * scaleX, width * scaleY);
			}

    public static float GetScreenToWorldRatio(Camera camera) {
        // Pixels per world unit: Screen.height 640 with orthographicSize 160 gives 2.
        return (Screen.height / camera.orthographicSize / 2f);
    }
	
	public static float GetWorldToScreenRatio() {
		return UIManager.instance.uiCameras[0].camera.orthographicSize * 2f / Screen.height;
	}
	
	// date-time helpers
	public static string getFormattedTime(float currentTime, bool includeMilli = false) {
		
		// Fractions are cut first: 75.4 gives 1 and 15, shown as 01:15.
		int min = (int)currentTime / 60;
		int sec = (int)currentTime % 60;

   		float milliSec = currentTime*100.0f;
   		// The extra field is hundredths of a second, e.g. 75.4 s gives 40.
   		milliSec = ((int)milliSec%100);
   		
		// min
		string curMin = min.ToString();		
   		if (curMin.Length < 2) {
			curMin = "0" + curMin;
   		}
   		
   		// sec
		string curSec = sec.ToString();		
   		if (curSec.Length < 2) {
			curSec = "0" + curSec;
   		}
   		
		string mSec = milliSec.ToString();
   		if (mSec.Length < 2) {
			mSec = "0" + mSec;
   		}
		
		string displayOverallTime = curMin + ":" +curSec;
		
		if (includeMilli) {
			displayOverallTime += ":" +mSec;
		}
		return displayOverallTime;
   	}
  
  	public static string GetFormatedTimeForAchievement(int currentTime) {
   		int min = currentTime/60;
   		int sec = currentTime % 60;
   		
   		string curSec = sec.ToString();		
   		if (curSec.Length < 2) {
			curSec = "0" + curSec;
   		}
   		
   		string curMin = min.ToString();		
  		   		   		
		string displayOverallTime = curMin + ":" + curSec;
		
		return displayOverallTime;
    }
  
	public static string GetFormatedTimeForLB(int currentTime) {
  	    int ntmp;
    	    
    	// 3725 gives 5 s, then 62 min split into 2 min and 1 h, shown as 01:02:05. Hours are taken
    	// modulo 60 too.
    	int rms = currentTime % 60;
  	    ntmp = (int)Mathf.Floor( currentTime / 60 );
    	    
    	int rmin = ntmp%60;
    	ntmp = (int)Mathf.Floor( ntmp / 60 );
    	    
    	int rhr = ntmp%60;
    	ntmp = (int)Mathf.Floor( ntmp / 60 );
    	 
      
      string shr = rhr.ToString();
      if (shr.Length < 2) {
        shr = "0" + shr;
      }
      
      string smin = rmin.ToString();		
      if (smin.Length < 2) {
      	smin = "0" + smin;
      }
      
      string srms = rms.ToString();
      if (srms.Length < 2) {
        srms = "0" + srms;
      }
      
      string retString = shr + ":" + smin + ":" + srms;
      
      return retString;
    }
}
