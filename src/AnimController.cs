/*
 * Each frame applies animState: Idle rewinds and freezes both Run clips, Run plays them with the
 * body at 1.3 speed, and JumpDown plays the environment clip.
 */
using UnityEngine;


public class AnimController : MonoBehaviour
{
	public Animation environmentAnim;
	public Animation playerUpperBody;
	public Animation playerBody;
	
	public AnimState animState = AnimState.None;
	
	void Update()
	{
		switch(animState)
		{
			case AnimState.Idle:
				playerUpperBody["Run"].time = 0f;
				playerBody["Run"].time = 0f;
				playerUpperBody["Run"].speed = 0f;
				playerBody["Run"].speed = 0f;
				animState = AnimState.None;
			break;
			
			// Run never clears animState to None, so this case runs again every frame until
			// another state is set.
			case AnimState.Run:
				playerUpperBody["Run"].speed = 1f;
				playerBody["Run"].speed = 1.3f;
				playerUpperBody.Play("Run");
				playerBody.Play("Run");
			break;
			
			case AnimState.JumpDown:
				environmentAnim.Play("JumpDown");
				animState = AnimState.None;
			break;
		}
	}
}
