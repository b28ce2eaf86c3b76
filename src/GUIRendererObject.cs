using UnityEngine;
using System.Collections;

public abstract class GUIRendererObject {

	
	protected float showingSpeed = 0.5f;
	protected MultiResSkin multiResSkin;
	protected GUISkin currentSkin;
	
	protected float currentX = 0, currentY = 0, currentAlpha = 1, fadeModifier = 3;
	
	protected ShowState currShowState;
	protected ShowState prevShowState;
	
	protected ShowDirection showDirection;
	protected ShowDirection hideDirection;
	
	protected ActionClickHandler onShownClbck;
	protected ActionClickHandler onHiddenClbck;
	
	protected float lastTimeDelta;
	protected bool fading = false;
	
	protected Color savedColor;
	
	public GUIRendererObject(){
		currentX = Screen.width;
		calculateSpeed();
		currShowState = ShowState.HIDDEN;
		this.prevShowState = currShowState;
		lastTimeDelta = Time.deltaTime != 0 ? Time.deltaTime : 0.03f;
	}// end GUIRendererObject constructor
	
	public GUIRendererObject(MultiResSkin multiResSkin){
		calculateSpeed();
		currentX = Screen.width;
		this.multiResSkin = multiResSkin;

		
		currShowState = ShowState.HIDDEN;
		this.prevShowState = currShowState;

		
		currentSkin = multiResSkin.getGUISkinForScreenWidth(Screen.width); 
		
		lastTimeDelta = Time.deltaTime != 0 ? Time.deltaTime : 0.03f;
		
		
	}// end GUIRendererObject constructor
	
	
	protected void calculateSpeed(){
		showingSpeed = Screen.width * showingSpeed;
	}
	
	public virtual void setShowingSpeedFactor(float sp){
		showingSpeed = sp;
		calculateSpeed();
	}
	
	public virtual float getXLocation(){
		return 0f;
	}// getXLocation
	
	
	public virtual float getYLocation(){
		return 0f;
	}
	
	// Changes the location and current show state when the MR_UI is being
	// shown to the user.
	// @ShowDirection dir the direction from which to display the MR_UI
	protected virtual void changeLocationOnShow(ShowDirection dir){
		
		if(dir == ShowDirection.RIGHT){
			if(currentX < 0){
			if(Time.deltaTime != 0)lastTimeDelta = Time.deltaTime;
				currentX += lastTimeDelta * showingSpeed;
			}
			if(currentX >= 0){ 
				currentX = 0f;
				currShowState = ShowState.SHOWN;
				
				if(onShownClbck != null)
					onShownClbck();
			}// end if
		}else if (dir == ShowDirection.LEFT){
			if(currentX > 0){
			if(Time.deltaTime != 0)lastTimeDelta = Time.deltaTime;
				currentX -= lastTimeDelta * showingSpeed;
			}
			if(currentX <= 0){ 
				currentX = 0f;
				currShowState = ShowState.SHOWN;
				
				if(onShownClbck != null)
					onShownClbck();
			}// end if
			
		}else if(dir == ShowDirection.DOWN){
			if(currentY < 0){
			if(Time.deltaTime != 0)lastTimeDelta = Time.deltaTime;
				currentY += lastTimeDelta * showingSpeed;
			}
			
			if(currentY >= 0){ 
				currentY = 0f;
				currShowState = ShowState.SHOWN;
				
				if(onShownClbck != null)
					onShownClbck();
			}//end if
		}else if(dir == ShowDirection.UP){
			if(currentY > 0){
			if(Time.deltaTime != 0)lastTimeDelta = Time.deltaTime;
				currentY -= lastTimeDelta * showingSpeed;
			}
			
			if(currentY <= 0){ 
				currentY = 0f;
				currShowState = ShowState.SHOWN;
				
				if(onShownClbck != null)
					onShownClbck();
			}//end if
		}// end if else
		
		if(fading && currShowState == ShowState.SHOWING && currentAlpha < 1){
			currentAlpha += fadeModifier * lastTimeDelta;
			if(currentAlpha >=1){
				currentAlpha = 1;
				if(dir == ShowDirection.STAY){
					currShowState = ShowState.SHOWN;
					if(onShownClbck != null)
						onShownClbck();
				}// end if
			}//end if
		}// end if
	}
	
