/*
 * Flashes a material's colour back and forth between two colours. AnimMaterial sets up a run, and
 * Update then lerps each frame. Every switchTime seconds Update reverses direction, and a sound
 * plays after each c1-to-c2 leg. After iterationCount legs it stops and calls onFinish.
 */
using UnityEngine;

public class MaterialAnim : MonoBehaviour
{
	private void Start()
	{
		started = false;
	}

	private void Update()
	{
		if (started)
		{
			if (c1Toc2)
				mat.color = Color.Lerp(c1, c2, accumTime / switchTime);
			else
				mat.color = Color.Lerp(c2, c1, accumTime / switchTime);
			accumTime += Time.deltaTime;
			if (accumTime >= switchTime)
			{
				// sound //////////
				if(c1Toc2)
					SoundManager.PlaySound(2);				

				c1Toc2 = !c1Toc2;
				accumTime = 0.0f;

				// check iteration
				iterationLeft--;
				if (iterationLeft == 0)
				{
					started = false;
					if (hnd != null)
						hnd();
				}					
			}
		}
	}

	public void AnimMaterial(Material mat, Color c1, Color c2, int iterationCount, float totalTime, MaterialAnimHandler onFinish)
	{
		this.mat = mat;
		this.c1 = c1;
		this.c2 = c2;
		// Each leg gets an equal share of the total, for example totalTime 3 and iterationCount 6
		// give 0.5 seconds per leg.
		this.switchTime = totalTime / iterationCount;
		this.hnd = onFinish;

		this.started = true;
		c1Toc2 = true;
		this.iterationLeft = iterationCount;
	}

	Material mat;
	Color c1;
	Color c2;
	bool started;
	float accumTime;
	float switchTime;
	MaterialAnimHandler hnd;
	bool c1Toc2;
	int iterationLeft;
}
