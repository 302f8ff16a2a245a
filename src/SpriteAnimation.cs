/*
 * Plays a sprite-sheet animation of x columns by y rows on one material. The main texture is
 * scaled to a single cell, and its offset steps cell by cell along each row, then row by row. With
 * reverse set, the animation starts from the opposite corner and walks backwards.
 */
using UnityEngine;

public class SpriteAnimation : MonoBehaviour
{
	public int materialID;
	public int x;
	public int y;
	public float FPS = 15;
	public bool reverse;
	
	private float xTiling;
	private float yTiling;
	
	private float xOffset;
	private float yOffset;
	
	private float xAccumulate;
	private float speed;
	
	private Material material;
	
	void Start()
	{
		xTiling = 1f / x;
		yTiling = 1f /y;
		if(!reverse)
		{
			xOffset = 0.0f;
			yOffset = 1 - yTiling;
		}else
		{
			xOffset = 1 - xTiling;
			yOffset = 0.0f;
		}
		xAccumulate = 0.0f;
		// A frame advances once the accumulator passes xTiling, giving about FPS frames per
		// second. For example, with x = 4 and FPS 15, speed is 3.75 and the threshold is 0.25, so
		// each frame lasts about 0.067 s.
		speed = FPS * (xTiling);
		// A materialID past the end of the materials array falls back to renderer.material.
		if(materialID+1>renderer.materials.Length){
			material=renderer.material;
		}
		else{
			 material = renderer.materials[materialID];
		}
		
		material.SetTextureScale("_MainTex", new Vector2(xTiling, yTiling));
	}
	
	void Update()
	{
		xAccumulate += Time.deltaTime * speed;
		
		if(xAccumulate > xTiling)
		{
			if(!reverse)
			{
				xOffset += xTiling;
				if(xOffset >= 1.0f)
				{			
					yOffset -= yTiling;
					// With y = 4 the rows are at 0.75, 0.5, 0.25 and 0. One more step reaches
					// -0.25, which wraps back to the top row at 0.75.
					if(yOffset <= -yTiling)
					{
						yOffset = 1- yTiling;
					}
					xOffset = 0.0f;			
				}			
			}else
			{
			 	xOffset -= xTiling;
				if(xOffset <= -xTiling)
				{
					yOffset += yTiling;
					if(yOffset >= 1.0f)
					{
						yOffset = 0.0f;
					}
					xOffset = 1- xTiling;
				}
			}
			xAccumulate = 0.0f;
		}
		material.SetTextureOffset("_MainTex", new Vector2(xOffset, yOffset));
	}
}