	// Changes the location and current show state of the MR_UI when it's 
	// being hidden.
	// @ShowDirection dir the direction where the MR_UI should go when finishes
	// being hidden
	protected virtual void changeLocationOnHide(ShowDirection dir){
		
		if(dir == ShowDirection.LEFT){
			
			if(currentX > -getWidth()-getXLocation()){
			if(Time.deltaTime != 0)lastTimeDelta = Time.deltaTime;
				currentX -= lastTimeDelta * showingSpeed;
			}
			
			if(currentX <= -getWidth()-getXLocation()){
				currentX = -getWidth()-getXLocation();
				if(	currShowState == ShowState.HIDDING){
					currShowState = ShowState.HIDDEN;
					
					if (onHiddenClbck != null)
						onHiddenClbck();
				}else if (currShowState == ShowState.HIDDING_TEMPORALY){
					currShowState = ShowState.HIDDEN_TEMPORALY;
				}// end if
			}//end if
		}//end if
		
		
		if(dir == ShowDirection.RIGHT){
			
			if(currentX < getWidth()+getXLocation()){
			if(Time.deltaTime != 0)lastTimeDelta = Time.deltaTime;
				currentX += lastTimeDelta * showingSpeed;
			}
			
			if(currentX >= getWidth()+getXLocation()){
				currentX = getWidth()+getXLocation();
				if(	currShowState == ShowState.HIDDING){
					currShowState = ShowState.HIDDEN;
					
					if (onHiddenClbck != null)
						onHiddenClbck();
				}else if (currShowState == ShowState.HIDDING_TEMPORALY){
					currShowState = ShowState.HIDDEN_TEMPORALY;
				}// end if
			}//end if
		}else if(dir == ShowDirection.UP){
			
			if(currentY > -getHeight()){
			if(Time.deltaTime != 0)lastTimeDelta = Time.deltaTime;
				currentY -= lastTimeDelta * showingSpeed;
			}
			
			if(currentY <= -getHeight()){
				currentY = -getHeight();
				if(	currShowState == ShowState.HIDDING){
					currShowState = ShowState.HIDDEN;
					
					if (onHiddenClbck != null)
						onHiddenClbck();
				}else if (currShowState == ShowState.HIDDING_TEMPORALY){
					currShowState = ShowState.HIDDEN_TEMPORALY;
				}// end if
			}//end if
		}else if(dir == ShowDirection.DOWN){
			if(currentY < getHeight()){
			if(Time.deltaTime != 0)lastTimeDelta = Time.deltaTime;
				currentY += lastTimeDelta * showingSpeed;
			}
			
			if(currentY >= getHeight()){
				currentY = getHeight();
				if(	currShowState == ShowState.HIDDING){
					currShowState = ShowState.HIDDEN;
					
					if (onHiddenClbck != null)
						onHiddenClbck();
				}else if (currShowState == ShowState.HIDDING_TEMPORALY){
					currShowState = ShowState.HIDDEN_TEMPORALY;
				}// end if
			}//end if
		}// end if (else)
		
		if(fading){
			currentAlpha -= fadeModifier * lastTimeDelta;
			if(currentAlpha <= 0){
				currentAlpha = 0;
				if(dir == ShowDirection.STAY){
					currShowState = ShowState.HIDDEN;
					if(onHiddenClbck != null)
						onHiddenClbck();
				}//end if
			}//end if
		}// end if
	}
	
	public virtual void updateLocation(){
		if(currShowState == ShowState.SHOWING){
			changeLocationOnShow (showDirection);
			updateInternal();
		}else if(fading && currShowState == ShowState.SHOWN && currentAlpha < 1){
				currentAlpha += fadeModifier * lastTimeDelta;
				if(currentAlpha >=1){
					currentAlpha = 1;
				}
		}else if(currShowState == ShowState.HIDDING || currShowState == ShowState.HIDDING_TEMPORALY){
			changeLocationOnHide(hideDirection);
			updateInternal();
		}
	}// end updateLocation
	
	public void showTimeouted(float timeout, ShowDirection dir, ShowDirection hideDir, MonoBehaviour monoB, bool fade = false){
		
		show(dir, fade);
		this.hideDirection = hideDir;
		monoB.StartCoroutine(hide(timeout, fade));
	}// end showTimeouted
	
