using UnityEngine;

public class GameEnvironment : MonoBehaviour 
{
	public GameEnvironment()
	{
		
	}
	void Start ()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void Update ()
	{
		
	}
}
