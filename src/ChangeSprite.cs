/*
 * Cycles a UISprite on the same object through spritesName, switching every timeToChange seconds
 * and wrapping back to the first name after the last.
 */
using UnityEngine;

public class ChangeSprite : MonoBehaviour
{
	UISprite sprite;
	int index;
	public string[] spritesName;
	float counter;
	public float timeToChange = 1;
	
	// Use this for initialization
	void Start ()
	{
		sprite = GetComponent<UISprite>();
		sprite.spriteName = spritesName[index];
	}
	
	// Update is called once per frame
	void Update ()
	{
		counter += Time.deltaTime;
		
		if(counter >= timeToChange)
		{
			// Resetting to 0 drops any time beyond timeToChange.
			counter = 0;
			index ++;
			if(index > spritesName.Length-1)
			{
				index = 0;
			}
			
			sprite.spriteName = spritesName[index];
		}
	}
}