	protected IEnumerator hide(float timeout, bool fade = false){
		yield return new WaitForSeconds(timeout);
		this.currShowState = ShowState.HIDDING;
		this.fading = fade;

	}// end hide
	
	public virtual void show(ShowDirection dir, bool fade = false){
		this.showDirection = dir;

		currentX = 0;
		currentY = 0;
		
		this.fading = fade;
		if(fading) currentAlpha = 0;
		if(dir == ShowDirection.RIGHT){
			currentX = -getWidth();
		}// end if
		
		if(dir == ShowDirection.LEFT){
			currentX = getWidth();
		}// end if
		
		if(dir == ShowDirection.DOWN){
			currentY = -getHeight();
		}// end if
		
		if(dir == ShowDirection.UP){
			currentY = getHeight();
		}// end if
		
		currShowState = ShowState.SHOWING;
	}// end show
	
	public virtual void hide(ShowDirection dir, bool fade = false){
		this.hideDirection = dir;
		this.fading = fade;
		currShowState = ShowState.HIDDING;
	}// end hide
	
	public void setHidden(){
		currShowState = ShowState.HIDDEN;
	}// end setHidden
	
	public void hideTemporally(){
		this.currShowState = ShowState.HIDDING_TEMPORALY;
	}//end hideTemporally
	
	
	/// <summary>
	/// Determines wheter MR_UI instance is hidden or not
	/// </summary>
	public virtual bool isHidden(){
		return currShowState == ShowState.HIDDEN;
	}//end isHidden
	
	/// <summary>
	/// Render MR_UI object and its contents
	/// </summary>
	public void render(){
		GUI.skin = currentSkin;
		if(fading){
			savedColor = GUI.color;
			GUI.color = new Color(savedColor.r, savedColor.g, savedColor.b, currentAlpha);
		}// end if
		renderInternal();
		if(fading) GUI.color = savedColor;
	}// end render function
	
	/// <summary>
	/// Needs implementation!!
	/// This is the internal rendering function to be called every frame. Implements specific rendering ideas for
	/// each of the inheriting rendering classes (MR_UI objects objects)
	/// </summary>
	public abstract void renderInternal();
	
	/// <summary>
	/// Called every frame while the object is being shown or hidden, after its location has been updated
	/// </summary>
	protected virtual void updateInternal(){
	}// end updateInternal
	
	
	/// <summary>
	/// Same as update but is to be called in situations such as the position of the object is unknown until
	/// first frame is calculated at show time
	/// </summary>
	public virtual void initForShowing(){
	}// end initForShowing
	
	/// <summary>
	/// Sets a callback to be called when the MR_UI objects has finished showing to the user.
	/// </summary>
	public void setOnShownCallback(ActionClickHandler handler){
		this.onShownClbck = handler;
	
	}// end setOnShownCallback
	
	/// <summary>
	/// Determines wheter MR_UI instance is shown or not
	/// </summary>
	public virtual bool isShown(){
		return currShowState == ShowState.SHOWN;
	}//end isShown
	
	
	/// <summary>
	/// Sets a callback to be called when the MR_UI objects has finished hiding from the user.
	/// </summary>
	public void setOnHiddenCallback(ActionClickHandler handler){
		this.onHiddenClbck = handler;
	}// end setOnHiddenCallback
	

	
	/// <summary>
	/// Used to add an action to this rendered object by the name and a function to be invoked when it is triggered.
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	/// <param name='handler'>
	/// Handler.
	/// </param>
	public abstract void addRendererAction(string name, ActionClickHandler handler, bool enabled = true);
	
	
	public abstract float getHeight();
	public abstract float getWidth();
	
	
	
	
	
	protected void renderLabelWithShadow(float x, float y, float width, float height, string textToRender) {	

		float xgap=3.0F;
		float ygap=3.0F;
		GUI.contentColor = new Color(0.0f,0.0f,0.0f,0.9f);
		GUI.Label (new Rect(x+xgap, y+ygap , width, height), textToRender);
		
		
		GUI.contentColor = new Color(1F,1F,1F,1F);
		GUI.Label (new Rect(x, y, width, height), textToRender);
	}// end renderLabelWithShadow
}
