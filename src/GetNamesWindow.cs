using UnityEngine;

public class GetNamesWindow : GUIRendererObject {
	
	private Rect dialogRect, firstPlayerName, firstPlayerTextbox, secondPlayerName,secondPlayerTextbox, confirmButtonRect;
	
	private float dialogWidth, dialogHeight;
	private float widthScale = 0.9f, heightScale =0.6f;
	private float buttonHeight = 0.12f;
	
	private string player1Name = "Player1";
	private string player2Name = "Player2";
	
	
	private int maxLetters = 10;
	
	private ActionClickHandler onConfirmHandler;
	public GetNamesWindow(float w, float h, MultiResSkin skin) : base(skin){
		this.dialogWidth = w * Screen.width;
		this.dialogHeight = h * Screen.height;
		calculateRects();
	}// end constructor
	
	private void calculateRects(){
		float destX = (Screen.width - dialogWidth)/2;
		float destY = (Screen.height - dialogHeight)/2;
		
		dialogRect = new Rect(destX + currentX, destY + currentY, dialogWidth, dialogHeight);
		
		float firstPlayerNameHeight = heightScale * dialogRect.height / 4f;
		float firstPlayerNameWidth = widthScale * dialogRect.width;
		float firstPlayerNameMargin = heightScale * dialogRect.height/4f;
		float vertMargin = (dialogRect.height - heightScale * dialogRect.height)/2f;
		float horzMargin = (dialogRect.width - firstPlayerNameWidth)/2f;
		
		float rowY = dialogRect.y + vertMargin;
		firstPlayerName = new Rect(dialogRect.x+horzMargin, rowY, firstPlayerNameWidth, firstPlayerNameHeight);
		
		rowY+=firstPlayerNameMargin;
		firstPlayerTextbox = new Rect(dialogRect.x+horzMargin, rowY, firstPlayerNameWidth, firstPlayerNameHeight);
		
		rowY+=firstPlayerNameMargin;
		secondPlayerName = new Rect(dialogRect.x+horzMargin, rowY, firstPlayerNameWidth, firstPlayerNameHeight);
		
		rowY+=firstPlayerNameMargin;
		secondPlayerTextbox = new Rect(dialogRect.x+horzMargin, rowY, firstPlayerNameWidth, firstPlayerNameHeight);
	
		rowY+=firstPlayerNameMargin;
		confirmButtonRect = new Rect(dialogRect.x+horzMargin, rowY, firstPlayerNameWidth, firstPlayerNameHeight);
	}// end calculateRects
	
	public string getPlayerName(int index){
		return index == 0 ? player1Name : player2Name;
		
	}// end getPlayerName
	
	
	public override void renderInternal(){
		calculateRects();
		GUI.Box(dialogRect, "INSERT NAMES");
		GUI.Label(firstPlayerName, "PLAYER 1:");
		player1Name = GUI.TextField(firstPlayerTextbox, player1Name, maxLetters);
		GUI.Label(secondPlayerName, "PLAYER 2:");
		player2Name = GUI.TextField(secondPlayerTextbox, player2Name, maxLetters);
		
		if(GUI.Button(confirmButtonRect, "GO!") && onConfirmHandler != null){
			onConfirmHandler();	
		}// end if
	}// end renderInternal
	
	
	/// <summary>
	/// Same as update but is to be called in situations such as the position of the object is unknown until
	/// first frame is calculated at show time
	/// </summary>
	public override void initForShowing(){

	}// end initForShowing
	
	/// <summary>
	/// Used to add an action to this rendered object by the name and a function to be invoked when it is triggered.
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	/// <param name='handler'>
	/// Handler.
	/// </param>
	public override void addRendererAction(string name, ActionClickHandler handler, bool enabled){
		onConfirmHandler = handler;

	}// end addAction
	
	
	public override float getHeight(){
		return Screen.height;
	}
	public override float getWidth(){
		return Screen.width;
	}
	
	
}// end GetNamesWindow
