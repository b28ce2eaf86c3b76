/*
 * Base class for enemies: it holds the fraction, the points and the die sound, and makes sure a
 * kill happens only once. onEnemyKilled runs the subclass hook and marks the enemy killed. It then
 * tells the Main Camera through SendMessage, passing an array of fraction and points, and plays
 * the die sound.
 */
using UnityEngine;

public class GenericEnemy : MonoBehaviour
{
	public BelongTo fraction;
	
	protected bool isKilled = false;
	
	public AudioClip dieSound;
	
	public int pointsValue = 0;
	
	public void killEnemy ()
	{
		// A second kill is ignored.
		if (!isKilled)
		{
			onEnemyKilled();
		}
	}
	
	public BelongTo getFraction ()
	{
		return fraction;
	}
	
	protected void playSound(AudioClip clip)
	{
        GameManagerScript gmanager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
        // Sound plays only when the game manager allows it and this object has an AudioSource.
        if (gmanager.shouldPlaySound() && audio != null)
        {
            audio.clip = clip;
            audio.Play();
        }

	}
	
	protected void playDieSound()
	{
		playSound(dieSound);
	}
	
	public bool wasKilled()
	{
		return isKilled;
	}
	
	protected virtual void enemyKilledInternal()
	{
		
	}
	
	protected virtual void onEnemyKilled()
	{
		enemyKilledInternal();
		isKilled = true;
		GameObject mainCamera = GameObject.Find("Main Camera");
		int[] fractionAndPoints = new int[2];
		fractionAndPoints[0] = (int)this.fraction;
		fractionAndPoints[1] = this.pointsValue;
		mainCamera.SendMessage("onEnemyKilled", fractionAndPoints);
		playDieSound();
	}
}
