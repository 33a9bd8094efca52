/*
 * Animates the object's vertical scale between 1.0 and 1.3 over actionTime seconds, after Awake
 * has stretched its x scale by the screen's aspect ratio relative to the base resolution. DoWideIn
 * or DoWideOut sets the starting scale, the target and the countdown. Update then moves y linearly
 * each frame until the countdown ends and y snaps to the target. Start sends DoWideIn, so the
 * object opens at 1.3 and settles to 1.0.
 */
using UnityEngine;

public class Cinematic : MonoBehaviour {
  
  	public float actionTime = 3.0f;
  
  	private bool wideIn = true;
  	private float deltaY = 1.0f;
  	private bool doAction = false;
  	private float timeLeft = 0.0f;
  
  
  	private float targetValue;
  
    private void Awake() {
    	float dRatio = GameUtil.GetDeltaRatio();
    	
    	gameObject.transform.localScale = new Vector3(dRatio,1.0f,1.0f);
    
    }
  
    private void Start() {
    	SendMessage("DoWideIn");
    }
    
    private void Update() {
    	if (doAction) {
    		
    		timeLeft -= Time.deltaTime;
    		
    		if (timeLeft >= 0) {
				if (wideIn) {
    				// deltaY is the fraction of time left, so with actionTime 3 and 1.5 s left it
    				// is 0.5 and y is 1.15.
    				deltaY = timeLeft / actionTime;
					deltaY = Mathf.Clamp01(deltaY);
					
     				transform.localScale = new Vector3(transform.localScale.x, 1.0f + 0.3f*deltaY, transform.localScale.z);
				} else {
    				deltaY = timeLeft / actionTime;
					deltaY = Mathf.Clamp01(deltaY);
					
     				transform.localScale = new Vector3(transform.localScale.x, 1.3f - 0.3f*deltaY, transform.localScale.z);
					
				}
			} else {
    			transform.localScale = new Vector3(transform.localScale.x, targetValue, transform.localScale.z);

				doAction = false;
			}
     	}
  	
    }
  
  public void DoWideIn() {
     doAction = true;
     wideIn = true;
     
     targetValue = 1.0f;

     timeLeft = actionTime;
     
     transform.localScale = new Vector3(transform.localScale.x, 1.3f, transform.localScale.z);
  }

  public void DoWideOut() {
     doAction = true;
     wideIn = false;
     
     targetValue = 1.3f;
     
     timeLeft = actionTime;
     
     transform.localScale = new Vector3(transform.localScale.x, 1.0f, transform.localScale.z);
  }
  
}
