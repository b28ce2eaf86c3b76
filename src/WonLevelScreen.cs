/*
 * Victory screen: clears the previous battle id, scales to the 960x640 reference, and puts a
 * centred picture at the top with the message filling the space below it. Two coroutines stage the
 * reveal: the picture after one second, with the win clip when music is enabled and an AudioSource
 * is present, and the message after three. Clicking the picture loads the main menu, and from then
 * on OnGUI draws only the loading label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WonLevelScreen : GUIComplexScreen
{
	public Texture wonImage;


	protected ClickableImage mainImage;

	public MultiResSkin messageSkin;
	public AudioClip wonClip;

    private GameManagerScript gameManager;

    private bool loading = false;

	public string message;
	protected SlideMessage mess;
	private float basisScaleHeight = 640.0f;
	private float basisScaleWidth = 960.0f;

	// Use this for initialization
	void Start ()
    {
        gameManager = GameManagerScript.getGameManager();
		gameManager.setPrevBattleId (-1);

		if ((float)Screen.height / Screen.width < basisScaleHeight / basisScaleWidth)
		{
			calculateToScreenHeightScale(basisScaleHeight); 
		}
		else
		{
			calculateToScreenWidthScale(basisScaleWidth);
		}

		float centerScaledX = getCenterScaledPosForImage(wonImage, scale);
		mainImage = new ClickableImage(wonImage, scale, centerScaledX, 0.0f, new ActionClickHandler(onFinished));
		mainImage.setShowingSpeedFactor (0.1f);
		addClickable (mainImage);
		addRendererIfNeeded (mainImage);
		
		float mainMessageY = mainImage.getHeight() / Screen.height;
		// The message spans the full width and the height left under the picture, as screen
		// fractions.
		mess = new SlideMessage (new Vector2(0.0f,mainMessageY), 1.0f, 1.0f - mainMessageY, message, messageSkin);
		addRendererIfNeeded (mess);
	
		StartCoroutine (showMessage (3.0f));

		StartCoroutine (showImage(1.0f));
        gameManager.playLevelMusic(Application.loadedLevel);
 	}

	private void onFinished()
	{
        loadLevel(gameManager.mainMenuLevelId);
	}

	private IEnumerator showImage(float time)
	{
		yield return new WaitForSeconds(time);
		show ();
		if(gameManager.shouldPlayMusic() && audio != null)
		{
			audio.clip = wonClip;
			audio.Play();
		}
	}

	private IEnumerator showMessage(float time)
	{
		yield return new WaitForSeconds(time);
		mess.show (ShowDirection.UP, true);
	}

	public override void show ()
	{
		mainImage.show(ShowDirection.STAY, true);
	}

	public override void hide()
	{
		mainImage.hide(ShowDirection.STAY, true);
	}

	// Update is called once per frame
	void Update ()
	{
		animateGUIObjects();
		checkClickablePressed();
	}

	void OnGUI()
	{
        if(loading)
        {
            gameManager.renderLoadingLabel();
            return;
        }

		renderGUIObjects();
	}

    private void loadLevel(int id)
    {
       // Set before LoadLevel so frames drawn until the scene changes show the loading label
       // instead of this screen.
       loading = true;
       Application.LoadLevel(id);
    }

}
