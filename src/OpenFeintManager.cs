/// <summary>
/// Wraps OpenFeint in one lazily created instance. Every call first initializes the facade if
/// needed and acts only when a user is logged in, returning false otherwise. The three post methods
/// submit a score to the airborne, airstrike or per-side leaderboard, and they also return false if
/// anything throws. OpenFeintFacadeIPhone has no members.
/// </summary>
public class OpenFeintFacadeIPhone{
}

public class OpenFeintManager{
	private OpenFeintFacade openFeint=null;
	
	private static OpenFeintManager instance;
	
	private OpenFeintManager(){
		openFeint=new OpenFeintFacade();
	}
	
	private static string name="Angry World War";
	private static string key="YOUR_OPENFEINT_KEY";
	private static string secret="YOUR_OPENFEINT_SECRET";
	private static string id="YOUR_OPENFEINT_APP_ID";
	
	//leaderboards ids;
	private static string[] openFeintScoreLeaderboardsIds={"1002166","1002156"};
	private static string openFeintAirborneLeaderboard="1002176";
	private static string openFeintAirstrikeLeaderboard="1002186";
	
	public static OpenFeintManager getInstance(){
		if(instance==null){
			instance=new OpenFeintManager();
		}
		return instance;
	}
	
	/// <summary>
	/// Init runs only until the facade reports itself initialized. The returned login state gates
	/// every other call.
	/// </summary>
	public bool connectToOpenFeint(){
		if(!openFeint.isInitialized()){
			openFeint.Init(name,key,secret,id,0);
		}
		return openFeint.isUserLoggedIn();
	}
	
	public bool openDashboard(){
		if(connectToOpenFeint()){
			openFeint.OpenDashboard();
			return true;
		}
		return false;
	}
	
	public bool openLeaderboardAirborne(){
		if(connectToOpenFeint()){
			openFeint.LaunchDashboardWithLeaderboardID(openFeintAirborneLeaderboard);
			return true;
		}
		return false;
	}
	
	public bool openLeaderboardAirstrike(){
		if(connectToOpenFeint()){
			openFeint.LaunchDashboardWithLeaderboardID(openFeintAirstrikeLeaderboard);
			return true;
		}
		return false;
	}
	
	public bool openLeaderboardScoreFraction(BelongTo fraction){
		if(connectToOpenFeint()){
			openFeint.LaunchDashboardWithLeaderboardID(openFeintScoreLeaderboardsIds[(int)fraction]);
			return true;
		}
		return false;
	}
	
	public bool postAirborneResult(int result){
		try{
		if(connectToOpenFeint()){
			openFeint.SubmitScore(openFeintAirborneLeaderboard,result);
			return true;
		}
		}catch{
		}
		return false;
	}
	
	public bool postAirstrikeResult(int result){
		try{
		if(connectToOpenFeint()){
			openFeint.SubmitScore(openFeintAirstrikeLeaderboard,result);
			return true;
		}
		}catch{
		
		}
		return false;
	}
	
	public bool postScoreResult(BelongTo fraction,int result){
		try{
		if(connectToOpenFeint()){
			openFeint.SubmitScore(openFeintScoreLeaderboardsIds[(int)fraction],result);
			return true;
		}
		}catch{
		
		}
		return false;
	}
}
