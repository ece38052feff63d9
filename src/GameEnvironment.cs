/*
 * Keeps the first instance alive across scene loads and destroys any later copy in Start.
 */
using UnityEngine;

public class GameEnvironment : MonoBehaviour 
{
	static GameEnvironment instance;

	public GameEnvironment()
	{
		
	}
	void Start ()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void Update ()
	{
		
	}
}
